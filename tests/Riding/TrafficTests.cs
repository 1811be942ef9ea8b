using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class TrafficTests : RidingTest
    {
        readonly RRTrafficManager traffic;

        public TrafficTests() : base(markers: 60)
        {
            // Each car spawns ahead of or behind the player at random: a fixed seed keeps the spawns the test follows the same.
            Random.InitState(7);
            Riders.Overseer();
            RRMission mission = Riders.Mission();
            traffic = RRTrafficManager.Instance;
            Riders.Set(traffic, "vehiclesPool", new[] { Riders.Car() });
            Riders.Set(traffic, "vehiclesPoolCount", new[] { 3 });
            traffic.ChangeTrafficSettings(RRTrafficManager.TrafficDensity.Highest, RRTrafficManager.TrafficDirection.Forward,
                RRTrafficManager.TrafficDirection.Forward, 20f, 20f, false, false);
            Riders.Player(new Vector3(2f, 0f, 300f));
            Assert.True(mission.RRInitializeMission());
            Assert.True(traffic.RRInitializeForGameplay());
            Assert.True(mission.RRActuateMission());
            Assert.True(traffic.RRActuateForGameplay());
        }

        [Fact]
        public void CarsSpawnInTheLanesAheadOfThePlayerAndDriveAlongTheRoad()
        {
            // Cars spawned behind the player are culled at once (spawned 60 nodes back, culled beyond 50): follow one spawned ahead.
            RRCar car = null;
            for (int i = 0; i < 900 && car == null; i++)
            {
                Frames(1);
                car = traffic.pooledCars.Find(c => c.IsCarRRActuated && c.transform.position.z > 400f);
            }
            Assert.NotNull(car);
            Vector3 spawned = car.transform.position;
            int lane = car.AIController.whichLaneAmISupposedToBeIn;
            Frames(60);

            Assert.InRange(lane, 1, 4);
            Assert.Equal(new[] { -6f, -2f, 2f, 6f }[lane - 1], spawned.x, 1);
            Assert.True(car.transform.position.z - spawned.z > 5f, "drove to " + car.transform.position);
            Assert.Equal(spawned.x, car.transform.position.x, 0);
        }
    }
}
