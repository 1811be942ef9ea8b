using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class LoadingScreenTests : MenuTest
    {
        [Fact]
        public void GoingToASceneShowsTheLoadingScreenWithItsHintThenHidesIt()
        {
            RROverseer overseer = StartGame();
            LoadingScreen screen = GUIManager.LoadingScreen;
            bool loaded = false;

            overseer.GoToSceneSync("Empty", LoadingScreen.HintType.Campaign, false, () => loaded = true);
            Frames(5);

            Assert.Same(screen, GUIMenu.CurrentMenu);
            Assert.Equal("The Road", MenuWorld.Get<UILabel>(screen, "hintTitle").text);
            Assert.Equal("Ride from level to level and spend your cash in the store between them.", MenuWorld.Get<UILabel>(screen, "hintText").text);
            Assert.True(MenuWorld.Get<GameObject>(screen, "hintParent").activeSelf);
            Assert.False(loaded);

            Frames(120);
            Assert.True(loaded);
            Assert.Null(GUIMenu.CurrentMenu);
            Assert.False(screen.gameObject.activeSelf);
        }

        [Fact]
        public void ASceneChangeGoesThroughAfterTheBlurWasStoppedBehindAFadeToBlack()
        {
            RROverseer overseer = StartGame();
            GUIManager.LoadingScreen.Show(LoadingScreen.HintType.FadeToBlack);
            Frames(60);
            GUIManager.GUICamera.StopBlurringGameView();
            bool loaded = false;

            overseer.GoToSceneSync("Empty", LoadingScreen.HintType.Campaign, false, () => loaded = true);
            Frames(120);

            Assert.True(loaded);
            Assert.Null(GUIMenu.CurrentMenu);
        }
    }
}
