/*
 * GameObject helpers. Child creation and attachment forward to same-named methods on the
 * transform, while component get-or-add, a parent-chain component search and recursive layer
 * setting are implemented here. The overload without the out parameter routes through the one with
 * it, which ComponentExtensions also calls.
 */
using UnityEngine;

namespace BradaNo.Tools
{
    public static class GameObjectExtensions
    {
        public static GameObject AddNewChild(this GameObject gObj, string name, Vector3? localPosition = null, Quaternion? localRotation = null, Vector3? localScale = null)
        {
            return gObj.transform.AddNewChild(name, localPosition, localRotation, localScale).gameObject;
        }

        public static void AddChild(this GameObject gObj, GameObject child, Vector3? localPosition = null, Quaternion? localRotation = null, Vector3? localScale = null)
		{
			gObj.transform.AddChild(child.transform, localPosition, localRotation, localScale);
		}

		public static void AddChild(this GameObject gObj, GameObject child, bool resetTransformValues)
		{
			gObj.transform.AddChild(child.transform, resetTransformValues);
		}

		public static T GetOrAddComponent<T>(this GameObject gObj) where T : Component
        {
            bool addedComponent;
            return gObj.GetOrAddComponent<T>(out addedComponent);
        }

        /// <summary>
        /// addedComponent is true only when AddComponent ran because GetComponent found nothing.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject gObj, out bool addedComponent) where T : Component
        {
            T component = gObj.GetComponent<T>();
            if(component==null)
            {
                addedComponent = true;
                return gObj.AddComponent<T>();
            }
            addedComponent = false;
            return component;
        }

        /// <summary>
        /// Walks from this object up through each parent and returns the first T found. Unless
        /// includeInactive is set, a match on an object not active in the hierarchy is skipped and
        /// the walk continues upward. Returns null once the root has been passed without a match.
        /// </summary>
        public static T GetComponentInParent<T>(this GameObject gObj, bool includeInactive) where T : Component
        {
            for (Transform trans = gObj.transform; trans != null; trans = trans.parent)
            {
                T component = trans.GetComponent<T>();
                if (component != null && (includeInactive || trans.gameObject.activeInHierarchy))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the object itself first, then recurses depth-first so every descendant gets the
        /// same layer.
        /// </summary>
        public static void SetLayerRecursive(this GameObject gObj, int layer)
        {
            gObj.layer = layer;
            for (int i = 0; i < gObj.transform.childCount; i++)
            {
                SetLayerRecursive(gObj.transform.GetChild(i).gameObject, layer);
            }
        }
    }
}
