using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class RoadPlacementTests : RidingTest
    {
        [Fact]
        public void PlacesOnTheLaneAtTheNodeFacingAlongTheRoad()
        {
            RoadPlacement placement = new RoadPlacement(road, 5, 4, null);

            Assert.Equal(new Vector3(6f, 0f, 20f), placement.worldPlacement.position);
            Assert.True(Vector3.Angle(placement.worldPlacement.rotation * Vector3.forward, Vector3.forward) < 0.5f);
        }

        [Fact]
        public void LanesRunFromTheLeftEdgeToTheRightEdgeWithTheCenterLineAsLaneZero()
        {
            float[] offsets = new float[5];
            for (int lane = 0; lane <= 4; lane++)
            {
                offsets[lane] = road.GetWorldPosition(2, lane).x;
            }
            Assert.Equal(new[] { 0f, -6f, -2f, 2f, 6f }, offsets);
            // The AI's combat lanes split each lane in four.
            Assert.Equal(-6f, road.GetWorldPosition(2, 1, null, true).x);
            Assert.Equal(1.5f, road.GetWorldPosition(2, 11, null, true).x);
            // A lane the road doesn't have falls back to the center line.
            Assert.Equal(0f, road.GetWorldPosition(2, 9).x);
        }

        [Fact]
        public void NodesAreSpacedAlongTheRoadAndCountTheirDistance()
        {
            Assert.Equal(26, road.nodes.Length);
            Assert.Equal(100f, road.nodes[25].distanceFromStart, 2);
            Assert.Equal(new Vector3(0f, 0f, 48f), road.nodes[12].position);
            Assert.Equal(Vector3.forward, road.nodes[25].direction);
        }

        [Fact]
        public void FlippedPlacementFacesBackAndANodeBeyondTheEndClampsToTheLast()
        {
            RoadPlacement placement = new RoadPlacement { flipDirection = true };
            placement.Set(road, 99, 1, null);

            Assert.Equal(25, placement.nodeIndex);
            Assert.Equal(new Vector3(-6f, 0f, 100f), placement.worldPlacement.position);
            Assert.True(Vector3.Angle(placement.worldPlacement.rotation * Vector3.forward, Vector3.back) < 0.5f);
        }

        [Fact]
        public void WithoutATargetRoadTheSceneMainRoadIsUsedUnlessRestricted()
        {
            RoadPlacement onMain = new RoadPlacement { nodeIndex = 1, laneIndex = 3 };
            onMain.UpdateWorldPlacement(null);
            RoadNode node;
            RoadPlacement restricted = new RoadPlacement { restrictToRoad = true };

            Assert.Same(road, onMain.targetRoad);
            Assert.Equal(road.guid, onMain.roadGUID);
            Assert.Equal(new Vector3(2f, 0f, 4f), onMain.worldPlacement.position);
            Assert.False(restricted.GetRoadNode(out node, null));
        }
    }
}
