// Stand-in for Unity's player loop (no such class in Unity): the host calls Frame to run one frame.
// It advances Time and Input, sends Start, FixedUpdate, Update and LateUpdate, and ends the frame's destructions.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        internal static void Register(GameObject go) { gameObjects.Add(go); }
        internal static void Unregister(GameObject go) { gameObjects.Remove(go); }
        internal static void Register(MonoBehaviour mb) { if (!behaviours.Contains(mb)) { behaviours.Add(mb); } }
        internal static void Unregister(MonoBehaviour mb) { behaviours.Remove(mb); }

        internal static GameObject[] AllGameObjects() { return gameObjects.ToArray(); }

        internal static void QueueDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /* Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time). */
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();

            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour mb in current)
            {
                if (!mb.hasStarted && mb.isActiveAndEnabled)
                {
                    mb.hasStarted = true;
                    mb.SendMessageToSelf("Start");
                }
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Send(current, "FixedUpdate");
                PhysicsStep(Time.fixedDeltaTime);
                MonoBehaviour.StepCoroutines(CoroutinePhase.FixedUpdate);
            }
            NetworkStep();
            Send(current, "Update");
            foreach (MonoBehaviour mb in current)
            {
                mb.RunDueInvokes();
            }
            MonoBehaviour.StepCoroutines(CoroutinePhase.Update);
            SceneStep();
            AnimationAndAudioStep();
            Send(current, "LateUpdate");
            GuiStep();
            MonoBehaviour.StepCoroutines(CoroutinePhase.EndOfFrame);
            EndOfFrame();
        }

        /* Each part of the engine that runs every frame implements its own step. */
        static partial void PhysicsStep(float deltaTime);
        static partial void NetworkStep();
        static partial void SceneStep();
        static partial void AnimationAndAudioStep();
        static partial void GuiStep();

        private static void Send(MonoBehaviour[] targets, string message)
        {
            foreach (MonoBehaviour mb in targets)
            {
                if (mb.hasStarted && mb.isActiveAndEnabled && !IsDestroyDue(mb))
                {
                    mb.SendMessageToSelf(message);
                }
            }
        }

        /* Destroyed in this frame (as by Destroy(this) in Start): gone at the frame's end, and sent no more messages before it. */
        private static bool IsDestroyDue(MonoBehaviour mb)
        {
            return pendingDestroys.Exists(pending => pending.Value <= Time.time && (ReferenceEquals(pending.Key, mb) || ReferenceEquals(pending.Key, mb.gameObject)));
        }

        private static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    pending.Key.DestroyNow();
                }
            }
        }

        /* Destroys every object and clears the input: a fresh scene for the host or a test. Time goes on. */
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            Time.timeScale = 1f;
            Input.ResetState();
            UnityEngine.SceneManagement.SceneManager.ResetState();
        }
    }
}
