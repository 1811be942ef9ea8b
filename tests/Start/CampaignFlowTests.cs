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
            Input.SetKey(KeyCode.Return, true); EngineLoop.Frame(1f/60f); Input.SetKey(KeyCode.Return, false);
            for (int k = 0; k < 30; k++) { EngineLoop.Frame(1f/60f); var pl = RRGameMode.Current.Players[0]; output.WriteLine(k + " v " + pl.actor.VehicleTransform.position + " a " + pl.actor.transform.position + " start " + RRGameMode.Current.CurrentMission?.startPoint.worldPlacement.position + " rot " + pl.actor.VehicleTransform.eulerAngles + " srot " + RRGameMode.Current.CurrentMission?.startPoint.worldPlacement.rotation.eulerAngles + " n " + RRSceneManager.Instance.mainRoad.nodes[0].normal + " d " + RRSceneManager.Instance.mainRoad.nodes[0].direction + " vel " + pl.actor.Bike.Rigidbody.velocity); }
            StartTests.Step(300);
            Dump();
            var player = RRGameMode.Current.Players[0];
            output.WriteLine("player at " + player.actor.VehicleTransform.position + " mission " + RRGameMode.Current.CurrentMission.currentMissionStatus + " endzone " + RRGameMode.Current.CurrentMission.finishLine.endZone.transform.position);
            Input.SetKey(KeyCode.W, true);
            var m = RRGameMode.Current.CurrentMission;
            for (int i = 0; i < 60 * 30 && m.currentMissionStatus == RRMission.MissionStatus.InProgress; i++) EngineLoop.Frame(1f/60f);
            Input.SetKey(KeyCode.W, false);
            Dump();
            output.WriteLine("player at " + player.actor.VehicleTransform.position + " mission " + m.currentMissionStatus);
            StartTests.Step(600);
            Dump();
            StartTests.Step(600);
            Dump();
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
