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
        /* Unity's layer of the triggers that shots and other raycasts pass through. */
        private const int IgnoreRaycastLayer = 2;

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
            AddQualityLevels(root);
            PlaceRebindingRows(root);
            Array.ForEach(root.GetComponentsInChildren<GUIWorldMap>(true), AddWorldMapLevels);
            AddStoreItems(root);
            AddNavBarButtons(root);
            AddPlaythroughResults(root, overseer.GameModeData);
            AddMusic(root.GetComponentInChildren<AudioManager>(true));
            AddMenuTexts(root);
            AddSkills(overseer, root.GetComponentInChildren<UpgradesMenu>(true));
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

        /* One quality level for each of the project's quality settings, named by its term, and the video menu's macro settings,
           one a level: shadow distance, texture quality and antialiasing rising with the level (level 4, the saved settings'
           default, at their default shadow distance). */
        private static void AddQualityLevels(GameObject root)
        {
            int[] shadowDistances = { 0, 50, 100, 150, 190, 300 };
            QualitySettingsManager.QualityLevel[] levels = new QualitySettingsManager.QualityLevel[QualitySettings.names.Length];
            VideoOptionsMenu.CachedSettings[] macros = new VideoOptionsMenu.CachedSettings[levels.Length];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = new QualitySettingsManager.QualityLevel();
                SetField(levels[i], "name", Term("GUI/Quality Setting/Level" + i));
                macros[i] = new VideoOptionsMenu.CachedSettings { qualityIndex = i, antialiasing = i, shadowDist = shadowDistances[i], textureQual = Math.Max(3 - i, 0), rearView = i > 0 };
            }
            SetField(root.GetComponentInChildren<QualitySettingsManager>(true), "qualityLevels", levels);
            VideoOptionsMenu video = root.GetComponentInChildren<VideoOptionsMenu>(true);
            SetField(video, "qualityMacroSettings", macros);
            SetField(video, "fullscreenText", Term("GUI/Option/FullscreenValue"));
            SetField(video, "windowedText", Term("GUI/Option/WindowedValue"));
            SetField(video, "displaySliderLabelText", Term("GUI/Option/DisplayNumberFormat"));
            SetField(video, "offText", Term("GUI/Off"));
            SetField(video, "applyChangesText", Term("GUI/ApplyChangesPrompt"));
        }

        /* The rebinding list's row template stands in its scroll view's grid (the rows are its copies), which shows ten rows;
           the rebind dialog that a row opens is one popup of the GUI, not a part of each row. */
        private static void PlaceRebindingRows(GameObject root)
        {
            RebindingMenu menu = root.GetComponentInChildren<RebindingMenu>(true);
            GUIRebindingListItem template = (GUIRebindingListItem)GetField(menu, "listItemTemplate");
            GUIRebindDialog dialog = (GUIRebindDialog)GetField(template, "rebindDialog");
            dialog.transform.SetParent(root.GetComponentInChildren<GUIManager>(true).transform, false);
            SetField(dialog, "promptText", Term("GUI/RebindingDialogPrompt"));
            SetField(dialog, "promptTextNoDoubleTap", Term("GUI/RebindingDialogPromptNoDoubleTap"));
            object scrollView = GetField(menu, "scrollView");
            template.transform.SetParent(((UIGrid)GetField(scrollView, "grid")).transform, false);
            ((UIPanel)GetField(scrollView, "scrollPanel")).baseClipRegion = new Vector4(0f, 0f, 600f, 10 * template.boundsWidget.height);
        }

        /* The world map (the pause menu's, the mission details'): a dot for each of the campaign's levels, the levels RRScene names, in order. */
        private static void AddWorldMapLevels(GUIWorldMap map)
        {
            FieldInfo field = typeof(GUIWorldMap).GetField("levelData", BindingFlags.Instance | BindingFlags.NonPublic);
            Array levels = Array.CreateInstance(field.FieldType.GetElementType(), RRSceneExtensions.GameplayScenes.Count);
            for (int i = 0; i < levels.Length; i++)
            {
                object level = levels.GetValue(i);
                GameObject parent = Child(map.gameObject, RRSceneExtensions.GameplayScenes[i].GetName());
                SetField(level, "parent", parent);
                SetField(level, "dotSprite", parent.AddComponent<UISprite>());
                levels.SetValue(level, i);
            }
            field.SetValue(map, levels);
        }

        /* The store's item slots: a small health item and a lottery ticket, and the same two again behind the extra items'
           skill (a store without it opens half of its slots); the generator's two items, and three places a player's
           purchases show in, in each player's region. */
        private static void AddStoreItems(GameObject root)
        {
            InstantUseStoreGenerator generator = root.GetComponent<RROverseer>().InstantUseItemStoreGenerator;
            generator.SmallHealthItem = StoreItem<BeefJerkyInstantUse>("Store/InstantUse/RecoverHealth1Name", "Store/InstantUse/BeefJerkyDescription", 100);
            generator.LotteryTicket = StoreItem<LotteryTicketInstantUse>("Store/InstantUse/LotteryTicketName", "Store/InstantUse/LotteryTicketDescription", 50);
            StoreMenu menu = root.GetComponentInChildren<StoreMenu>(true);
            Transform slots = (Transform)GetField(menu, "storeItemsParent");
            GUIStoreItem.ItemTypeEnum[] types = { GUIStoreItem.ItemTypeEnum.SmallHealthItem, GUIStoreItem.ItemTypeEnum.LotteryTicket };
            for (int i = 0; i < 4; i++)
            {
                GUIStoreItem slot = Part<GUIStoreItem>(slots, "Item " + (i + 1));
                SetField(slot, "itemType", types[i % 2]);
                SetField(slot, "cashAmountFormatText", Term("Misc/CashAmountFormat"));
                ((Transform)GetField(slot, "unlockedParent")).gameObject.AddComponent<UISprite>();
                FieldInfo field = typeof(GUIStoreItem).GetField("selectionInfo", BindingFlags.Instance | BindingFlags.NonPublic);
                Array players = Array.CreateInstance(field.FieldType.GetElementType(), 4);
                for (int player = 0; player < players.Length; player++)
                {
                    object info = players.GetValue(player);
                    SetField(info, "animator", Part<GUIAnimator>(slot.transform, "Player " + (player + 1)));
                    SetField(info, "cantAffordIndicatorParent", Child(slot.gameObject, "Can't afford " + (player + 1)));
                    SetField(info, "alreadyOwnedIndicatorParent", Child(slot.gameObject, "Already owned " + (player + 1)));
                    players.SetValue(info, player);
                }
                field.SetValue(slot, players);
            }
            foreach (StoreMenu.PlayerRegion region in menu.PlayerRegions)
            {
                for (int i = 0; i < 3; i++)
                {
                    Part<GUIPurchasedItem>(region.purchasedItemsParent, "Purchase " + (i + 1));
                }
            }
        }

        private static T StoreItem<T>(string name, string description, int price) where T : StoreItemBase
        {
            T item = SceneLoader.Prefab<T>();
            SetField(item, typeof(StoreItemBase), "itemName", Term(name));
            SetField(item, typeof(StoreItemBase), "description", Term(description));
            SetField(item, typeof(StoreItemBase), "basePrice", price);
            return item;
        }

        /* A part of a menu as its prefab holds it: filled as a tree of its own, then put in its place. */
        private static T Part<T>(Transform parent, string name) where T : Component
        {
            GameObject part = new GameObject(name);
            part.SetActive(false);
            T component = SceneLoader.Add<T>(part);
            part.transform.SetParent(parent, false);
            part.SetActive(true);
            return component;
        }

        /* The playthrough's results that the campaigns show, each on a copy of the results menu's entry (in its grid), the
           menu's titles, and the subtitle of the unlock report before them. */
        private static void AddPlaythroughResults(GameObject root, GameModeDataContainer modes)
        {
            GameModeDataContainer.PlaythroughResultType[] results = (GameModeDataContainer.PlaythroughResultType[])Enum.GetValues(typeof(GameModeDataContainer.PlaythroughResultType));
            foreach (GameModeDataContainer.GameModeData mode in new GameModeDataContainer.GameModeData[] { modes.CampaignNormalData, modes.CampaignHalloweenData, modes.CampaignPlusData })
            {
                SetField(mode, typeof(GameModeDataContainer.GameModeData), "playthroughResultsEntries", results);
            }
            PlaythroughResultsMenu menu = root.GetComponentInChildren<PlaythroughResultsMenu>(true);
            GUIPlaythroughResultEntry entry = Part<GUIPlaythroughResultEntry>(((UIGrid)GetField(menu, "resultsGrid")).transform, "Results Entry");
            SetField(entry, "descriptionLabel", Part<UILabel>(entry.transform, "Description"));
            SetField(entry, "valueLabel", Part<UILabel>(entry.transform, "Value"));
            SetField(menu, "templateEntry", entry);
            SetField(menu, "winText", Term("GUI/PlaythroughResults/Won"));
            SetField(menu, "diedText", Term("GUI/PlaythroughResults/Died"));
            SetField(menu, "defaultText", Term("GUI/PlaythroughResults/Ended"));
            SetField(root.GetComponentInChildren<UnlockReportMenu>(true), "subtitleText", Term("GUI/Unlocks/Subtitle"));
        }

        /* The nav bar of each menu a player leaves by it: back from the level select, continue from the playthrough's results,
           from what's to come and from the story, done from the upgrades, and done or retry from a quick race's results. */
        private static void AddNavBarButtons(GameObject root)
        {
            SetField(root.GetComponentInChildren<MainMenuLevelSelect>(true), "navBarButtons", new[] { GUINavBar.NavType.Back });
            foreach (GUIMenu menu in new GUIMenu[] { root.GetComponentInChildren<PlaythroughResultsMenu>(true), root.GetComponentInChildren<ToBeContinuedMenu>(true), root.GetComponentInChildren<StoryMenu>(true) })
            {
                SetField(menu, "navBarButtons", new[] { GUINavBar.NavType.Continue });
            }
            SetField(root.GetComponentInChildren<UpgradesMenu>(true), "navBarButtons", new[] { GUINavBar.NavType.Done });
            SetField(root.GetComponentInChildren<QuickRaceResultsMenu>(true), "navBarButtons", new[] { GUINavBar.NavType.Done, GUINavBar.NavType.Retry });
        }

        /* A few songs (blank clips the game loads from its Resources by name), and the music player loops the song it plays. */
        private static void AddMusic(AudioManager audio)
        {
            SetField(audio, "MusicList", new[] { "Highway Song", "Desert Song", "Snow Song" });
            ((AudioSource)GetField(audio, "musicPlayerAudioSource")).loop = true;
        }

        /* The texts the menus show, from the language source's terms: the main menu's button labels (the campaign's the menu
           sets itself) and tooltips, the options' language name and restart prompt, the credits (and their scroll speed),
           the offline loading screen's hints and the game's version. */
        private static void AddMenuTexts(GameObject root)
        {
            MainMenu main = root.GetComponentInChildren<MainMenu>(true);
            ((UILabel)GetField(main, "campaignButtonLabel")).transform.SetParent(((GUIInteractable)GetField(main, "campaignButton")).transform, false);
            ((UILabel)GetField(main, "onlineTextLabel")).transform.SetParent(((GUIInteractable)GetField(main, "onlineModeButton")).transform, false);
            string[][] labels =
            {
                new[] { "campaignPlusButton", "Game Mode/CampaignPlus/CampaignPlusName" }, new[] { "classicModeButton", "Game Mode/ClassicMode/ClassicModeName" },
                new[] { "onlineModeButton", "Game Mode/Online/Online Name" }, new[] { "mainOptionsButton", "GUI/Menu Title/MainOptions" }, new[] { "exitButton", "GUI/Button/ExitGame" },
            };
            foreach (string[] label in labels)
            {
                Transform button = ((GUIInteractable)GetField(main, label[0])).transform;
                UILabel text = button.GetComponentInChildren<UILabel>(true) ?? Child(button.gameObject, "Label").AddComponent<UILabel>();
                text.gameObject.AddComponent<I2.Loc.Localize>().Term = label[1];
            }
            SetField(main, "campaignButtonLabelText", Term("Game Mode/Campaign/CampaignName"));
            SetField(main, "campaignContinueButtonLabelText", Term("Game Mode/Campaign/ContinueCampaignName"));
            SetField(main, "campaignPlusLockedTooltipText", Term("Game Mode/CampaignPlus/UnlockHint"));
            SetField(main, "classicModeTooltipText", Term("Game Mode/ClassicMode/ClassicModeDescription"));
            MainOptionsMenu options = root.GetComponentInChildren<MainOptionsMenu>(true);
            SetField(options, "thisLanguageText", Term("Misc/ThisLanguage"));
            SetField(options, "restartPromptText", Term("GUI/Option/RestartPrompt"));
            CreditsMenu credits = root.GetComponentInChildren<CreditsMenu>(true);
            ((UILabel)GetField(credits, "creditsText")).gameObject.AddComponent<I2.Loc.Localize>().Term = "GUI/CreditsText";
            SetField(credits, "autoscrollSpeed", 40f);
            GeneralDataContainer general = root.GetComponent<RROverseer>().GeneralData;
            SetField(general, "campaignLoadingScreenHint", new LoadingScreen.HintData { iconSprite = new SpriteReference(), title = Term("GUI/Loading/CampaignTitle"), text = Term("GUI/Loading/CampaignHint") });
            foreach (string hint in new[] { "Deflect", "JumpJets", "Store" })
            {
                LoadingScreen.HintData data = new LoadingScreen.HintData { iconSprite = new SpriteReference(), title = Term("GUI/Loading/" + hint + "Title"), text = Term("GUI/Loading/" + hint + "Hint") };
                ((System.Collections.Generic.List<LoadingScreen.HintData>)GetField(general, "loadingScreenHints")).Add(data);
            }
            SetField(general, "gameVersion", new VersionNumber(1, 0, 0, 0));
        }

        /* A few skills, in the skill tree and each an item of the upgrades menu: nitro gain and XP gain (three ranks each), and
           full nitro at the start once nitro gain is bought. The campaigns, whose playthroughs end in the upgrades menu, use them. */
        private static void AddSkills(RROverseer overseer, UpgradesMenu menu)
        {
            SkillTreeBase nitroGain = Skill<NitroGainUpSkillTree>("NitroGainUp", 100, 3, 0.1f);
            SkillTreeBase fullNitro = Skill<StartWithFullNitroSkillTree>("StartWithFullNitro", 200, 1, 0f);
            fullNitro.PreRequisiteSkills.Add(nitroGain);
            SkillTreeBase[] skills = { nitroGain, Skill<XPGainUpSkillTree>("XPGainUp", 150, 3, 0.1f), fullNitro };
            SetField(overseer.SkillTreeData, "skillTreeItems", skills);
            foreach (SkillTreeBase skill in skills)
            {
                GameObject part = new GameObject(skill.name);
                part.SetActive(false);
                GUIUpgradeItem item = part.AddComponent<GUIUpgradeItem>();
                SetField(item, "upgradeItem", skill);
                SceneLoader.Fill(item);
                SetField(item, "xpAmountFormatText", Term("Misc/XPAmountFormat"));
                SetField(item, "maxedOutText", Term("GUI/SkillTree/UpgradeItemMaxedOutText"));
                part.transform.SetParent(menu.transform, false);
                part.SetActive(true);
            }
            SetField(menu, "leaveConfirmationText", Term("GUI/LeaveUpgradesConfirmation"));
            SetField(menu, "leaveText", Term("GUI/Button/Leave"));
            SetField(menu, "stayText", Term("GUI/Button/Stay"));
            GameModeDataContainer modes = overseer.GameModeData;
            foreach (GameModeDataContainer.GameModeData mode in new GameModeDataContainer.GameModeData[] { modes.CampaignNormalData, modes.CampaignHalloweenData, modes.CampaignPlusData })
            {
                SetField(mode, typeof(GameModeDataContainer.GameModeData), "useSkillTree", true);
            }
        }

        private static T Skill<T>(string term, int price, int ranks, float amount) where T : SkillTreeBase
        {
            T skill = SceneLoader.Prefab<T>();
            SetField(skill, typeof(SkillTreeBase), "skillName", Term("Skill/Name/" + term));
            SetField(skill, typeof(SkillTreeBase), "description", Term("Skill/Description/" + term));
            FieldInfo format = typeof(SkillTreeBase).GetField("format", BindingFlags.Instance | BindingFlags.NonPublic);
            format.SetValue(skill, Enum.ToObject(format.FieldType, amount > 0f ? 1 : 0)); // a percentage, if any
            SetField(skill, typeof(SkillTreeBase), "basePriceInExperience", price);
            SetField(skill, typeof(SkillTreeBase), "maxAllowedAmountOfSkill", ranks);
            skill.amountToAlterStatBy = amount;
            return skill;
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

        /* The garage's plainest working data: a bike and a rider, their prefabs blank but for their names (the rider with its
           animator and ragdoll), and a second of each behind its lock: the bike until the skill tree's first bike upgrade, the rider until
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
                SetField(bike.BikePrefab, "bikeName", Term(lockCondition == null ? "Garage/Bike/Starter" : "Garage/Bike/Locked"));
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
                    AddRiderParts(root);
                }));
                SetField(rider, "lockCondition", lockCondition);
                SetField(rider.RiderPrefab, "riderName", Term(lockCondition == null ? "Garage/Rider/Starter" : "Garage/Rider/Locked"));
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
                    AddRiderParts(root);
                });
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

        /* The actor prefabs: the unchanging elements every actor is made with (combat with its kicks and the colliders an actor
           never hurts himself with, bike body with its wheels, trails and crashed bike, an AI rider's melee range, the HUDs a
           player gets, its vote popup hidden, the taunts' own audio source) and the player actor that all players are made from
           (his team, stats, health, a pipe to start with, on the garage's first bike and rider); the indicator above an actor
           with one part seen by each of four players, and a camera layer for each; the jump jets' thruster lights. */
        private static void AddPlayerActor(GeneralDataContainer general, GarageDataContainer garage)
        {
            RRActorUnchangingElements elements = SceneLoader.Prefab<RRActorUnchangingElements>("UnchangingElements", root =>
            {
                GameObject combat = Child(root, "Combat");
                combat.AddComponent<WeaponSelector>();
                MeleeCombatScript melee = combat.AddComponent<MeleeCombatScript>();
                combat.AddComponent<GeneralCombatController>();
                root.AddComponent<RRActorUnchangingElements>().myCombatObject = combat;
                melee.kickLeftCollider = KickCollider(combat, -1);
                melee.kickRightCollider = KickCollider(combat, 1);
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
                bikeOnBike.gameObject.layer = IgnoreRaycastLayer;
                bikeOnBike.size = new Vector3(1f, 1.5f, 2.2f);
                bikeOnBike.gameObject.AddComponent<BikeOnBikeColliderScript>().bikeOnBikeCollider = bikeOnBike;
                bike.crashedBikePhysicsModel = Child(root, "CrashedBike").AddComponent<Rigidbody>();
                bike.crashedBikePhysicsModel.isKinematic = true;
                combat.AddComponent<DontHurtYourselfScript>().selfColliders = new Collider[] { body, null, null, null, null, null, null, null }; // the bike's body, and room for the rider's parts the actor adds
            });
            BoxCollider meleeRange = elements.myMeleeCombatScript.meleeRangeDetectionScript.gameObject.AddComponent<BoxCollider>(); // the bikes an AI rider can swing at
            meleeRange.isTrigger = true;
            meleeRange.center = new Vector3(0f, 1f, 0f);
            meleeRange.size = new Vector3(6f, 2f, 4f);
            meleeRange.gameObject.layer = IgnoreRaycastLayer;
            elements.HUDcanvasPrefab = SceneLoader.Prefab<Canvas>("HUD", root => root.AddComponent<RRHUD>());
            RRHUD hud = elements.HUDcanvasPrefab.GetComponent<RRHUD>();
            hud.weaponLevelSprites = new Sprite[3];
            hud.progressBarPlayerIcons = new Sprite[4];
            hud.kickPlayerVotePopup.gameObject.SetActive(false); // shown by the HUD on a vote
            hud.UI_EnemyIconOnMissionProgressBarPrefab = SceneLoader.Prefab<UnityEngine.UI.Image>("Progress bar icon", root => root.AddComponent<DEBUGHudEnemyIconActorReference>());
            hud.redTeamAllyPrefab = hud.redTeamEnemyPrefab = hud.blueTeamAllyPrefab = hud.blueTeamEnemyPrefab = hud.UI_EnemyIconOnMissionProgressBarPrefab;
            elements.supplementalPostMissionHUDcanvasPrefab = SceneLoader.Prefab<Canvas>("Post mission HUD", root => root.AddComponent<RRPostMissionHUD>());
            elements.TauntSystemAudioSource = Child(elements.gameObject, "Taunts").AddComponent<AudioSource>(); // the voice's own source, not the bike's
            SetField(general, "actorUnchangingElementsPrefab", elements);

            SwingableMeleeWeapon pipe = SceneLoader.Prefab<SwingableMeleeWeapon>("Pipe", root =>
            {
                SwingableMeleeWeapon weapon = root.AddComponent<SwingableMeleeWeapon>();
                root.AddComponent<TAGSubstanceMetalBlunt>();
                weapon.WeaponBaseAttackDamagePts = weapon.WeaponBaseAttackDamagePtsOnline = 25f;
                weapon.WeaponBaseAttackDamagePtsForAI = 10f;
                weapon.weaponDamageType = WeaponBase.WeaponDamageType.Blunt;
                weapon.weaponRange = 2f;
                weapon.leftSideMeleeCollider = WeaponCollider<MeleeColliderScript>(weapon, "Attack left", new Vector3(-1.2f, 1.2f, 0.3f), new Vector3(1.8f, 1.2f, 1.6f));
                weapon.rightSideMeleeCollider = WeaponCollider<MeleeColliderScript>(weapon, "Attack right", new Vector3(1.2f, 1.2f, 0.3f), new Vector3(1.8f, 1.2f, 1.6f));
                weapon.leftSideDeflectCollider = WeaponCollider<DeflectCollider>(weapon, "Deflect left", new Vector3(-0.8f, 1.3f, 0.3f), new Vector3(0.8f, 1.4f, 1.2f));
                weapon.rightSideDeflectCollider = WeaponCollider<DeflectCollider>(weapon, "Deflect right", new Vector3(0.8f, 1.3f, 0.3f), new Vector3(0.8f, 1.4f, 1.2f));
            });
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
            actor.allegiance = RRParticipant.Allegiance.PlayerTeamPrimary;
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
            foreach (string effect in new[] { "BigThrusterEffect", "SmallThrusterEffect" }) // each jump jet thruster effect with its light, which fades
            {
                Light light = Child(((ParticleSystem)GetField(general.JumpJetsPrefab, effect)).gameObject, "Light").AddComponent<Light>();
                light.gameObject.AddComponent<LightFadeScript>();
                light.transform.parent.gameObject.AddComponent<ParticleSystemLightScript>().associatedLight = light;
            }
            Reload(general);
        }

        /* A kick's collider: a trigger at its side of the bike (-1 left, 1 right), the rider's shoe. */
        private static MeshCollider KickCollider(GameObject combat, int side)
        {
            GameObject kick = Child(combat, side < 0 ? "Kick left" : "Kick right");
            kick.transform.localPosition = new Vector3(side * 1.2f, 0.7f, 0.2f);
            kick.transform.localScale = new Vector3(1.8f, 0.8f, 1.2f);
            MeshCollider collider = kick.AddComponent<MeshCollider>();
            collider.isTrigger = true;
            collider.convex = true;
            kick.AddComponent<TAGSubstanceShoe>();
            kick.AddComponent<KickObjectScript>();
            return collider;
        }

        /* A melee weapon's attack (T: MeleeColliderScript) or deflect (T: DeflectCollider) collider at one side of the bike: a trigger of the weapon's substance. */
        private static BoxCollider WeaponCollider<T>(MeleeWeaponBase weapon, string name, Vector3 center, Vector3 size) where T : Component
        {
            BoxCollider collider = Trigger(weapon.gameObject, name, center, size);
            GameObject part = collider.gameObject;
            part.AddComponent<TAGSubstanceMetalBlunt>();
            Component script = part.AddComponent<T>();
            if (script is MeleeColliderScript attack)
            {
                attack.myParentWeaponScript = weapon;
            }
            else
            {
                ((DeflectCollider)script).myParentWeapon = weapon;
            }
            return collider;
        }

        /* A rider's hit boxes and hands, as each rider model holds them: the torso (cloth) and the head (skull), each taking
           hits, the body area another rider grabs him by, and a grab hand at each side. */
        private static void AddRiderParts(GameObject root)
        {
            RRRiderAttributes rider = root.AddComponent<RRRiderAttributes>();
            rider.mainBodyCollider = Trigger(root, "Body", new Vector3(0f, 1.15f, 0f), new Vector3(0.5f, 0.7f, 0.4f));
            rider.mainBodyCollider.gameObject.AddComponent<TAGSubstanceClothing>();
            rider.mainBodyCollider.gameObject.AddComponent<TAGRiderPart>();
            rider.mainHeadCollider = Trigger(root, "Head", new Vector3(0f, 1.7f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
            rider.mainHeadCollider.gameObject.AddComponent<TAGSubstanceSkull>();
            rider.mainHeadCollider.gameObject.AddComponent<TAGRiderHeadArea>();
            foreach (Collider hitBox in new[] { rider.mainBodyCollider, rider.mainHeadCollider })
            {
                hitBox.gameObject.AddComponent<HPColliderScript>();
            }
            Collider bodyArea = Trigger(root, "Body area", new Vector3(0f, 1f, 0f), new Vector3(0.8f, 1.6f, 1f));
            bodyArea.gameObject.AddComponent<TAGRiderBodyArea>();
            bodyArea.gameObject.layer = IgnoreRaycastLayer;
            rider.LeftGrabCollider = Trigger(root, "Left grab", new Vector3(-1.2f, 1.1f, 0.2f), new Vector3(1.8f, 0.8f, 1f));
            rider.RightGrabCollider = Trigger(root, "Right grab", new Vector3(1.2f, 1.1f, 0.2f), new Vector3(1.8f, 0.8f, 1f));
            foreach (Collider hand in new[] { rider.LeftGrabCollider, rider.RightGrabCollider })
            {
                hand.gameObject.AddComponent<GrabHandCollider>();
                hand.gameObject.layer = IgnoreRaycastLayer;
            }
        }

        private static BoxCollider Trigger(GameObject parent, string name, Vector3 center, Vector3 size)
        {
            BoxCollider collider = Child(parent, name).AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.center = center;
            collider.size = size;
            return collider;
        }

        /* One rifle (30 rounds, its shots hitting what stands on the Default layer), free to pick online, that the rifle and shotgun groups hold. */
        private static void AddStarterWeapon(RROverseer overseer)
        {
            RayTraceProjectileWeapon rifle = SceneLoader.Prefab<RayTraceProjectileWeapon>("Rifle", root => root.AddComponent<PlayerRaytraceGunWeaponCombatController>());
            rifle.PhysicalWeapon.AddComponent<Rigidbody>(); // what it drops to the ground as
            rifle.WeaponName = "Rifle";
            rifle.weaponDamageType = WeaponBase.WeaponDamageType.Bullets;
            rifle.hudInventoryLocation = WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO;
            PlayerRaytraceGunWeaponCombatController trigger = rifle.GetComponent<PlayerRaytraceGunWeaponCombatController>();
            trigger.StartingRounds = trigger.startingRoundsOnline = 30;
            SetField(trigger, typeof(PlayerRayTraceProjectileWeaponCombatController), "ShootableLayers", (LayerMask)1); // the Default layer, the riders' and the road's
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
            deathScreams.AddTaunt(new Taunt(new AudioClip("Death scream", 2f), TauntDataContainer.MaxFrequency));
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
                GameObject warnings = new GameObject("Platform Warnings"); // each shows once a save, on its platform only
                SetField(warnings.AddComponent<Windows32BitWarning>(), "warningText", Term("Misc/ThirtyTwoBitWarningFormat"));
                SetField(warnings.AddComponent<MacTattieBogleWarning>(), "messageText", Term("Misc/TattieBogleWarning"));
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

        private static void SetField(object target, Type declaringType, string name, object value)
        {
            declaringType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static object GetField(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
