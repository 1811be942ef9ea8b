using System;
using Host;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    /* The game started once, as the host starts it, and left in the main menu. */
    public sealed class StartFixture
    {
        public readonly RROverseer overseer;

        public StartFixture()
        {
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            overseer = StartScene.Build();
            StartTests.Step(60 * 15);
        }
    }

    public class StartTests : IClassFixture<StartFixture>
    {
        private readonly RROverseer overseer;

        public StartTests(StartFixture start)
        {
            overseer = start.overseer;
        }

        internal static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
            }
        }

        internal static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Step(1);
            Input.SetKey(key, false);
            Step(20);
        }

        [Fact]
        public void TheSplashLeadsToTheMainMenuWhereMenuKeysMoveTheSelection()
        {
            Assert.Equal(RRScene.MainMenu.GetName(), SceneManager.GetActiveScene().name);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
            GUIInteractable first = GUIInputManager.SystemSelection.selected;

            Press(KeyCode.DownArrow);
            GUIInteractable second = GUIInputManager.SystemSelection.selected;
            Assert.NotEqual(first, second);
            Assert.True(second.transform.position.y < first.transform.position.y);
            Press(KeyCode.UpArrow);
            Assert.Equal(first, GUIInputManager.SystemSelection.selected);
        }

        [Fact]
        public void TheBackKeyLeavesTheOptionsForTheMainMenu()
        {
            for (int i = 0; i < 6 && GUIInputManager.SystemSelection.selected.name != "mainOptionsButton"; i++)
            {
                Press(KeyCode.DownArrow);
            }
            Press(KeyCode.Return);
            Assert.IsType<MainOptionsMenu>(GUIMenu.CurrentMenu);

            Press(KeyCode.Escape);
            Step(30);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
        }

        [Fact]
        public void ASceneLoadTearsTheOldSceneDownAndInitializesTheNewOne()
        {
            int tornDown = 0, initialized = 0;
            Action onTearDown = () => tornDown++, onInitialize = () => initialized++;
            RROverseer.TearingDownScene += onTearDown;
            RROverseer.InitializingScene += onInitialize;
            bool loaded = false;
            try
            {
                overseer.GoToSceneSync(RRScene.Garage, LoadingScreen.HintType.NoLoadingScreen, false, () => loaded = true);
                Step(120);
                Assert.True(loaded);
                Assert.Equal(1, tornDown);
                Assert.Equal(1, initialized);
                Assert.Equal(RRScene.Garage.GetName(), SceneManager.GetActiveScene().name);
                Assert.Null(GameObject.Find("Cameras"));
                Assert.True(overseer.IsRRInitializedForScene);
            }
            finally
            {
                overseer.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.NoLoadingScreen);
                Step(60 * 5);
                RROverseer.TearingDownScene -= onTearDown;
                RROverseer.InitializingScene -= onInitialize;
            }
            Assert.Equal(2, tornDown);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
        }

        [Fact]
        public void PauseStopsTimeAndResumingStartsItAgain()
        {
            overseer.SetPauseState(true, null, 0f);
            Step(30);
            Assert.True(RROverseer.IsGamePaused);
            Assert.Equal(0f, Time.timeScale);
            float before = Time.time;
            Step(30);
            Assert.Equal(before, Time.time);

            overseer.SetPauseState(false, null, 0f);
            Step(30);
            Assert.False(RROverseer.IsGamePaused);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SwitchingBetweenGuiAndGameplayModeRaisesItsEventsOnce()
        {
            int guiEnded = 0, gameplayStarted = 0, guiStarted = 0;
            Action a = () => guiEnded++, b = () => gameplayStarted++, c = () => guiStarted++;
            RROverseer.GUIModeEndingAction += a;
            RROverseer.GameplayModeStartingAction += b;
            RROverseer.GUIModeStartingAction += c;
            try
            {
                overseer.SwitchFromGUIModeToGameplayMode();
                overseer.SwitchFromGUIModeToGameplayMode();
                Assert.True(RROverseer.IsGameplayModeActive);
                Assert.False(RROverseer.IsGUIModeActive);
                overseer.SwitchFromGameplayModeToGuiMode();
            }
            finally
            {
                RROverseer.GUIModeEndingAction -= a;
                RROverseer.GameplayModeStartingAction -= b;
                RROverseer.GUIModeStartingAction -= c;
            }
            Assert.Equal(1, guiEnded);
            Assert.Equal(1, gameplayStarted);
            Assert.Equal(1, guiStarted);
            Assert.True(RROverseer.IsGUIModeActive);
        }

        [Fact]
        public void CampaignPlusStaysLockedInTheMainMenuUntilTheCampaignIsBeaten()
        {
            GUIInteractable campaignPlus = GameObject.Find("campaignPlusButton").GetComponent<GUIInteractable>();
            Assert.False(SavedDataManager.CurrentProfileSave.hasBeatenCampaign);
            Assert.False(campaignPlus.IsClickable);

            SavedDataManager.CurrentProfileSave.hasBeatenCampaign = true;
            try
            {
                overseer.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.NoLoadingScreen);
                Step(60 * 5);
                Assert.True(campaignPlus.IsClickable);
            }
            finally
            {
                SavedDataManager.CurrentProfileSave.hasBeatenCampaign = false;
            }
        }
    }
}
