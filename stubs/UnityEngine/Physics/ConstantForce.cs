// Stand-in for Unity's UnityEngine.ConstantForce: adds its force to the object's rigidbody every physics step.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        internal static readonly List<ConstantForce> all = new List<ConstantForce>();

        public Vector3 force;

        public ConstantForce() { all.Add(this); }
    }
}
