// What the game's scenes hold that its code looks up, built the way Unity would load them: the start scene
// ("Opening Splash") holds the overseer with its data, components and session managers (the GUI with every popup, hidden, and
// overlay), Steam's manager and the statistics; the main menu scene holds the camera manager with its camera, and the
// network manager. Other scenes are empty.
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
            GUIManager guiManager = root.GetComponentInChildren<GUIManager>(true);
            // The level select shows and hides by its animators and stays active: it is not one of the GUI manager's popups.
            GUIPopup[] popups = Array.FindAll(root.GetComponentsInChildren<GUIPopup>(true), popup => !(popup is MainMenuLevelSelect));
            SetField(guiManager, "allPopups", popups);
            SetField(guiManager, "allOverlays", root.GetComponentsInChildren<GUIOverlay>(true));
            AddDefaultTextStyle(overseer.TextStyleData);
            AddStarterWeapon(overseer);
            AddGarageBikeAndRider(overseer.GarageData);
            AddPlayerActor(overseer.GeneralData, overseer.GarageData);
            AddCampaignLevels(overseer.GameModeData.CampaignNormalData);
            AddQuickRaceMissions(overseer.GeneralData, root.GetComponentInChildren<QuickRaceLevelSelectMenu>(true));
            AddOnlineRidersAndBike(overseer.GarageData);
            AddAIData(overseer.AIData);
            AddWeaponDrops(overseer);
            AddStoryAndTaunts(overseer);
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

        /* What the prefabs hold beside the scripts' fields: a clipping tween's panel, a GUI animator's animator, the blur camera's effects, the auto aim's trigger, a camera's settings for each quality level and its shake. */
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
            foreach (RRCamera camera in root.GetComponentsInChildren<RRCamera>(true))
            {
                SceneLoader.Add<CameraShakeScriptNoCoroutines>(camera.gameObject);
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

        /* The garage's plainest working data: a bike and a rider, their prefabs blank (the rider with its animator and
           ragdoll), and a second of each behind its lock: the bike until the skill tree's first bike upgrade, the rider until
           the campaign is beaten with one rider. */
        private static void AddGarageBikeAndRider(GarageDataContainer garage)
        {
            LockSkillTreeUpgrade bikeLock = ScriptableObject.CreateInstance<LockSkillTreeUpgrade>();
            SetField(bikeLock, "bikeRankNeeded", 1);
            SetField(bikeLock, "unlockHint", Term("Misc/UnlockMessageBikeUpgradeFormat"));
            SetField(bikeLock, "unlockedText", Term("GUI/Unlocks/BikeUnlocked"));
            LockBeatGameModeWithRiderCount riderLock = ScriptableObject.CreateInstance<LockBeatGameModeWithRiderCount>();
            SetField(riderLock, "unlockHint", Term("Misc/UnlockMessageRidersFormat"));
            SetField(riderLock, "unlockedText", Term("GUI/Unlocks/RiderUnlocked"));
            foreach (LockCondition lockCondition in new LockCondition[] { null, bikeLock })
            {
                GarageBike bike = new GarageBike();
                SetField(bike, "bikePrefab", SceneLoader.Prefab<RRBikeAttributes>(lockCondition == null ? "Bike" : "Locked bike", null));
                SetField(bike, "lockCondition", lockCondition);
                ((System.Collections.Generic.List<GarageBike>)GetField(garage, "selectableBikes")).Add(bike);
            }
            foreach (LockCondition lockCondition in new LockCondition[] { null, riderLock })
            {
                GarageRider rider = new GarageRider();
                SetField(rider, "riderPrefab", SceneLoader.Prefab<RRRiderAttributes>(lockCondition == null ? "Rider" : "Locked rider", root =>
                {
                    root.AddComponent<Animator>();
                    root.AddComponent<RiderAnimScript>();
                    root.AddComponent<RagdollController>();
                }));
                SetField(rider, "lockCondition", lockCondition);
                ((System.Collections.Generic.List<GarageRider>)GetField(garage, "selectableRiders")).Add(rider);
            }
        }

        /* The campaign's levels (Campaign+ plays them shuffled): one a level scene, in RRScene's order, each on its missions of group A. */
        private static void AddCampaignLevels(GameModeDataContainer.GameModeData_CampaignNormal campaign)
        {
            campaign.levelSequence = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(RRSceneExtensions.GameplayScenes, scene => new RRLevel(scene, RRMission.Group.A)));
            campaign.AssassinMissionLevelIndexToRepeatWhenFailed = campaign.levelSequence.Length; // none of these levels is the assassin's fight
        }

        /* The quick races: one a level scene, named as the level, its mission's ID the level's number; the level select
           lists them in its scroll view's grid, where its item template lies, four rows shown. */
        private static void AddQuickRaceMissions(GeneralDataContainer general, QuickRaceLevelSelectMenu menu)
        {
            object scrollView = GetField(menu, "scrollView");
            ((Component)GetField(menu, "listItemTemplate")).transform.SetParent(((Component)GetField(scrollView, "grid")).transform, false);
            UIPanel panel = (UIPanel)GetField(scrollView, "scrollPanel");
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0f, 0f, 600f, 400f); // four rows at once
            string[] names = { "DevilsBridge", "RidgeRampage", "ImminentDeath", "DevilsCave", "Thundersnow", "RagingPlateau", "FullSpectrumHighway", "AmericasRuins" };
            System.Collections.Generic.List<MissionReference> missions = (System.Collections.Generic.List<MissionReference>)GetField(general, "quickRaceMissions");
            for (int i = 0; i < RRSceneExtensions.GameplayScenes.Count; i++)
            {
                missions.Add(new MissionReference(RRSceneExtensions.GameplayScenes[i], i + 1, Term("Scene/" + names[i]), Term("Missions/RaceObjective")));
            }
        }

        /* Online play's plainest working garage: one rider a team (hits on his body take his health) and one bike, free to pick. */
        private static void AddOnlineRidersAndBike(GarageDataContainer garage)
        {
            GarageDataContainer.OnlineRiderAllTeams riders = new GarageDataContainer.OnlineRiderAllTeams { RedRider = new OnlineRider(), BlueRider = new OnlineRider() };
            foreach (OnlineRider rider in new[] { riders.RedRider, riders.BlueRider })
            {
                RRRiderAttributes prefab = SceneLoader.Prefab<RRRiderAttributes>(rider == riders.RedRider ? "Red rider" : "Blue rider", root =>
                {
                    root.AddComponent<Animator>();
                    root.AddComponent<RiderAnimScript>();
                    root.AddComponent<RagdollController>();
                });
                SceneLoader.Add<HPColliderScript>(prefab.mainBodyCollider.gameObject);
                SetField(rider, "riderPrefab", prefab);
                SetField(rider, "lockCondition", SceneLoader.Asset<LockPlayerLevel>());
            }
            ((System.Collections.Generic.List<GarageDataContainer.OnlineRiderAllTeams>)GetField(garage, "multiplayerRiders")).Add(riders);
            OnlineBike bike = new OnlineBike();
            SetField(bike, "bikePrefab", garage.SelectableBikes[0].BikePrefab);
            SetField(bike, "lockCondition", SceneLoader.Asset<LockPlayerLevel>());
            ((System.Collections.Generic.List<OnlineBike>)GetField(garage, "multiplayerBikes")).Add(bike);
        }

        /* The AI riders' plainest working speeds (m/s) and gas: ride at 30, never under 10; more than 100 m from a player,
           catch up at 40 or wait at 20. */
        private static void AddAIData(AIDataContainer ai)
        {
            SetField(ai, "baseSpeed", 30f);
            SetField(ai, "minimumSpeed", 10f);
            SetField(ai, "baseGasPedal", 1f);
            SetField(ai, "maximumGasPedalAmount", 1f);
            SetField(ai, "adjustGasPedalWhenThisCloseToDesiredSpeed", 5f);
            SetField(ai, "maintainGasPedalAtThisSpeed", 1f);
            SetField(ai, "minimumGasPedalForMaintainingSpeed", 0.3f);
            SetField(ai, "breakWhenOverTargetSpeedByThisAmountBikers", 10f);
            SetField(ai, "stayNearPlayerMagnetingDistance", 100f);
            SetField(ai, "stayNearPlayerCatchUpSpeed", 40f);
            SetField(ai, "stayNearPlayerSlowDownSpeed", 20f);
        }

        /* The actor prefabs: the unchanging elements every actor is made with (combat, bike body with its wheels, trails and
           crashed bike, the HUDs a player gets, its vote popup hidden) and the player actor that all players are made from
           (stats, health, a pipe to start with, on the garage's first bike and rider); the indicator above an actor with
           one part seen by each of four players, and a camera layer for each. */
        private static void AddPlayerActor(GeneralDataContainer general, GarageDataContainer garage)
        {
            RRActorUnchangingElements elements = SceneLoader.Prefab<RRActorUnchangingElements>("UnchangingElements", root =>
            {
                GameObject combat = Child(root, "Combat");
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
                root.AddComponent<BikeScriptMultiplayerAI>();
                bike.wheelColliderFront = Child(root, "FrontWheel").AddComponent<WheelCollider>();
                bike.wheelColliderFront.transform.localPosition = new Vector3(0f, 0.5f, 0.7f);
                bike.wheelColliderRear = Child(root, "RearWheel").AddComponent<WheelCollider>();
                bike.wheelColliderRear.transform.localPosition = new Vector3(0f, 0.5f, -0.7f);
                foreach (string trail in new[] { "skidMarkRendererFront", "skidMarkRendererRear", "roadContactRenderer" })
                {
                    GameObject renderer = Child(root, trail);
                    renderer.AddComponent<TrailRenderer>();
                    SetField(bike, trail, renderer.transform);
                }
                BoxCollider bikeOnBike = Child(root, "BikeOnBike").AddComponent<BoxCollider>();
                bikeOnBike.isTrigger = true;
                bikeOnBike.size = new Vector3(1f, 1.5f, 2.2f);
                bikeOnBike.gameObject.AddComponent<BikeOnBikeColliderScript>().bikeOnBikeCollider = bikeOnBike;
                bike.crashedBikePhysicsModel = Child(root, "CrashedBike").AddComponent<Rigidbody>();
                bike.crashedBikePhysicsModel.isKinematic = true;
            });
            elements.HUDcanvasPrefab = SceneLoader.Prefab<Canvas>("HUD", root => root.AddComponent<RRHUD>());
            RRHUD hud = elements.HUDcanvasPrefab.GetComponent<RRHUD>();
            hud.weaponLevelSprites = new Sprite[3];
            hud.progressBarPlayerIcons = new Sprite[4];
            hud.kickPlayerVotePopup.gameObject.SetActive(false); // shown by the HUD on a vote
            hud.UI_EnemyIconOnMissionProgressBarPrefab = SceneLoader.Prefab<UnityEngine.UI.Image>("Progress bar icon", root => root.AddComponent<DEBUGHudEnemyIconActorReference>());
            hud.redTeamAllyPrefab = hud.redTeamEnemyPrefab = hud.blueTeamAllyPrefab = hud.blueTeamEnemyPrefab = hud.UI_EnemyIconOnMissionProgressBarPrefab;
            elements.supplementalPostMissionHUDcanvasPrefab = SceneLoader.Prefab<Canvas>("Post mission HUD", root => root.AddComponent<RRPostMissionHUD>());
            SetField(general, "actorUnchangingElementsPrefab", elements);

            SwingableMeleeWeapon pipe = SceneLoader.Prefab<SwingableMeleeWeapon>("Pipe", null);
            pipe.WeaponName = "Pipe";
            pipe.PhysicalWeapon.AddComponent<Rigidbody>();
            RRActor actor = SceneLoader.Prefab<RRActor>("Player actor", root =>
            {
                root.AddComponent<RRActor>().actorStats = Child(root, "Stats").AddComponent<PlayerStats>();
            });
            UnityEngine.Object.DestroyImmediate(actor.GetComponentInChildren<DEBUGAnimTest>(true).gameObject); // a debugging aid, empty in the prefab
            actor.riderVariantsPrefabs = new[] { garage.SelectableRiders[0].RiderPrefab };
            actor.motorcycleVariantsPrefabs = new[] { garage.SelectableBikes[0].BikePrefab };
            actor.helmetVariantsPrefabs = new Helmet[0];
            actor.participantName = "Biker";
            actor.startingWeapons = new WeaponBase[] { pipe };
            SetField(actor, "HealthTrackerScript", SceneLoader.Prefab<PlayerHealthTracker>("Player health", null));
            SetField(general, "playerActorPrefab", actor);

            MultiIndicator indicator = (MultiIndicator)GetField(actor, "indicatorPrefab");
            for (int i = 0; i < 4; i++)
            {
                GameObject seen = Child(indicator.gameObject, "Indicator " + i);
                seen.AddComponent<MeshRenderer>();
                ((System.Collections.Generic.List<Transform>)GetField(indicator, "indicatorsSeenByEachPlayer")).Add(seen.transform);
            }
            SetField(general, "playerCameraLayers", new[] { 28, 29, 30, 31 });
            Reload(general);
        }

        /* One rifle, free to pick online, that the rifle and shotgun groups hold. */
        private static void AddStarterWeapon(RROverseer overseer)
        {
            RayTraceProjectileWeapon rifle = SceneLoader.Prefab<RayTraceProjectileWeapon>("Rifle", root => root.AddComponent<PlayerRaytraceGunWeaponCombatController>());
            rifle.PhysicalWeapon.AddComponent<Rigidbody>(); // what it drops to the ground as
            rifle.WeaponName = "Rifle";
            overseer.GeneralData.rifleWeaponGroup.weaponsInGroup = new WeaponBase[] { rifle };
            overseer.GeneralData.shotgunWeaponGroup.weaponsInGroup = new WeaponBase[] { rifle };
            OnlineWeapon online = new OnlineWeapon();
            SetField(online, "weaponPrefab", rifle);
            SetField(online, "lockCondition", SceneLoader.Asset<LockPlayerLevel>());
            ((System.Collections.Generic.List<OnlineWeapon>)GetField(overseer.GarageData, "multiplayerWeapons")).Add(online);
        }

        /* What a kill drops, on every level (Campaign+'s too): a weapon of the rifle group, the one of the player's level in it. */
        private static void AddWeaponDrops(RROverseer overseer)
        {
            WeaponGroup[] rifles = { overseer.GeneralData.rifleWeaponGroup };
            ((System.Collections.Generic.List<WeaponGroup>)GetField(overseer.GeneralData, "weaponGroups")).AddRange(rifles);
            WeaponDropDataContainer drops = overseer.WeaponDropData;
            foreach (RRScene level in RRSceneExtensions.GameplayScenes)
            {
                drops.WeaponGroupData.Add(new WeaponGroupData { weaponGroupsToDropHighChance = rifles, weaponGroupsToDropMediumChance = new WeaponGroup[0],
                    weaponGroupsToDropLowChance = new WeaponGroup[0], weaponGroupsToDropVeryLowChance = new WeaponGroup[0] });
            }
            foreach (WeaponGroupData data in new[] { drops.CampaignPlusWeaponDropsRooftops, drops.CampaignPlusWeaponDropsNotRooftops })
            {
                data.weaponGroupsToDropHighChance = rifles;
            }
        }

        public const string FirstLevelDialogueSetID = "DevilsBridge-A";

        /* The story: the campaign's text for the story menu; a narrator, and the first level's dialogue set (its missions
           name its ID) with a segment for the mission's beginning: three seconds of (blank) voice, two subtitles, each a
           term of its segment. The voices: the player's (voice 0, every rider's own unless a level gives it another;
           players never taunt) and a rider's (voice 1), who screams as he dies when a player is in earshot (50 m). */
        private static void AddStoryAndTaunts(RROverseer overseer)
        {
            SetField(overseer.GameModeData.CampaignNormalData, "storyText", Term("Story/CampaignText"));
            SetField(overseer.GeneralData, "storyAudio", new GeneralDataContainer.StoryAudioData { dialogueBeginAudio = new AudioClip("Dialogue begins", 0.2f), dialogueEndAudio = new AudioClip("Dialogue ends", 0.2f) });
            StorySegment segment = new StorySegment();
            SetField(segment, "guid", "7a776779-b65f-4540-a917-ef21b50af530");
            SetField(segment, "type", StorySegment.DialogueSetType.MissionBeginning);
            SetField(segment, "audio", new AudioClip("Devil's Bridge intro", 3f));
            SetField(segment, "subtitles", new System.Collections.Generic.List<StorySubtitle> { new StorySubtitle(1, 0f, 1.5f), new StorySubtitle(1, 2f, 0f) });
            StoryDialogueSet set = new StoryDialogueSet();
            SetField(set, "setID", FirstLevelDialogueSetID);
            set.AddSegment(segment);
            ((System.Collections.Generic.List<StoryCharacter>)GetField(overseer.StoryData, "characters")).Add(new StoryCharacter(1, "Narrator"));
            ((System.Collections.Generic.List<StoryDialogueSet>)GetField(overseer.StoryData, "dialogueSets")).Add(set);
            Reload(overseer.StoryData);

            ActorTauntSet deathScreams = new ActorTauntSet(ActorTauntSet.TriggerType.ActorDied);
            deathScreams.AddTaunt(new Taunt(new AudioClip("Death scream", 1f), TauntDataContainer.MaxFrequency));
            ActorVoice rider = new ActorVoice(1, "Rider");
            rider.AddTauntSet(deathScreams);
            ((System.Collections.Generic.List<ActorVoice>)GetField(overseer.TauntData, "actorVoices")).AddRange(new[] { new ActorVoice(0, "Player"), rider });
            SetField(overseer.TauntData, "areActorTauntsEnabled", true);
            SetField(overseer.TauntData, "playerInAudioRangeDistance", 50f);
            Reload(overseer.TauntData);
        }

        /* A data asset filled after its load builds its views again, as Unity's load of it would have. */
        private static void Reload(ScriptableObject asset)
        {
            foreach (string message in new[] { "OnDisable", "OnEnable" })
            {
                asset.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(asset, null);
            }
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
                Cameras();
                GameObject network = new GameObject("NetworkManager");
                network.SetActive(false);
                SceneLoader.Add<NetworkManager_Custom>(network);
                network.SetActive(true);
            }
        }

        /* A scene's camera manager with its camera, as the game's camera prefab holds it (a level's too). */
        public static RRCameraManager Cameras()
        {
            GameObject cameras = new GameObject("Cameras");
            cameras.SetActive(false);
            RRCameraManager manager = SceneLoader.Add<RRCameraManager>(cameras);
            AddPrefabContents(cameras);
            cameras.SetActive(true);
            return manager;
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
