using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class PauseMenuTests : MenuTest
    {
        [Fact]
        public void PausingShowsTheWorldMapAtTheCurrentLevelStopsTimeInTheMenusAndBackResumesTheRace()
        {
            RROverseer overseer = StartGame();
            RRPlayer player = MenuWorld.QuickRacePlayer();
            TimeTrialMission mission = MenuWorld.SceneObject<TimeTrialMission>();
            typeof(RRGameMode).GetProperty("CurrentMission").SetValue(RRGameMode.Current, mission);
            overseer.SwitchFromGUIModeToGameplayMode();

            // What the player's controller does on the pause key.
            overseer.SetPauseState(true, player);
            GUIManager.PauseMenu.Show();
            Frames(30);

            Assert.True(RROverseer.IsGamePaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Same(GUIManager.PauseMenu, GUIMenu.CurrentMenu);
            Transform[] map = MenuWorld.Get<GUIWorldMap>(GUIManager.PauseMenu, "worldMap").GetComponentsInChildren<Transform>();
            Assert.Contains(map, dot => dot.name == RRScene.DevilsBridge.GetName());
            Assert.DoesNotContain(map, dot => dot.name == RRScene.RidgeRampage.GetName());

            Press(KeyCode.Escape);
            Frames(10);

            Assert.False(RROverseer.IsGamePaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GUIMenu.CurrentMenu);
            Assert.True(RROverseer.IsGameplayModeActive);
        }
    }
}
