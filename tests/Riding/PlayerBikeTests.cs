using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class PlayerBikeTests : RidingTest
    {
        readonly RRPlayer player;
        readonly RRMission mission;
        RRBike Bike { get { return player.actor.Bike; } }

        public PlayerBikeTests() : base(markers: 40)
        {
            Riders.Overseer();
            mission = Riders.Mission();
            player = Riders.Player(new Vector3(2f, 0f, 300f));
            Frames(30);
        }

        [Fact]
        public void SpeedsUpOnGasAndTurnsOnSteer()
        {
            Input.SetKey(KeyCode.W, true);
            Frames(90);
            float speed = Bike.ForwardSpeed;
            Input.SetKey(KeyCode.D, true);
            Frames(60);

            Assert.InRange(speed, 10f, 85f);
            Assert.True(player.actor.VehicleTransform.position.z > 310f);
            Assert.True(player.actor.VehicleTransform.eulerAngles.y is > 0.3f and < 90f, "yaw " + player.actor.VehicleTransform.eulerAngles.y);
        }

        [Fact]
        public void NitroBoostsPastTheMaxSpeedAndDrains()
        {
            float full = player.stats.CurrentNitro;
            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.Space, true);
            Frames(60);
            Input.SetKey(KeyCode.Space, false);

            Assert.True(Bike.IsNitroOn);
            Assert.InRange(player.stats.CurrentNitro, 0.5f * full, full - 1f);
            Frames(240);
            Assert.True(Bike.ForwardSpeed > 85f, "speed " + Bike.ForwardSpeed);
        }

        [Fact]
        public void TheCameraFollowsItsActor()
        {
            Vector3 offset = player.rrCamera.transform.position - player.actor.VehicleTransform.position;
            Input.SetKey(KeyCode.W, true);
            Frames(120);

            Assert.True(player.actor.VehicleTransform.position.z > 320f);
            Assert.True(Vector3.Distance(player.rrCamera.transform.position - player.actor.VehicleTransform.position, offset) < 3f);
            Assert.True(Vector3.Distance(player.cameraPivot.transform.position, player.actor.VehicleTransform.position) < 3f);
        }

        [Fact]
        public void FallsOffOnACrashAndRespawnsOnTheRoad()
        {
            // A player only crashes while a mission is being played.
            Assert.True(mission.RRInitializeMission());
            Assert.True(mission.RRActuateMission());
            Input.SetKey(KeyCode.W, true);
            Frames(60);
            Bike.FallOffBikeFromReceivingTooMuchDamage();
            Frames(30);
            Assert.True(Bike.IsKnockedOffBike);
            Assert.True(player.actor.GetRagdoll(false).IsRagdollOn);

            Frames(150);

            Assert.False(Bike.IsKnockedOffBike);
            Assert.InRange(player.actor.VehicleTransform.position.x, -6f, 6f);
            Assert.InRange(player.actor.VehicleTransform.position.z, 300f, 400f);
        }

        [Fact]
        public void RidesOffTheTrackAndIsPutBackOnIt()
        {
            Assert.True(mission.RRInitializeMission());
            Assert.True(mission.RRActuateMission());
            RideOffTheTrack();
            Frames(60);
            Assert.True(player.actor.VehicleTransform.position.x > 10f);

            Frames(180);

            Assert.InRange(player.actor.VehicleTransform.position.x, -6f, 6f);
        }

        [Fact]
        public void IsPutBackOnTheTrackByTheNextZoneWhateverAnEarlierReturnLeft()
        {
            Assert.True(mission.RRInitializeMission());
            Assert.True(mission.RRActuateMission());
            // A zone gone while it waits for him (the level left).
            Object.Destroy(RideOffTheTrack(), 1f);
            Frames(240);
            // What the pause menu's put-me-back-on-the-track button leaves when no zone waits for him.
            PauseMenu.PutMeBackOnTheTrackHasBeenClicked = true;
            RideOffTheTrack();

            Frames(240);

            Assert.InRange(player.actor.VehicleTransform.position.x, -6f, 6f);
        }

        /* The bike set down beside the road, inside a level's too-far-from-track zone. */
        GameObject RideOffTheTrack()
        {
            GameObject zone = new GameObject("TooFarFromTrack");
            zone.transform.position = new Vector3(15f, 0f, player.actor.VehicleTransform.position.z);
            BoxCollider box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(10f, 10f, 40f);
            zone.AddComponent<TooFarFromTrackZone>();
            player.actor.VehicleTransform.position = zone.transform.position;
            return zone;
        }
    }
}
