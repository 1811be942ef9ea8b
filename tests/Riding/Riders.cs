using System.Reflection;
using Host;
using UnityEngine;

namespace Tests.Riding
{
    /* The prefabs a rider is made from, filled the way Unity's loader fills them, kept under an inactive holder as assets are. */
    public static class Riders
    {
        /* A level scene's prefab (a car, an enemy's parts), as Unity's loader fills it. */
        public static T Prefab<T>(string name, System.Action<GameObject> layout = null) where T : Component
        {
            return SceneLoader.Prefab<T>(name, layout);
        }

        public static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        /* A straight main road along +z on flat ground: markers every 20 m, nodes every 4 m, two lanes each side (2 m and
           6 m out), held by the scene manager. */
        public static RoadData Road(int markers)
        {
            GameObject parent = new GameObject("Markers");
            for (int i = 0; i < markers; i++)
            {
                new GameObject("M" + i).transform.SetParent(parent.transform);
                parent.transform.GetChild(i).position = new Vector3(0f, 0f, i * 20f);
            }
            RoadData road = new RoadData { roadName = "Main", markersParent = parent.transform, nodeSpacing = 4f,
                leftLaneOffsets = new[] { 2f, 6f }, rightLaneOffsets = new[] { 2f, 6f } };
            road.GenerateNodes(null);

            GameObject ground = new GameObject("Road");
            ground.transform.position = new Vector3(0f, -0.5f, 50f);
            ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 2000f);

            GameObject scene = new GameObject("Scene");
            scene.SetActive(false);
            RRSceneManager sceneManager = SceneLoader.Add<RRSceneManager>(scene);
            sceneManager.mainRoad = road;
            sceneManager.mainRoadWithAltPaths = road;
            SceneLoader.Add<RRTrafficManager>(scene); // no cars in its pool: the AI asks it which lanes they block
            scene.SetActive(true);
            return road;
        }

        /* The game's statics outlive a scene: leave them as the next test expects to find them (riding's own too). */
        public static void ClearStatics()
        {
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, false);
            RRActor.ClearAllActorsLists();
            AIBikeController.ClearAllInstances();
        }

        /* The start scene, its overseer's application start (menus, cutscenes) left out: riding is not part of it (unless
           the start scene is already there, started). */
        public static RROverseer Overseer()
        {
            RROverseer overseer = RROverseer.Instance ?? StartScene.Build();
            overseer.enabled = false;
            RRSpawnPool.Instance.RRInitializeForPlaythrough();
            // Gameplay running, as the overseer's scene start leaves it.
            typeof(RROverseer).GetProperty("IsRRActuatedForGameplay").SetValue(overseer, true);
            overseer.SwitchFromGUIModeToGameplayMode();
            return overseer;
        }

        /* A debug game mode playing one race mission on the main road (the state the game mode's scene start leaves). */
        public static RRMission Mission()
        {
            RRGameMode.SetCurrentGameMode(RRGameMode.Type.Debug);
            GameObject go = new GameObject("Mission");
            go.SetActive(false);
            RRMission mission = SceneLoader.Add<RaceMission>(go);
            mission.AlternateRouteUse = RRMission.AltRouteUseType.AlwaysUseMainRoute;
            typeof(RRGameMode).GetProperty("CurrentMission").SetValue(RRGameMode.Current, mission);
            RoadData road = RRSceneManager.Instance.mainRoad;
            ((RaceMission)mission).startPoint.Set(road, 0, 0, mission);
            ((RaceMission)mission).endPoint.Set(road, road.nodes.Length - 1, 0, mission);
            return mission;
        }

        /* An actor as a mission's scene holds it: one rider, bike and health tracker variant. */
        public static RRActor Actor(Vector3 position)
        {
            GameObject go = new GameObject("Actor");
            go.SetActive(false);
            go.transform.position = position;
            RRActor actor = SceneLoader.Add<RRActor>(go);
            Parts(actor);
            if (RRGameMode.Current != null && RRGameMode.Current.CurrentMission != null)
            {
                ((System.Collections.Generic.List<RRParticipant>)typeof(RaceMission).GetField("ParticipantsInTheRace",
                    BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RRGameMode.Current.CurrentMission)).Add(actor);
            }
            go.SetActive(true);
            return actor;
        }

        /* A player on the keyboard (player one, or the next), made the way the debug game mode makes him (RRInitializePlayer
           from the player actor prefab, then RRInitializeForScene with the scene's camera prefab). */
        public static RRPlayer Player(Vector3 position)
        {
            RRPlayer player = Joined(position);
            player.RRInitializeForScene(LevelCamera());
            player.actor.RRActuateParticipant();
            return player;
        }

        /* A player made from the start scene's player actor prefab as a game mode makes its players before the level
           (RRInitializePlayer), one of the current game mode's players, with a fresh install's saved data unless the test
           made its own; a mission's start brings him into its scene. */
        public static RRPlayer Joined(Vector3 position)
        {
            if (SavedDataManager.Settings == null)
            {
                SetStatic(typeof(SavedDataManager), "Settings", new SavedDataManager.GameSettings());
            }
            if (SavedDataManager.CurrentProfileSave == null)
            {
                SavedDataManager.PlayerData profile = new SavedDataManager.PlayerData();
                profile.saves.Add(new SavedDataManager.PlayerSave(0, 0));
                profile.CurrentSaveIndex = 0;
                profile.settings.InitializeBindings();
                SetStatic(typeof(SavedDataManager), "PlayerProfiles", new System.Collections.Generic.Dictionary<int, SavedDataManager.PlayerData> { { 0, profile } });
                SavedDataManager.CurrentProfileIndex = 0;
            }

            GameModeDataContainer data = RROverseer.Instance.GameModeData;
            if (RRGameMode.Current.GameData == null) // as the game mode's playthrough start sets it
            {
                Set(RRGameMode.Current, "gameData", RRGameMode.Current is RRGameMode_QuickRace ? data.QuickRaceData : data.DebugData);
            }
            RRActor prefab = RROverseer.Instance.GeneralData.PlayerActorPrefab;
            prefab.transform.position = position;

            RRPlayer player = new RRPlayer { riderPrefab = prefab.riderVariantsPrefabs[0], bikePrefab = prefab.motorcycleVariantsPrefabs[0] };
            for (System.Type t = RRGameMode.Current.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo players = System.Array.Find(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => f.FieldType == typeof(System.Collections.Generic.List<RRPlayer>));
                if (players != null) { ((System.Collections.Generic.List<RRPlayer>)players.GetValue(RRGameMode.Current)).Add(player); break; }
            }
            player.RRInitializePlayer(prefab, RRGameMode.Current.Players.Count - 1);
            return player;
        }

        /* The level's camera, which the game mode chooses for the mission (day: no headlights). */
        public static RRCamera LevelCamera()
        {
            if (RRGameMode.Current.SceneCamera == null)
            {
                typeof(RRGameMode).GetProperty("SceneCamera").SetValue(RRGameMode.Current, StartScene.Cameras().GetComponentInChildren<RRCamera>(true));
            }
            return RRGameMode.Current.SceneCamera;
        }

        /* A traffic car as the traffic manager's pool holds it: body, wheels, mesh, health and main collider on the car. */
        public static GameObject Car()
        {
            RRCar car = Prefab<RRCar>("Car", root =>
            {
                root.AddComponent<Rigidbody>().mass = 1200f;
                BoxCollider body = root.AddComponent<BoxCollider>();
                body.center = new Vector3(0f, 1f, 0f);
                body.size = new Vector3(2f, 1.5f, 4.5f);
                root.AddComponent<CarHealthTracker>();
                root.AddComponent<CarMainColliderScript>();
                RRCar made = root.AddComponent<RRCar>();
                made.carOnWorldColliders = new Collider[] { body };
                made.allWheelColliders = new WheelCollider[4];
                for (int i = 0; i < 4; i++)
                {
                    made.allWheelColliders[i] = StartScene.Child(root, "Wheel" + i).AddComponent<WheelCollider>();
                    made.allWheelColliders[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.5f, i < 2 ? 1.4f : -1.4f);
                }
                made.frontWheelColliders = new[] { made.allWheelColliders[0], made.allWheelColliders[1] };
                made.frontWheels = new[] { made.allWheelColliders[0].transform, made.allWheelColliders[1].transform };
                made.rearWheels = new[] { made.allWheelColliders[2].transform, made.allWheelColliders[3].transform };
                made.carMeshGameObject = StartScene.Child(root, "Mesh");
                made.carMeshGameObject.AddComponent<MeshRenderer>();
                made.CarMainColors = new System.Collections.Generic.List<Color> { Color.red };
            });
            Set(car, "carAIPrefab", Prefab<RRCarAIController>("Car AI").gameObject);
            return car.gameObject;
        }

        static void SetStatic(System.Type type, string property, object value)
        {
            type.GetProperty(property, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
        }

        /* A level's biker wears the start scene's rider model and bike and starts with its pipe. */
        static void Parts(RRActor actor)
        {
            GarageDataContainer garage = RROverseer.Instance.GarageData;
            actor.riderVariantsPrefabs = new[] { garage.SelectableRiders[0].RiderPrefab };
            actor.motorcycleVariantsPrefabs = new[] { garage.SelectableBikes[0].BikePrefab };
            actor.helmetVariantsPrefabs = new Helmet[0];
            actor.participantName = "Biker";
            Set(actor, "HealthTrackerScript", Prefab<ActorHealthTracker>("Health"));
            actor.startingWeapons = RROverseer.Instance.GeneralData.PlayerActorPrefab.startingWeapons;
        }
    }
}
