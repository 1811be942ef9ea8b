using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class PauseMenuTests : MenuTest
    {
        [Fact]
        public void PausingStopsTimeInTheMenusAndBackResumesTheRace()
        {
            MenuWorld world = MenuWorld.Start(w =>
            {
                PauseMenu menu = MenuWorld.Get<PauseMenu>(w.Gui, "pauseMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Resume });
                MenuWorld.OwnParts(menu);
                // The world map's one level dot.
                GUIWorldMap map = MenuWorld.Get<GUIWorldMap>(menu, "worldMap");
                System.Type levelType = typeof(GUIWorldMap).GetNestedType("LevelData", System.Reflection.BindingFlags.NonPublic);
                System.Array levels = System.Array.CreateInstance(levelType, 1);
                object level = System.Activator.CreateInstance(levelType);
                MenuWorld.Set(level, "parent", new GameObject("level 1"));
                levels.SetValue(level, 0);
                MenuWorld.Set(map, "levelData", levels);
            });
            RRPlayer player = MenuWorld.QuickRacePlayer();
            TimeTrialMission mission = MenuWorld.SceneObject<TimeTrialMission>();
            typeof(RRGameMode).GetProperty("CurrentMission").SetValue(RRGameMode.Current, mission);
            world.Overseer.SwitchFromGUIModeToGameplayMode();

            // What the player's controller does on the pause key.
            world.Overseer.SetPauseState(true, player);
            GUIManager.PauseMenu.Show();
            Frames(30);

            Assert.True(RROverseer.IsGamePaused);
            Assert.Same(player, world.Overseer.PlayerWhoPaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Same(GUIManager.PauseMenu, GUIMenu.CurrentMenu);
            Assert.True(RROverseer.IsGUIModeActive);

            Tap(KeyCode.Escape);
            Frames(30);

            Assert.False(RROverseer.IsGamePaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GUIMenu.CurrentMenu);
            Assert.True(RROverseer.IsGameplayModeActive);
        }
    }
}
