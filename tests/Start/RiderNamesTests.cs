using System.Collections.Generic;
using Host;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class RiderNamesTests
    {
        [Fact]
        public void AtStartTheServerIsAskedForRiderNamesAndItsRefusalLeavesTheGamesOwn()
        {
            EngineTest.NewWorld();
            List<string> errors = new List<string>();
            Application.LogCallback log = (message, stackTrace, type) => { if (type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                RROverseer overseer = StartScene.Build();
                Tests.Online.WebServerFixture.FramesUntil(() => errors.Exists(e => e.StartsWith("Unable to authenticate user")));

                // The stand-in web server can't verify ownership of the game, as a licence server must
                Assert.Contains(errors, e => e.StartsWith("Unable to authenticate user as a Steam user and/or owner of Road Redemption."));
                Assert.Equal("Rider", overseer.RiderNames.RandomNonGangAssociatedNames);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }
    }
}
