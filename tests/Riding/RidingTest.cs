using UnityEngine;

namespace Tests.Riding
{
    /* A clean world with the main road of Riders.Road. */
    public abstract class RidingTest : Tests.Toolkit.EngineTest, System.IDisposable
    {
        /* The game's statics outlive a scene: leave them as the next test expects to find them (riding's own too). */
        public void Dispose()
        {
            NewWorld();
            Riders.ClearStatics();
        }

        protected readonly RoadData road;
        protected readonly RRSceneManager sceneManager;

        protected RidingTest(int markers = 6)
        {
            road = Riders.Road(markers);
            sceneManager = RRSceneManager.Instance;
        }

        protected static void Frames(int count, float dt = Host.Program.FrameTime)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(dt);
            }
        }
    }
}
