using UnityEngine;

/// <summary>
/// Represents a Weapon that can be unlocked in the Online Multiplayer item selection menu.
/// Just Adds a LockCondition to the base item.
/// </summary>
[System.Serializable]
public class OnlineWeapon : IUnlockable
{
    [SerializeField]
    private LockCondition lockCondition;

    [SerializeField]
    private WeaponBase weaponPrefab;

    /// <summary>
    /// String that is used for displaying the name of this item in a menu
    /// </summary>
    public string ItemName
    {
        get { return weaponPrefab.WeaponName; }
    }

    /// <summary>
    /// The icon for this item in a menu
    /// </summary>
    public SpriteReference Sprite
    {
        get { return weaponPrefab.multiplayerSprite; }
    }

    /// <summary>
    /// The locked icon for this item in a menu. In the case of items, look it up from the weapon reference.
    /// </summary>
    public SpriteReference LockedSprite
    {
        get { return weaponPrefab.lockedSprite; }
    }

    public WeaponBase WeaponPrefab
    {
        get
        {
            return weaponPrefab;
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
