using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// A MissionFinishLine consists of two visual sides (left and right) that represent the bounds of an endzone.
/// They get scaled to match the width of the road and positioned such that the bridge element fits accordingly. 
/// </summary>
public class MissionFinishLine : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Optional")]
    private Transform leftSideParent;
    [Tooltip("Optional")]
    [SerializeField]
    private Transform rightSideParent;

    [Tooltip("Optional")]
    [SerializeField]
    private Transform scaleToWidthParent;

    public MissionEndZone endZone;
    [Range(0f, 10f)]
    [SerializeField]
    private float distanceFromRoadEdge = 3f;

    public void ScaleToRoad(RoadData roadData)
    {
        // scaleX is the distance from the road centre to each side: road width plus the margin.
        // For example, a width of 10 and a margin of 3 put the sides at -13 and +13.
        float scaleX = roadData.baseRoadWidth + distanceFromRoadEdge;

        //Position left & right
        if (leftSideParent != null)
        {
            leftSideParent.SetLocalX(-scaleX);
        }

        if (rightSideParent != null)
        {
            rightSideParent.SetLocalX(scaleX);
        }

        //Scale bridge to match width
        if (scaleToWidthParent != null)
        {
            Vector3 localScale = scaleToWidthParent.localScale;
            // The bridge's x scale is twice scaleX, e.g. 26 when scaleX is 13, which matches the
            // gap between the two sides.
            localScale.x = 2f * scaleX;      //2 is the default length of the bridge asset
            scaleToWidthParent.localScale = localScale;
        }

    }
}
