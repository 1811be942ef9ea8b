using System;
using System.Collections;
using System.Reflection;
using Host;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    /* MainMenu.Show asks the web server whether the online button is on (CheckIfOnlineShouldBeEnabled). */
    public class OnlineSwitchTests : EngineTest, IDisposable
    {
        private readonly WebServerFixture web = new WebServerFixture();
        private readonly MainMenu menu;

        public OnlineSwitchTests()
        {
            GameObject go = new GameObject("MainMenu");
            go.SetActive(false);
            menu = SceneLoader.Add<MainMenu>(go);
            go.SetActive(true);
            Field<GUIInteractable>("onlineModeButton").Initialize(); // as its popup initializes its interactables
        }

        private T Field<T>(string name)
        {
            return (T)typeof(MainMenu).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
        }

        private GUIInteractable AskServer()
        {
            // As Show does: the button is off until the server answers
            GUIInteractable button = Field<GUIInteractable>("onlineModeButton");
            button.IsClickable = false;
            button.IsPressable = false;
            bool done = false;
            IEnumerator Check()
            {
                yield return menu.StartCoroutine("CheckIfOnlineShouldBeEnabled");
                done = true;
            }
            menu.StartCoroutine(Check());
            WebServerFixture.FramesUntil(() => done);
            Assert.True(done);
            return button;
        }

        [Theory]
        [InlineData("TRUE", true, "")]
        [InlineData("FALSE", false, "ONLINE (down for maintenance)")]
        [InlineData("SOON", false, "ONLINE (coming soon)")]
        public void OnlineButtonFollowsTheServersAnswer(string answer, bool on, string label)
        {
            web.Write("multiplayer.txt", answer);

            GUIInteractable button = AskServer();

            Assert.Equal(on, button.IsClickable);
            Assert.Equal(on, button.IsPressable);
            Assert.Equal(label, Field<UILabel>("onlineTextLabel").text);
        }

        [Fact]
        public void OnlineButtonStaysOnWhenTheServerCannotBeReached()
        {
            Environment.SetEnvironmentVariable(Host.WebServerSetting.Name, "http://127.0.0.1:" + WebServerFixture.FreePort());

            Assert.True(AskServer().IsClickable);
        }

        public void Dispose()
        {
            web.Dispose();
        }
    }
}
