using UnityEngine;

/// <summary>
/// The AI's rays cast forward along the road, from its left and right, to see obstacles (mostly cars) coming up.
/// Index 0 is the outermost ray of each side; the last ray of each side runs right beside the bike.
/// </summary>
public class ForwardRayCastResults
{
    public struct RayResult
    {
        public bool hit;
        public RaycastHit hitInfo;
    }

    public const int RaysPerSide = 9;

    public RayResult[] leftHitInfoArray = new RayResult[RaysPerSide];
    public RayResult[] rightHitInfoArray = new RayResult[RaysPerSide];

    /// <summary>
    /// Whether one of the two rays right beside the bike hit something: there is an obstacle straight ahead.
    /// </summary>
    public bool DirectInFrontHit
    {
        get { return leftHitInfoArray[RaysPerSide - 1].hit || rightHitInfoArray[RaysPerSide - 1].hit; }
    }

    /// <summary>
    /// The car hit by the rays straight ahead, if it is a car.
    /// </summary>
    public RRCar CarThatIsInFrontOfUs
    {
        get
        {
            RRCar car = CarHitBy(leftHitInfoArray[RaysPerSide - 1]);
            return car != null ? car : CarHitBy(rightHitInfoArray[RaysPerSide - 1]);
        }
    }

    public void NullifyHitInfos()
    {
        for (int i = 0; i < RaysPerSide; i++)
        {
            leftHitInfoArray[i] = new RayResult();
            rightHitInfoArray[i] = new RayResult();
        }
    }

    static RRCar CarHitBy(RayResult result)
    {
        if (!result.hit || result.hitInfo.collider == null)
            return null;

        RRCarReferences carReferences = result.hitInfo.collider.GetComponent<RRCarReferences>();
        if (carReferences != null)
            return carReferences.RRCar;

        return result.hitInfo.collider.GetComponentInParent<RRCar>();
    }
}
