/*
 * Pooled entry that shows one newly unlocked item: its sprite, name and unlock-location text,
 * activating itself in Initialize and deactivating and renaming itself in Reset when returned to
 * the pool.
 */
using BradaNo.Tools;
using UnityEngine;

public class GUIUnlockedItem : MonoBehaviour, IResetable {
    [SerializeField]
    private UISprite itemSprite;
    [SerializeField]
    private UILabel itemNameLabel;
    [SerializeField]
    private UILabel locationLabel;
    [SerializeField]
    private UISprite locationLabelIcon;

    public void Initialize(IUnlockable unlockable) {
        // Online weapons show their locked sprite; other unlockables use their normal sprite.
        if(unlockable is OnlineWeapon) {
            var onlineWeapon = unlockable as OnlineWeapon;
            itemSprite.atlas = onlineWeapon.LockedSprite.atlas;
            itemSprite.spriteName = onlineWeapon.LockedSprite.name;
        }
        else {
            itemSprite.atlas = unlockable.Sprite.atlas;
            itemSprite.spriteName = unlockable.Sprite.name;
        }

        itemNameLabel.text = unlockable.ItemName;
        // The unlock text is a format string that receives the item name as its first argument.
        locationLabel.text = string.Format(unlockable.LockCondition.UnlockedText, unlockable.ItemName);

        gameObject.SetActive(true);
    }
    public void Reset() {
        gameObject.SetActive(false);
        name = "Unlocked Item (Pooled)";
    }
}
