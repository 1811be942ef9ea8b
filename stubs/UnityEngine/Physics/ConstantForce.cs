// Stand-in for Unity's UnityEngine.ConstantForce: adds its force to the object's rigidbody every physics step.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        internal static readonly System.Collections.Generic.List<ConstantForce> all = new System.Collections.Generic.List<ConstantForce>();

        public Vector3 force;

        public ConstantForce() { all.Add(this); }
    }
}
