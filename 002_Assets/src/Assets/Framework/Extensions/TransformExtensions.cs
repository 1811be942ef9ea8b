using UnityEngine;

namespace BradaNo.Tools
{
    public static class TransformExtensions
    {
        public static Transform AddNewChild(this Transform trans, string name, Vector3? localPosition = null, Quaternion? localRotation = null, Vector3? localScale = null)
        {
            Transform child = new GameObject(name).transform;
            trans.AddChild(child, localPosition, localRotation, localScale);
            return child;
        }

        /// <summary>
        /// Parents the child to this transform. Each value given is set on the child; the others are reset.
        /// </summary>
        public static void AddChild(this Transform trans, Transform child, Vector3? localPosition = null, Quaternion? localRotation = null, Vector3? localScale = null)
        {
            child.SetParent(trans, false);
            child.localPosition = localPosition ?? Vector3.zero;
            child.localRotation = localRotation ?? Quaternion.identity;
            child.localScale = localScale ?? Vector3.one;
        }

        /// <summary>
        /// Parents the child to this transform, resetting its local position, rotation and scale if asked;
        /// otherwise the child keeps its local values.
        /// </summary>
        public static void AddChild(this Transform trans, Transform child, bool resetTransformValues)
        {
            if (resetTransformValues)
            {
                trans.AddChild(child);
            }
            else
            {
                child.SetParent(trans, false);
            }
        }
    }
}
