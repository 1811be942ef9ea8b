using UnityEngine;

/// <summary>
/// Represents a rider (with an optional helmet) that players can select in the garage, optionally locked until its condition is met.
/// </summary>
[System.Serializable]
public class GarageRider : IUnlockable
{
    [SerializeField]
    private RRRiderAttributes riderPrefab;
    [SerializeField]
    [Tooltip("Optional")]
    private Helmet helmetPrefab;
    [SerializeField]
    [Tooltip("Optional")]
    private LockCondition lockCondition;

    public string ItemName
    {
        get
        {
            return riderPrefab.Name;
        }
    }

    public SpriteReference Sprite
    {
        get
        {
            return riderPrefab.multiplayerSprite;
        }
    }

    public RRRiderAttributes RiderPrefab
    {
        get
        {
            return riderPrefab;
        }
    }

    public Helmet HelmetPrefab
    {
        get
        {
            return helmetPrefab;
        }
    }

    public LockCondition LockCondition
    {
        get
        {
            return lockCondition;
        }
    }
}
