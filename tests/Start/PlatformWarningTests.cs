using Host;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class PlatformWarningTests
    {
        [Fact]
        public void OnAMacTheMainMenuWarnsOnceASave()
        {
            EngineTest.NewWorld();
            Tests.Menus.SaveFolder.Clear();
            Application.platform = RuntimePlatform.OSXPlayer;
            try
            {
                StartScene.Build();
                StartTests.Step(60 * 15);

                Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
                Assert.IsType<ConfirmationDialog>(GUIPopup.CurrentPopup);
                Assert.Contains("Note for Mac players", Program.Screen());
                Assert.True(SavedDataManager.CurrentProfileSave.hasTattieBogleWarningBeenDisplayed);
            }
            finally
            {
                Application.platform = RuntimePlatform.LinuxPlayer;
            }
        }
    }
}
