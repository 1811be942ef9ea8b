using UnityEngine;

/// <summary>
/// Represents a bike that players can select in the garage, optionally locked until its condition is met.
/// </summary>
[System.Serializable]
public class GarageBike : IUnlockable
{
    [SerializeField]
    private RRBikeAttributes bikePrefab;
    [SerializeField]
    [Tooltip("Optional")]
    private LockCondition lockCondition;

    public string ItemName
    {
        get
        {
            return bikePrefab.Name;
        }
    }

    public SpriteReference Sprite
    {
        get
        {
            return bikePrefab.multiplayerSprite;
        }
    }

    public RRBikeAttributes BikePrefab
    {
        get
        {
            return bikePrefab;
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
