using System.Reflection;
using Host;
using UnityEngine;

namespace Tests.Riding
{
    /* The prefabs a rider is made from, filled the way Unity's loader fills them, kept under an inactive holder as assets are. */
    public static class Riders
    {
        /* layout: the parts the prefab holds on objects of their own, made before the loader fills the rest. */
        public static T Prefab<T>(string name, System.Action<GameObject> layout = null) where T : Component
        {
            GameObject holder = new GameObject("Prefab holder"); // each prefab a tree of its own, never in the scene
            holder.SetActive(false);
            Object.DontDestroyOnLoad(holder); // an asset: no scene load unloads it
            GameObject go = new GameObject(name);
            go.transform.SetParent(holder.transform);
            if (layout != null) layout(go);
            T made = go.GetComponent<T>() ?? SceneLoader.Add<T>(go);
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (!(c is Transform)) SceneLoader.Fill(c); // the layout's parts, and those the loader reached too deep to fill
            }
            // The actor a part belongs to is set when the actor is made: in the prefab it is empty.
            foreach (RRParticipant phantom in go.GetComponentsInChildren<RRParticipant>(true))
            {
                if (phantom != made) Object.DestroyImmediate(phantom.gameObject);
            }
            // The targets a part picks at run time are empty in the prefab.
            foreach (Component part in go.GetComponentsInChildren<Component>(true))
            {
                foreach (string field in RunTimeTargets)
                {
                    FieldInfo f = part.GetType().GetField(field);
                    if (f != null && f.GetValue(part) is Transform target && target != null)
                    {
                        Object.DestroyImmediate(target.gameObject);
                        f.SetValue(part, null);
                    }
                }
            }
            return made;
        }

        static readonly string[] RunTimeTargets = { "targetBikeTransformWeAreMagneting", "currentTargetToAttack_transform" };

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

        /* The actor's unchanging elements: combat, bike body, wheels and the crashed bike. */
        public static RRActorUnchangingElements UnchangingElements()
        {
            return Prefab<RRActorUnchangingElements>("UnchangingElements", root =>
            {
                GameObject combat = StartScene.Child(root, "Combat");
                combat.AddComponent<WeaponSelector>();
                combat.AddComponent<MeleeCombatScript>();
                combat.AddComponent<GeneralCombatController>();
                combat.AddComponent<DontHurtYourselfScript>();
                RRBike bike = root.AddComponent<RRBike>();
                root.AddComponent<Rigidbody>().mass = 200f;
                BoxCollider body = root.AddComponent<BoxCollider>();
                body.center = new Vector3(0f, 0.9f, 0f);
                body.size = new Vector3(0.6f, 1f, 2f);
                root.AddComponent<BikeColliderScript>();
                bike.wheelColliderFront = StartScene.Child(root, "FrontWheel").AddComponent<WheelCollider>();
                bike.wheelColliderFront.transform.localPosition = new Vector3(0f, 0.5f, 0.7f);
                bike.wheelColliderRear = StartScene.Child(root, "RearWheel").AddComponent<WheelCollider>();
                bike.wheelColliderRear.transform.localPosition = new Vector3(0f, 0.5f, -0.7f);
                BoxCollider bikeOnBike = StartScene.Child(root, "BikeOnBike").AddComponent<BoxCollider>();
                bikeOnBike.isTrigger = true;
                bikeOnBike.size = new Vector3(1f, 1.5f, 2.2f);
                bikeOnBike.gameObject.AddComponent<BikeOnBikeColliderScript>().bikeOnBikeCollider = bikeOnBike;
                bike.crashedBikePhysicsModel = StartScene.Child(root, "CrashedBike").AddComponent<Rigidbody>();
                bike.crashedBikePhysicsModel.isKinematic = true;
            });
        }

        public static RROverseer Overseer()
        {
            GameObject go = new GameObject("Overseer");
            go.SetActive(false);
            RROverseer overseer = go.AddComponent<RROverseer>();
            QualitySettingsManager quality = SceneLoader.Add<QualitySettingsManager>(StartScene.Child(go, "Quality"));
            Set(quality, "qualityLevels", new[] { new QualitySettingsManager.QualityLevel() });
            Set(overseer, "qualitySettingsManager", quality);
            new GameObject("SpawnPool").AddComponent<RRSpawnPool>().RRInitializeForPlaythrough();
            GeneralDataContainer general = ScriptableObject.CreateInstance<GeneralDataContainer>();
            Set(general, "actorUnchangingElementsPrefab", UnchangingElements());
            Set(overseer, "generalData", general);
            AIDataContainer ai = ScriptableObject.CreateInstance<AIDataContainer>();
            Set(ai, "baseSpeed", 30f);
            Set(ai, "minimumSpeed", 10f);
            Set(ai, "maximumGasPedalAmount", 1f);
            Set(ai, "adjustGasPedalWhenThisCloseToDesiredSpeed", 5f);
            Set(ai, "maintainGasPedalAtThisSpeed", 1f);
            Set(ai, "minimumGasPedalForMaintainingSpeed", 0.3f);
            Set(ai, "breakWhenOverTargetSpeedByThisAmountBikers", 10f);
            Set(overseer, "aiData", ai);
            go.SetActive(true);
            overseer.enabled = false; // the application start (menus, cutscenes) is not part of riding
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

        /* Player one on the keyboard, made the way the debug game mode makes him (RRInitializePlayer from the player
           actor prefab, then RRInitializeForScene with the scene's camera prefab), with a fresh install's saved data. */
        public static RRPlayer Player(Vector3 position)
        {
            SetStatic(typeof(SavedDataManager), "Settings", new SavedDataManager.GameSettings());
            SavedDataManager.PlayerData profile = new SavedDataManager.PlayerData();
            profile.saves.Add(new SavedDataManager.PlayerSave(0, 0));
            profile.CurrentSaveIndex = 0;
            profile.settings.InitializeBindings();
            SetStatic(typeof(SavedDataManager), "PlayerProfiles", new System.Collections.Generic.Dictionary<int, SavedDataManager.PlayerData> { { 0, profile } });
            SavedDataManager.CurrentProfileIndex = 0;

            RROverseer overseer = RROverseer.Instance;
            RiderNames names = overseer.gameObject.AddComponent<RiderNames>();
            Set(names, "riderNames", new[] { "Rider" });
            Set(overseer, "riderNames", names);
            new GameObject("Impacts").AddComponent<ImpactEffectsManager>();
            Set(RRGameMode.Current, "gameData", new GameModeDataContainer.GameModeData());
            RRActor prefab = PlayerActor();
            prefab.transform.position = position;

            RRPlayer player = new RRPlayer { riderPrefab = prefab.riderVariantsPrefabs[0], bikePrefab = prefab.motorcycleVariantsPrefabs[0] };
            ((System.Collections.Generic.List<RRPlayer>)typeof(RRGameMode_Debug).GetField("players",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RRGameMode.Current)).Add(player);
            player.RRInitializePlayer(prefab, 0);
            RRCamera camera = Prefab<RRCamera>("Camera", root => root.AddComponent<Camera>());
            camera.GetComponent<RRCameraSettings>().qualityLevels_camera = new[] { new RRCameraSettings.QualityLevelPerCamera() };
            typeof(RRGameMode).GetProperty("SceneCamera").SetValue(RRGameMode.Current, camera); // the mission's camera (day: no headlights)
            player.RRInitializeForScene(camera);
            player.actor.RRActuateParticipant();
            return player;
        }

        /* The player actor prefab (GeneralData's), with the HUD prefabs of the unchanging elements. */
        public static RRActor PlayerActor()
        {
            RRActorUnchangingElements elements = RROverseer.Instance.GeneralData.ActorUnchangingElementsPrefab;
            elements.HUDcanvasPrefab = Prefab<Canvas>("HUD", root => root.AddComponent<RRHUD>());
            RRHUD hud = elements.HUDcanvasPrefab.GetComponent<RRHUD>();
            Set(hud, "weaponLevelSprites", new Sprite[3]);
            hud.progressBarPlayerIcons = new Sprite[4];
            Set(hud, "UI_EnemyIconOnMissionProgressBarPrefab", Prefab<UnityEngine.UI.Image>("Progress bar icon", root => root.AddComponent<DEBUGHudEnemyIconActorReference>()));
            elements.supplementalPostMissionHUDcanvasPrefab = Prefab<Canvas>("Post mission HUD", root => root.AddComponent<RRPostMissionHUD>());

            RRActor prefab = Prefab<RRActor>("Player actor", root =>
            {
                root.AddComponent<RRActor>().actorStats = StartScene.Child(root, "Stats").AddComponent<PlayerStats>();
            });
            Object.DestroyImmediate(prefab.GetComponentInChildren<DEBUGAnimTest>(true).gameObject); // a debugging aid, empty in the prefab
            Parts(prefab);
            prefab.motorcycleVariantsPrefabs[0].bikeProfileForPlayer = ScriptableObject.CreateInstance<PlayerBikeProfile>();
            Set(prefab, "HealthTrackerScript", Prefab<PlayerHealthTracker>("Player health"));
            return prefab;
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

        static void Parts(RRActor actor)
        {
            RRRiderAttributes rider = Prefab<RRRiderAttributes>("Rider");
            rider.gameObject.AddComponent<Animator>();
            SceneLoader.Add<RiderAnimScript>(rider.gameObject);
            SceneLoader.Add<RagdollController>(rider.gameObject);
            actor.riderVariantsPrefabs = new[] { rider };
            actor.motorcycleVariantsPrefabs = new[] { Prefab<RRBikeAttributes>("Bike") };
            actor.helmetVariantsPrefabs = new Helmet[0];
            actor.participantName = "Biker";
            Set(actor, "HealthTrackerScript", Prefab<ActorHealthTracker>("Health"));
            SwingableMeleeWeapon pipe = Prefab<SwingableMeleeWeapon>("Pipe");
            pipe.PhysicalWeapon.AddComponent<Rigidbody>();
            actor.startingWeapons = new WeaponBase[] { pipe };
        }
    }
}
