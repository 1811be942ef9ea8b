/*
 * Keeps this object alive across scene loads until DestroyOnNextLoad is set, then destroys it
 * after the next scene has loaded.
 */
using UnityEngine;

public class PersistBetweenScenes : MonoBehaviour
{
    public bool DestroyOnNextLoad { get; set; }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnLevelWasLoaded(int level)
    {
        if (DestroyOnNextLoad)
        {
            Destroy(gameObject);
        }
    }
}
