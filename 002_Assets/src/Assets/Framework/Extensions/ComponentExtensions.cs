/*
 * Component-side shortcuts that call the GameObjectExtensions methods on the component's own game
 * object, so the lookup and add logic lives in one place.
 */
using UnityEngine;

namespace BradaNo.Tools
{
    public static class ComponentExtensions
    {
        public static T GetOrAddComponent<T>(this Component existingComponent) where T : Component
        {
            return existingComponent.gameObject.GetOrAddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component existingComponent, out bool addedComponent) where T : Component
        {
            return existingComponent.gameObject.GetOrAddComponent<T>(out addedComponent);
        }

        /// <summary>
        /// The search starts at this object itself. When includeInactive is true, it also accepts
        /// components on objects that are not active in the hierarchy.
        /// </summary>
        public static T GetComponentInParent<T>(this Component component, bool includeInactive) where T : Component
        {
            return component.gameObject.GetComponentInParent<T>(includeInactive);
        }
    }
}
