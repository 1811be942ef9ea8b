/*
 * Fills a panel with a rider's name, description and weapon icons, and exposes the panel's
 * animator so the lobby can show and hide it.
 */
using BradaNo.Tools;
using UnityEngine;


public class GUIRiderInfoPanel : MonoBehaviour
{
    /* Inspector Data */

    [SerializeField] UILabel riderNameLabel;
    [SerializeField] UILabel riderDescriptionLabel;
    [SerializeField] GUIAnimator guiAnimator;
    [SerializeField] UISprite[] weaponIcons;

    /* Public Data */

    public GUIAnimator GUIAnimator { get { return guiAnimator; } }

    /* Public API */

    public void SetDisplayedRider(RRRiderAttributes riderAttributes)
    {
        riderNameLabel.text = riderAttributes.Name;
        riderDescriptionLabel.text = riderAttributes.Description;
        // Icon slots beyond the rider's weapon count have their parent hidden, and weapons beyond
        // the slot count are not shown; for example, three slots and two weapons show the first
        // two and hide the third.
        for (int i = 0; i < weaponIcons.Length; i++)
        {
            if (i < riderAttributes.playerProfileWeaponIcons.Length)
            {
                weaponIcons[i].transform.parent.gameObject.SetActive(true);
                weaponIcons[i].spriteName = riderAttributes.playerProfileWeaponIcons[i].name;
            }
            else
            {
                weaponIcons[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
