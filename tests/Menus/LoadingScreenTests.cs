using System;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class LoadingScreenTests : MenuTest
    {
        [Fact]
        public void GoingToASceneShowsTheLoadingScreenWithItsHintThenHidesIt()
        {
            MenuWorld world = MenuWorld.Start(w =>
            {
                MenuWorld.OwnParts(MenuWorld.Get<LoadingScreen>(w.Gui, "loadingScreen"));
            });
            LoadingScreen.HintData hint = new LoadingScreen.HintData { iconSprite = new SpriteReference(), title = Host.StartScene.Term("Input/Pause"), text = Host.StartScene.Term("Input/Escape") };
            MenuWorld.Set(world.GeneralData, "campaignLoadingScreenHint", hint);
            LoadingScreen screen = GUIManager.LoadingScreen;
            bool loaded = false;

            world.Overseer.GoToSceneSync("Empty", LoadingScreen.HintType.Campaign, false, () => loaded = true);
            Frames(5);

            Assert.Same(screen, GUIMenu.CurrentMenu);
            Assert.Equal("Pause", MenuWorld.Get<UILabel>(screen, "hintTitle").text);
            Assert.Equal("Esc", MenuWorld.Get<UILabel>(screen, "hintText").text);
            Assert.True(MenuWorld.Get<GameObject>(screen, "hintParent").activeSelf);
            Assert.False(loaded);

            Frames(120);
            Assert.True(loaded);
            Assert.Null(GUIMenu.CurrentMenu);
            Assert.False(screen.gameObject.activeSelf);
        }
    }
}
