// Stand-in for Unity's UnityEngine.AsyncOperation, as returned by SceneManager.LoadSceneAsync: progress
// reaches 0.9 when the scene is ready and 1 (isDone) once it is activated.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly string sceneName;
        internal readonly int startFrame;

        internal AsyncOperation(string sceneName, int startFrame)
        {
            this.sceneName = sceneName;
            this.startFrame = startFrame;
        }

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; private set; }
        public bool isDone { get { return progress >= 1f; } }

        internal void SetProgress(float value)
        {
            progress = value;
        }
    }
}
