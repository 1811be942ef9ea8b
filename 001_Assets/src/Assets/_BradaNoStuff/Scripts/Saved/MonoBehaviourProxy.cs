using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs coroutines, delayed actions and per-frame and IMGUI callbacks for code that is not a MonoBehaviour.
/// The proxy object is created on first use and lives for the whole application.
/// </summary>
public class MonoBehaviourProxy : MonoBehaviour
{
    private static MonoBehaviourProxy instance;

    private static Action onUpdateHandlers;
    private static Action<int> onLevelWasLoadedHandlers;
    private static Action onDrawGizmosHandlers;
    private static Action onGUIHandlers;

    #region Properties

    public static MonoBehaviourProxy Instance
    {
        get
        {
            if (instance == null)
            {
                var proxyObject = new GameObject(typeof(MonoBehaviourProxy).Name);
                DontDestroyOnLoad(proxyObject);
                instance = proxyObject.AddComponent<MonoBehaviourProxy>();
            }
            return instance;
        }
    }

    #endregion

    #region Events

    public static event Action onUpdate
    {
        add { EnsureInstance(); onUpdateHandlers += value; }
        remove { onUpdateHandlers -= value; }
    }

    public static event Action<int> onLevelWasLoaded
    {
        add { EnsureInstance(); onLevelWasLoadedHandlers += value; }
        remove { onLevelWasLoadedHandlers -= value; }
    }

    public static event Action onDrawGizmos
    {
        add { EnsureInstance(); onDrawGizmosHandlers += value; }
        remove { onDrawGizmosHandlers -= value; }
    }

    public static event Action onGUI
    {
        add { EnsureInstance(); onGUIHandlers += value; }
        remove { onGUIHandlers -= value; }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        SceneManager.sceneLoaded += SceneLoadedHandler;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            SceneManager.sceneLoaded -= SceneLoadedHandler;
            instance = null;
        }
    }

    private void Update()
    {
        if (onUpdateHandlers != null)
        {
            onUpdateHandlers();
        }
    }

    private void OnDrawGizmos()
    {
        if (onDrawGizmosHandlers != null)
        {
            onDrawGizmosHandlers();
        }
    }

    private void OnGUI()
    {
        if (onGUIHandlers != null)
        {
            onGUIHandlers();
        }
    }

    private void SceneLoadedHandler(Scene scene, LoadSceneMode mode)
    {
        if (onLevelWasLoadedHandlers != null)
        {
            onLevelWasLoadedHandlers(scene.buildIndex);
        }
    }

    #endregion

    #region Interface

    public static Coroutine Execute(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    /// <summary>
    /// Calls the action after the delay, in real time so that it also runs while the game is paused.
    /// </summary>
    public static Coroutine ExecuteAfterDelay(float delay, Action action)
    {
        return Instance.StartCoroutine(ExecuteAfterDelayCoroutine(delay, action));
    }

    public static Coroutine ExecuteAfterFrames(int frames, Action action)
    {
        return Instance.StartCoroutine(ExecuteAfterFramesCoroutine(frames, action));
    }

    public static Coroutine ExecuteUponCondition(Func<bool> condition, Action action)
    {
        return Instance.StartCoroutine(ExecuteUponConditionCoroutine(condition, action));
    }

    public static void HaltCoroutine(Coroutine coroutine)
    {
        if (coroutine != null && instance != null)
        {
            instance.StopCoroutine(coroutine);
        }
    }

    #endregion

    #region Coroutines

    private static void EnsureInstance()
    {
        if (instance == null)
        {
            Instance.enabled = true;
        }
    }

    private static IEnumerator ExecuteAfterDelayCoroutine(float delay, Action action)
    {
        float endTime = Time.unscaledTime + delay;
        while (Time.unscaledTime < endTime)
        {
            yield return null;
        }
        action();
    }

    private static IEnumerator ExecuteAfterFramesCoroutine(int frames, Action action)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }

    private static IEnumerator ExecuteUponConditionCoroutine(Func<bool> condition, Action action)
    {
        while (!condition())
        {
            yield return null;
        }
        action();
    }

    #endregion
}
