using UnityEngine;

namespace BradaNo.Tools
{
    /// <summary>
    /// Simple manager class makes our singletons, using generics.
    /// This means we can create singletons without rewriting boiler-plate code.
    /// 
    /// Example use:
    /// 
    /// public class ProjectileManager : Manager<ProjectileManager>
    /// {
    /// }
    /// </summary>
    public class Manager<T> : MonoBehaviour where T : Manager<T>
    {
        const string singletonError = "Multiple instances of {0} created. There can be only one. This instance will be destroyed.";

        // Static variable that points to our singleton instance
        private static T instance;
        private static bool attemptedToFindInstanceInScene = false ;

        /// <summary>
        /// Property that can be used to get ahold of our singleton instance.
        /// </summary>
        public static T Instance
        {
            get
            {
                // if instance is null and we're not in play mode, try once to find it in the scene
                if (!Application.isPlaying && attemptedToFindInstanceInScene == false && instance == null) 
                {
                    Debug.Log("INSTANCE OF OUR OBJECT WAS NULL. ATTEMPTING TO FIND THE OBJECT " + typeof(T) + " IN OUR SCENE");
                    // The flag is set before searching, so a failed lookup is never retried. In
                    // play mode no search happens and Instance stays null until some Awake
                    // registers.
                    attemptedToFindInstanceInScene = true;
                    instance = GameObject.FindObjectOfType<T>();
                }
                return instance;
            }

            protected set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Virtual Awake function, to be called when our Monobehaviour is activated.
        /// Returns false if another instance already exists; that duplicate is destroyed unless the main menu is the current scene.
        /// </summary>
        protected virtual bool Awake()
        {
            // The first instance wins. In the main menu the duplicate survives but still isn't
            // registered.
            if (Instance != null && Instance != this)
            {
                if (!RRScene.MainMenu.IsCurrent())
                {
                    // This removes only this component, not its GameObject.
                    DestroyImmediate(this);
                }
                return false;
            }

            // Overrides should call base and stop when it returns false.
            Instance = this as T;
            return true;
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the slot, so destroying a duplicate leaves the
            // original in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
