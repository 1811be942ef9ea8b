using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class AiBikerTests : RidingTest
    {
        readonly RRActor biker;

        public AiBikerTests() : base(markers: 40)
        {
            Riders.Overseer();
            Riders.Mission();
            biker = Riders.Actor(new Vector3(2f, 0f, 300f));
            biker.RRInitializeParticipant();
            biker.RRInitializeParticipantForScene();
            biker.RRActuateParticipant();
        }

        [Fact]
        public void DrivesDownTheRoadFollowingItsNodesAtTheAiSpeed()
        {
            Frames(90);

            Assert.True(biker.RoadPosition.NextNodeIndex > 80, "next node " + biker.RoadPosition.NextNodeIndex);
            Assert.True(biker.AIBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake > 80);
            Assert.InRange(biker.Bike.ForwardSpeed, 20f, 40f);
            Assert.InRange(biker.VehicleTransform.position.x, -6f, 6f);
            Assert.False(biker.Bike.IsKnockedOffBike);
        }

        [Fact]
        public void FallsOffOnACrashAndIsPutBackOnTheRoadAfterwards()
        {
            Frames(60);
            biker.Bike.FallOffBikeFromReceivingTooMuchDamage();
            Frames(30);

            Assert.True(biker.Bike.IsKnockedOffBike);
            Assert.True(biker.GetRagdoll(false).IsRagdollOn);
            Vector3 crashedAt = biker.VehicleTransform.position;

            Frames(150);

            Assert.False(biker.Bike.IsKnockedOffBike);
            Assert.False(biker.GetRagdoll(false).IsRagdollOn);
            Assert.False(biker.Bike.Rigidbody.isKinematic);
            Assert.InRange(biker.VehicleTransform.position.x, -6f, 6f);
            Assert.InRange(biker.VehicleTransform.position.z, crashedAt.z - 30f, crashedAt.z + 60f);
        }
    }
}
