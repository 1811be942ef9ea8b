using Tests.Riding;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding beside a biker of the level (made, not yet riding), each rider the start scene's
       model with its grab hands and body area. */
    public class GrabTests : CombatTest
    {
        [Fact]
        public void TheGrabKeyGrabsTheBikerBeside()
        {
            Riders.Road(40);
            Riders.Overseer();
            Riders.Mission();
            RRActor biker = Riders.Actor(new Vector3(-1f, 0f, 300f));
            biker.RRInitializeParticipant();
            biker.RRInitializeParticipantForScene();
            RRPlayer player = Riders.Player(new Vector3(1f, 0f, 300f));
            MeleeCombatScript melee = player.actor.UnchangingElements.myMeleeCombatScript;
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, true);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime); // a grab follows the last one (at the clock's start) by 0.7 s

            Input.SetKey(KeyCode.F, true); // Grab's default keyboard binding
            EngineLoop.Frame(Host.Program.FrameTime);
            EngineLoop.Frame(Host.Program.FrameTime);
            Input.SetKey(KeyCode.F, false);

            Assert.Equal(MeleeCombatScript.GrabMoveState.OTHER_RIDER_GRABBED, melee.CurrentGrabMoveState);
            Assert.Equal(RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER, biker.currentCapabilityState);
        }
    }
}
