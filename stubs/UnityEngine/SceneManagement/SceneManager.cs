// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). Scenes are empty:
// loading one destroys the root objects not kept by DontDestroyOnLoad, makes it the active scene, calls the
// host's hook to build what the scene holds, then raises activeSceneChanged and sceneLoaded.
// Stand-in API for the host (not in Unity):
//   SceneManager.scenesInBuild - the build settings' scene list (names by build index); the player starts in
//                                index 0. Scenes that are not listed load by name with build index -1.
//   SceneManager.sceneBuilder  - called with the scene name to create that scene's objects.
// LoadScene and LoadSceneAsync load in EngineLoop's SceneStep (after Update): LoadScene in the next step,
// LoadSceneAsync on a following frame, once its allowSceneActivation is true.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        private readonly string sceneName;
        private readonly int sceneBuildIndex;

        internal Scene(string name, int buildIndex)
        {
            sceneName = name;
            sceneBuildIndex = buildIndex;
        }

        public string name { get { return sceneName ?? string.Empty; } }
        public int buildIndex { get { return sceneName == null ? -1 : sceneBuildIndex; } }
    }

    public static class SceneManager
    {
        public static readonly List<string> scenesInBuild = new List<string>();
        public static Action<string> sceneBuilder;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private static Scene activeScene;
        private static bool hasLoaded;

        public static Scene GetActiveScene()
        {
            if (!hasLoaded && scenesInBuild.Count > 0)
            {
                return new Scene(scenesInBuild[0], 0);
            }
            return activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            Queue(sceneName, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Queue(sceneName, false);
        }

        private static AsyncOperation Queue(string sceneName, bool nextStep)
        {
            AsyncOperation operation = new AsyncOperation(sceneName, nextStep ? -1 : Time.frameCount);
            pending.Add(operation);
            return operation;
        }

        /* A fresh start: no load pending, and the player is in the build's first scene again. */
        internal static void ResetState()
        {
            pending.Clear();
            activeScene = default(Scene);
            hasLoaded = false;
        }

        /* Operations finish in the order they were started; one waiting for activation holds back the later ones. */
        internal static void Step()
        {
            while (pending.Count > 0)
            {
                AsyncOperation operation = pending[0];
                if (operation.startFrame == Time.frameCount)
                {
                    return;
                }
                operation.SetProgress(0.9f);
                if (!operation.allowSceneActivation)
                {
                    return;
                }
                pending.RemoveAt(0);
                Load(operation.sceneName);
                operation.SetProgress(1f);
            }
        }

        private static void Load(string sceneName)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.isDestroyed && go.transform.parent == null && !go.keptOnLoad)
                {
                    go.DestroyNow();
                }
            }
            Scene previous = GetActiveScene();
            activeScene = new Scene(sceneName, scenesInBuild.IndexOf(sceneName));
            hasLoaded = true;
            Time.levelLoadTime = Time.time;
            if (sceneBuilder != null)
            {
                sceneBuilder(sceneName);
            }
            if (activeSceneChanged != null)
            {
                activeSceneChanged(previous, activeScene);
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(activeScene, LoadSceneMode.Single);
            }
        }
    }
}

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static partial void SceneStep()
        {
            SceneManagement.SceneManager.Step();
        }
    }
}
