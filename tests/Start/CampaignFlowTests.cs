using Host;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Start
{
    public class CampaignFlowTests
    {
        readonly ITestOutputHelper output;
        public CampaignFlowTests(ITestOutputHelper o) { output = o; }

        [Fact]
        public void ACampaignPlaythroughStepsThroughItsFlowFromBikeSelectToTheNextLevel()
        {
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            Campaign.Setup(StartScene.Build());
            StartTests.Step(60 * 15);
            StartTests.Press(KeyCode.Return);
            StartTests.Press(KeyCode.Return);
            StartTests.Step(60 * 10);
            Assert.IsType<BikeSelectionMenu>(GUIMenu.CurrentMenu);
            output.WriteLine("flow " + Flow());
            StartTests.Press(KeyCode.Return);
            output.WriteLine("after join " + Region(0));
            StartTests.Press(KeyCode.Return);
            output.WriteLine("after bike " + Region(0));
            StartTests.Press(KeyCode.Return);
            output.WriteLine("after rider " + Region(0));
            StartTests.Step(600);
            Dump();
            StartTests.Press(KeyCode.Return);
            StartTests.Step(300);
            Dump();
            var player = RRGameMode.Current.Players[0];
            output.WriteLine("player at " + player.actor.transform.position + " mission " + RRGameMode.Current.CurrentMission.currentMissionStatus + " endzone " + RRGameMode.Current.CurrentMission.finishLine.endZone.transform.position);
        }

        void Dump() { output.WriteLine("flow " + Flow() + " scene " + SceneManager.GetActiveScene().name + " menu " + GUIMenu.CurrentMenu + " popup " + GUIPopup.CurrentPopup + " level " + RRGameMode.Current.CurrentLevelIndex); }
        static object Flow() => typeof(RRGameMode_CampaignNormal).GetField("currentFlowPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(RRGameMode.Current);
        static object Region(int i)
        {
            var regions = (GUIPlayerJoinRegion[])typeof(BikeSelectionMenu).GetField("playerRegions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GUIManager.BikeSelectionMenu);
            return typeof(GUIPlayerJoinRegion).GetField("state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(regions[i]);
        }
    }
}
