using UnityEngine;

/// <summary>
/// Represents a Rid that can be unlocked in the Online Multiplayer bike selection menu.
/// So far, exactly same as a Bike in challenge mode.
/// </summary>
[System.Serializable]
public class OnlineBike : IUnlockable
{
    [SerializeField]
    private LockCondition lockCondition;
    [SerializeField]
    private RRBikeAttributes bikePrefab;

    /// <summary>
    /// Name and sprite are read from bikePrefab on each access, so bikePrefab must be assigned for
    /// menus to list this bike.
    /// </summary>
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
