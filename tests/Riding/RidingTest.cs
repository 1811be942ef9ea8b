using Host;
using UnityEngine;

namespace Tests.Riding
{
    /* A clean world with a straight main road along +z on flat ground: markers every 20 m, nodes every 4 m, two lanes
       each side (2 m and 6 m out). */
    public abstract class RidingTest : Tests.Toolkit.EngineTest, System.IDisposable
    {
        /* The game's statics outlive a scene: leave them as the next test expects to find them (riding's own too). */
        public void Dispose()
        {
            NewWorld();
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, false);
            RRActor.ClearAllActorsLists();
            AIBikeController.ClearAllInstances();
        }

        protected readonly RoadData road;
        protected readonly RRSceneManager sceneManager;

        protected RidingTest(int markers = 6)
        {
            GameObject parent = new GameObject("Markers");
            for (int i = 0; i < markers; i++)
            {
                new GameObject("M" + i).transform.SetParent(parent.transform);
                parent.transform.GetChild(i).position = new Vector3(0f, 0f, i * 20f);
            }
            road = new RoadData { roadName = "Main", markersParent = parent.transform, nodeSpacing = 4f,
                leftLaneOffsets = new[] { 2f, 6f }, rightLaneOffsets = new[] { 2f, 6f } };
            road.GenerateNodes(null);

            GameObject ground = new GameObject("Road");
            ground.transform.position = new Vector3(0f, -0.5f, 50f);
            ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 2000f);

            GameObject scene = new GameObject("Scene");
            scene.SetActive(false);
            sceneManager = SceneLoader.Add<RRSceneManager>(scene);
            sceneManager.mainRoad = road;
            sceneManager.mainRoadWithAltPaths = road;
            SceneLoader.Add<RRTrafficManager>(scene); // no cars in its pool: the AI asks it which lanes they block
            scene.SetActive(true);
        }

        protected static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(dt);
            }
        }
    }
}
