// Stand-in for Unity's FixedJoint, CharacterJoint and ConfigurableJoint (with ConfigurableJointMotion and
// SoftJointLimit(Spring)): they keep their settings; the plain physics step does not solve joints.
namespace UnityEngine
{
    public enum ConfigurableJointMotion
    {
        Locked = 0
    }

    public struct SoftJointLimit
    {
    }

    public struct SoftJointLimitSpring
    {
    }

    public class FixedJoint : Joint
    {
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.forward;
        public SoftJointLimitSpring twistLimitSpring;
        public SoftJointLimit lowTwistLimit;
        public SoftJointLimit highTwistLimit;
        public SoftJointLimitSpring swingLimitSpring;
        public SoftJointLimit swing1Limit;
        public SoftJointLimit swing2Limit;
        public bool enableProjection;
        public float projectionDistance = 0.1f;
        public float projectionAngle = 180f;
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion;
        public ConfigurableJointMotion yMotion;
        public ConfigurableJointMotion zMotion;
    }
}
