// What the game's scenes hold that its code looks up, built the way Unity would load them: the start scene
// ("Opening Splash") holds the overseer with its data, components and session managers (the GUI with every popup, hidden, and
// overlay), Steam's manager, the statistics, the tutorials and the achievements; the main menu scene holds the camera manager
// with its camera, the network manager and the platform warnings. Other scenes are empty.
using System;
using System.Reflection;
using BradaNo.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class StartScene
    {
        public static RROverseer Build()
        {
            SceneManager.scenesInBuild.Clear();
            foreach (RRScene scene in RRSceneExtensions.KnownScenes)
            {
                SceneManager.scenesInBuild.Add(scene.GetName());
            }
            SceneManager.scenesInBuild.Remove(RRScene.OpeningSplash.GetName());
            SceneManager.scenesInBuild.Insert(0, RRScene.OpeningSplash.GetName());
            SceneManager.sceneBuilder = BuildScene;

            GameObject root = new GameObject("RROverseer");
            root.SetActive(false);
            RROverseer overseer = SceneLoader.Add<RROverseer>(root);
            SceneLoader.Add<SteamManager>(Child(root, "SteamManager"));
            SceneLoader.Add<RRStats>(Child(root, "RRStats"));
            // A player is made (and armed) in the empty scene, which holds no managers: the impact effects and the spawn pool stay with the overseer.
            SceneLoader.Add<ImpactEffectsManager>(Child(root, "ImpactEffectsManager"));
            SceneLoader.Add<RRSpawnPool>(Child(root, "RRSpawnPool"));
            AddTutorials(SceneLoader.Add<TutorialsScript>(Child(root, "TutorialsScript")));
            AddAchievements(SceneLoader.Add<RRAchievementManager>(Child(root, "RRAchievementManager")));
            GUIManager guiManager = root.GetComponentInChildren<GUIManager>(true);
            // The level select shows and hides by its animators and stays active: it is not one of the GUI manager's popups.
            GUIPopup[] popups = Array.FindAll(root.GetComponentsInChildren<GUIPopup>(true), popup => !(popup is MainMenuLevelSelect));
            SetField(guiManager, "allPopups", popups);
            SetField(guiManager, "allOverlays", root.GetComponentsInChildren<GUIOverlay>(true));
            AddDefaultTextStyle(overseer.TextStyleData);
            AddStarterWeapon(overseer);
            AddGarageBikeAndRider(overseer.GarageData);
            AddRiderNames(overseer.RiderNames);
            AddOnlineLoadingHint(overseer.GeneralData);
            AddPlayerRegions(root.GetComponentInChildren<BikeSelectionMenu>(true));
            AddStoreRegions(root.GetComponentInChildren<StoreMenu>(true));
            SetField(root.GetComponentInChildren<MissionDetailsMenu>(true), "navBarButtons", new[] { GUINavBar.NavType.Continue }); // its nav bar: continue
            foreach (GUIMenu menu in root.GetComponentsInChildren<GUIMenu>(true))
            {
                // a menu with a way back of its own has a back button on its nav bar
                MethodInfo back = menu.GetType().GetMethod("BackClicked", BindingFlags.Instance | BindingFlags.NonPublic);
                if (back.DeclaringType != typeof(GUIMenu) && ((GUINavBar.NavType[])GetField(menu, "navBarButtons")).Length == 0)
                {
                    SetField(menu, "navBarButtons", new[] { GUINavBar.NavType.Back });
                }
            }
            JpegViewer cutscene = root.GetComponentInChildren<JpegViewer>(true);
            SetField(cutscene, "numberOfFrames", 90); // the opening cutscene: three seconds of (blank) frames, shown on its texture
            cutscene.gameObject.AddComponent<UITexture>();
            OpeningCutscene opening = root.GetComponentInChildren<OpeningCutscene>(true);
            ((UIWidget)GetField(opening, "videoAnimator")).alpha = 0f; // its video and overlay start clear: it fades them in
            ((UIWidget)GetField(opening, "overlayAnimator")).alpha = 0f;
            SplashScreenControl splash = root.GetComponentInChildren<SplashScreenControl>(true);
            GameObject logo = new GameObject("Studio Logo");
            logo.transform.SetParent(splash.transform, false);
            ((System.Collections.Generic.List<UIPanel>)GetField(splash, "SplashScreens")).Add(logo.AddComponent<UIPanel>());
            SetField(splash, "ScreenDisplayDuration", 2f);
            SetField(splash, "FadeDuration", 0.5f);
            LayOutMenus(root);
            AddPrefabContents(root);
            foreach (GUIReadonlyBindingDisplay display in root.GetComponentsInChildren<GUIReadonlyBindingDisplay>(true))
            {
                ((UIGrid)GetField(display, "grid")).maxPerLine = 4;
            }
            // The level select's hide button is a template that it copies and shows.
            ((GUIInteractable)GetField(root.GetComponentInChildren<MainMenuLevelSelect>(true), "hideButton")).gameObject.SetActive(false);
            foreach (GUIPopup popup in popups)
            {
                popup.gameObject.SetActive(false);
            }
            root.SetActive(true);
            return overseer;
        }

        /* A dedicated server's start: the first online level, holding the online session (the online controller, with the
           server console on, the network functions and the network manager), whose network manager starts the server
           before the scene's objects start. */
        public static NetworkManager_Custom BuildServer()
        {
            SceneManager.scenesInBuild.Clear();
            SceneManager.scenesInBuild.Add(RRScene.DevilsBridge.GetName());
            GameObject scene = new GameObject("Online Session");
            scene.SetActive(false);
            scene.AddComponent<OnlineMultiplayerController>().enableServerConsole = true;
            Child(scene, "NetworkFunctions").AddComponent<MultiplayerNetworkFunctions>();
            NetworkManager_Custom manager = Child(scene, "NetworkManager").AddComponent<NetworkManager_Custom>();
            scene.SetActive(true);
            manager.StartupServer();
            return manager;
        }

        /* Each menu's buttons stand one under the other, in the order the menu names them, each with its label. */
        private static void LayOutMenus(GameObject root)
        {
            foreach (GUIPopup popup in root.GetComponentsInChildren<GUIPopup>(true))
            {
                int row = 0;
                foreach (GUIInteractable button in popup.GetComponentsInChildren<GUIInteractable>(true))
                {
                    if (button.GetComponentInChildren<UILabel>(true) == null)
                    {
                        new GameObject("Label").AddComponent<UILabel>().transform.SetParent(button.transform, false);
                    }
                    if (button.GetComponentInParent<GUIPopup>(true) != popup)
                    {
                        continue;
                    }
                    button.transform.position = popup.transform.position + new Vector3(0f, -60f * row++, 0f);

                    if (button.selectionCollider != null)
                    {
                        button.selectionCollider.transform.position = button.transform.position;
                        button.selectionCollider.size = new Vector3(200f, 40f, 1f);
                    }
                }
            }
        }

        /* What the prefabs hold beside the scripts' fields: a clipping tween's panel, a GUI animator's animator, the blur camera's effects, the auto aim's trigger, a camera's settings for each quality level. */
        private static void AddPrefabContents(GameObject root)
        {
            foreach (TweenClipping tween in root.GetComponentsInChildren<TweenClipping>(true))
            {
                if (tween.GetComponent<UIPanel>() == null)
                {
                    tween.gameObject.AddComponent<UIPanel>();
                }
            }
            foreach (GUICamera guiCamera in root.GetComponentsInChildren<GUICamera>(true))
            {
                Camera blur = (Camera)GetField(guiCamera, "blurCameraPrefab");
                foreach (Type effect in new[] { typeof(UnityStandardAssets.ImageEffects.DepthOfField), typeof(UnityStandardAssets.ImageEffects.Bloom), typeof(LensDirtiness), typeof(CC_Blend), typeof(CC_FastVignette) })
                {
                    if (blur.GetComponent(effect) == null)
                    {
                        blur.gameObject.AddComponent(effect);
                    }
                }
            }
            foreach (GUIAnimator animator in root.GetComponentsInChildren<GUIAnimator>(true))
            {
                if (animator.GetComponent<Animator>() == null)
                {
                    animator.gameObject.AddComponent<Animator>();
                }
            }
            foreach (AutoAimTargetManager autoAim in root.GetComponentsInChildren<AutoAimTargetManager>(true))
            {
                autoAim.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }
            foreach (RRCameraSettings settings in root.GetComponentsInChildren<RRCameraSettings>(true))
            {
                settings.qualityLevels_camera = Array.ConvertAll(QualitySettings.names, name => new RRCameraSettings.QualityLevelPerCamera());
            }
        }

        /* The bike selection is a menu for up to four players: a join region for each, with parts of its own (filled as a tree of its own). */
        private static void AddPlayerRegions(BikeSelectionMenu menu)
        {
            GUIPlayerJoinRegion[] regions = new GUIPlayerJoinRegion[4];
            for (int i = 0; i < regions.Length; i++)
            {
                GameObject region = new GameObject("Player " + (i + 1));
                region.SetActive(false);
                regions[i] = SceneLoader.Add<GUIPlayerJoinRegion>(region);
                region.transform.SetParent(menu.transform, false);
                region.SetActive(true);
            }
            SetField(menu, "playerRegions", regions);
        }

        /* The store is a menu for up to four players too: a region for each, with its displays, the place of its purchases and its done button. */
        private static void AddStoreRegions(StoreMenu menu)
        {
            StoreMenu.PlayerRegion[] regions = new StoreMenu.PlayerRegion[4];
            for (int i = 0; i < regions.Length; i++)
            {
                GameObject region = Child(menu.gameObject, "Player " + (i + 1));
                regions[i] = new StoreMenu.PlayerRegion
                {
                    playerCurrencyDisplay = SceneLoader.Add<PlayerCurrencyDisplay>(Child(region, "Currency")),
                    playerStatsDisplay = SceneLoader.Add<PlayerStatsDisplay>(Child(region, "Stats")),
                    purchasedItemsParent = Child(region, "Purchases").transform,
                    doneNavButton = SceneLoader.Add<GUINavButton>(Child(region, "Done")),
                    doneIndicator = SceneLoader.Add<GUIAnimator>(Child(region, "Done indicator")),
                };
            }
            SetField(menu, "playerRegions", regions);
        }

        /* The tutorials' texts, from the language source. */
        private static void AddTutorials(TutorialsScript tutorials)
        {
            string[,] texts =
            {
                { "tutorialSwordOnHelmet", "SwordsOnHelmet" }, { "tutorialSwordOnPowershield", "SwordsOnPowershield" }, { "tutorialDeflect", "DeflectFormat" },
                { "tutorialNitro", "NitroFormat" }, { "tutorialHandBrake", "HandBrakeFormat" }, { "tutorialWeaponSelect", "WeaponSelectFormat" },
                { "tutorialWeaponSelectController", "WeaponSelectControllerFormat" }, { "tutorialJumpJets", "JumpJetsFormat" },
                { "tutorialGunShoot", "ShootGunFormat" }, { "tutorialGrab", "GrabFormaat" },
            };
            for (int i = 0; i < texts.GetLength(0); i++)
            {
                SetField(tutorials, texts[i, 0], Term("HUD/Tutorial/" + texts[i, 1]));
            }
        }

        /* The achievements: one for each ID the game services know, each earned when its stat reaches a value. */
        private static void AddAchievements(RRAchievementManager manager)
        {
            RRAchievement[] achievements =
            {
                Achievement(RRAchievement.AchievementIDs.TotalKillCount, RRStats.Stats.TotalKillCount, 100),
                Achievement(RRAchievement.AchievementIDs.TotalNumWins, RRStats.Stats.TotalNumWins, 10),
                Achievement(RRAchievement.AchievementIDs.DeflectEnemyCount, RRStats.Stats.DeflectEnemyCount, 25),
                Achievement(RRAchievement.AchievementIDs.BeatCampaignWithVanilla, RRStats.Stats.BeatCampaignWithVanilla0, 1),
            };
            SetField(GetField(manager, "storage"), "achievements", achievements);
        }

        private static RRAchievement Achievement(RRAchievement.AchievementIDs id, RRStats.Stats stat, int requiredValue)
        {
            RRAchievement achievement = ScriptableObject.CreateInstance<RRAchievement>();
            achievement.name = id.ToString();
            SetField(achievement, "achievementID", id);
            SetField(achievement, "trackedStat", stat);
            SetField(achievement, "requiredValue", requiredValue);
            return achievement;
        }

        /* The online loading screen's plainest working hint: get ready, press T to chat. */
        private static void AddOnlineLoadingHint(GeneralDataContainer general)
        {
            LoadingScreen.HintData hint = new LoadingScreen.HintData { iconSprite = new SpriteReference(), title = Term("GUI/GetReady"), text = Term("Online/PressTToChat") };
            ((System.Collections.Generic.List<LoadingScreen.HintData>)GetField(general, "multiplayerLoadingScreenHints")).Add(hint);
        }

        /* The names riders are given, plainly: one for the riders outside the gangs, one a gang, one for the police. */
        private static void AddRiderNames(RiderNames names)
        {
            SetField(names, "riderNames", new[] { "Rider" });
            names.sigmaNames = new[] { "Sigma Rider" };
            names.phantomNames = new[] { "Phantom Rider" };
            names.reaperNames = new[] { "Reaper Rider" };
            names.jackalNames = new[] { "Jackal Rider" };
            names.copNames = new[] { "Officer" };
        }

        /* The garage's plainest working data: one bike and one rider, their prefabs blank. */
        private static void AddGarageBikeAndRider(GarageDataContainer garage)
        {
            GarageBike bike = new GarageBike();
            SetField(bike, "bikePrefab", SceneLoader.Prefab<RRBikeAttributes>());
            RRRiderAttributes riderPrefab = SceneLoader.Prefab<RRRiderAttributes>();
            riderPrefab.gameObject.AddComponent<Animator>();
            SceneLoader.Add<RiderAnimScript>(riderPrefab.gameObject);
            SceneLoader.Add<RagdollController>(riderPrefab.gameObject);
            GarageRider rider = new GarageRider();
            SetField(rider, "riderPrefab", riderPrefab);
            ((System.Collections.Generic.List<GarageBike>)GetField(garage, "selectableBikes")).Add(bike);
            ((System.Collections.Generic.List<GarageRider>)GetField(garage, "selectableRiders")).Add(rider);
        }

        /* One rifle, free to pick online, that the rifle and shotgun groups hold. */
        private static void AddStarterWeapon(RROverseer overseer)
        {
            GameObject prefab = new GameObject("Rifle");
            prefab.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(prefab);
            RayTraceProjectileWeapon rifle = SceneLoader.Add<RayTraceProjectileWeapon>(prefab);
            SceneLoader.Add<PlayerRaytraceGunWeaponCombatController>(prefab);
            rifle.WeaponName = "Rifle";
            overseer.GeneralData.rifleWeaponGroup.weaponsInGroup = new WeaponBase[] { rifle };
            overseer.GeneralData.shotgunWeaponGroup.weaponsInGroup = new WeaponBase[] { rifle };
            OnlineWeapon online = new OnlineWeapon();
            SetField(online, "weaponPrefab", rifle);
            SetField(online, "lockCondition", SceneLoader.Asset<LockPlayerLevel>());
            ((System.Collections.Generic.List<OnlineWeapon>)GetField(overseer.GarageData, "multiplayerWeapons")).Add(online);
        }

        /* The text style of labels with a style of their own ("Unique"): the default font for English. */
        private static void AddDefaultTextStyle(BradaNo.Tools.NGUI.TextStylesContainer styles)
        {
            BradaNo.Tools.NGUI.TextStyle style = new BradaNo.Tools.NGUI.TextStyle { name = BradaNo.Tools.NGUI.GUITextState.Unique };
            BradaNo.Tools.NGUI.FontLanguageMapping english = new BradaNo.Tools.NGUI.FontLanguageMapping { Language = BradaNo.Tools.NGUI.Language.English };
            english.font.value = SceneLoader.Asset<UIFont>();
            style.fonts.Add(english);
            styles.styles.Add(style);
        }

        private static void BuildScene(string sceneName)
        {
            if (sceneName == RRScene.MainMenu.GetName())
            {
                GameObject cameras = new GameObject("Cameras");
                cameras.SetActive(false);
                SceneLoader.Add<RRCameraManager>(cameras);
                AddPrefabContents(cameras);
                cameras.SetActive(true);
                GameObject network = new GameObject("NetworkManager");
                network.SetActive(false);
                SceneLoader.Add<NetworkManager_Custom>(network);
                network.SetActive(true);
                GameObject warnings = new GameObject("Platform Warnings"); // each shows once a save, on its platform only
                SetField(warnings.AddComponent<Windows32BitWarning>(), "warningText", Term("Misc/ThirtyTwoBitWarningFormat"));
                SetField(warnings.AddComponent<MacTattieBogleWarning>(), "messageText", Term("Misc/TattieBogleWarning"));
            }
        }

        public static LocalizedString Term(string term)
        {
            object text = new LocalizedString();
            SetField(text, "value", term);
            return (LocalizedString)text;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static object GetField(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
