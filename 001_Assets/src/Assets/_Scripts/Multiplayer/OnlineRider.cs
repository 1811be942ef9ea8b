using UnityEngine;

/// <summary>
/// Represents a Rider that can be unlocked in the Online Multiplayer rider selection menu.
/// Adds a helmet and lockcondition to the basci RiderAttributes.
/// </summary>
[System.Serializable]
public class OnlineRider : IUnlockable
{
    [SerializeField]
    private RRRiderAttributes riderPrefab;
    [SerializeField]
    private LockCondition lockCondition;
    /// <summary>
    /// May be left unset, so HelmetPrefab can return null.
    /// </summary>
    [SerializeField]
    [Tooltip("Optional")]
    private Helmet helmetPrefab;
    /// <summary>
    /// Renaming this serialized field would drop values already saved in assets under this name.
    /// </summary>
    [SerializeField]
    private LocalizedString riderDescritpion;

    /// <summary>
    /// Name and sprite come from riderPrefab, which must be assigned.
    /// </summary>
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

    public LocalizedString RiderDescrption
    {
        get
        {
            return riderDescritpion;
        }
    }
}
