/*
 * Shows one weapon group as a row with a slider. The row shows the current weapon's name, sprite,
 * lock hint and three normalized stat bars. Initialize looks up an online weapon for each entry in
 * the group, sets up the slider, chooses a starting index and refreshes the display. Each slider
 * change then goes through SliderValueChanged, and Deinitialize hides the row and empties its
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools;

public class OnlineWeaponSelectItem : MonoBehaviour 
{
	[SerializeField] 
	GUISlider slider;
	[SerializeField] 
	UILabel sliderLabel;	
	[SerializeField] 
	UILabel weaponGroupLabel;	
	[SerializeField] 
	GUIPlainStat[] stats;
	[SerializeField] 
	UISprite weaponSprite;
	[SerializeField] 
	GameObject lockCondition;
	[SerializeField] 
	UILabel lockLabel;
	[SerializeField] 
	GUIPlainStat stat1; 
	[SerializeField] 
	GUIPlainStat stat2; 
	[SerializeField] 
	GUIPlainStat stat3;

    private List<OnlineWeapon> onlineWeapons;
    public bool ActiveSelect;
    public bool isStarting;

    public WeaponGroup associatedGroup;
    /// <summary>
    /// Reads the weapon at the slider's current index. It depends on onlineWeapons being filled and
    /// on Value staying within numberOfSteps.
    /// </summary>
    public OnlineWeapon currentWeapon
    {
        get
        {
            return onlineWeapons[slider.Value];
        }
    }

    /// <summary>
    /// The first call sees ActiveSelect as false and starts at index 0. Later calls run the
    /// ActiveSelect branch, because the end of this method sets the flag to true.
    /// </summary>
    public void Initialize(WeaponGroup group, bool _isStarting)
	{ 
		gameObject.SetActive(true); 
        isStarting = _isStarting;
		
		associatedGroup= group; 
		onlineWeapons = new List<OnlineWeapon>();
		for(int i = 0; i < (associatedGroup.weaponsInGroup.Length); i++)
		{ 
            // One online weapon is created per group entry, in the same order, so slider index i
            // maps to weaponsInGroup[i].
            onlineWeapons.Add(Manager<RROverseer>.Instance.GarageData.GetOnlineWeaponFromBase(associatedGroup.weaponsInGroup[i])); 
		} 
		weaponGroupLabel.text = (associatedGroup.groupName.Value); 

        // Non-starting groups get " Pickups" appended to the group name.
        if (!isStarting)
        { 
             weaponGroupLabel.text += " Pickups";
        } 
 
        // On re-initialization, the slider keeps its current index when the weapon there is in the
        // persisted chosen list. Otherwise it goes back to 0.
        if (ActiveSelect)
        { 
            slider.numberOfSteps = onlineWeapons.Count; 
            slider.onValueChange = SliderValueChanged; 

            if (Manager<RROverseer>.Instance.persistentOnlineData.chosenWeapons.Contains(currentWeapon.WeaponPrefab)) 
            { 
                slider.Value = onlineWeapons.IndexOf(currentWeapon); 
            } 
            else 
            {
                slider.Value = 0;
            } 
        }
        else 
        {  
            slider.numberOfSteps = onlineWeapons.Count; 
            slider.onValueChange = SliderValueChanged; 
            slider.Value = 0; 
        } 
 
        // Called directly so that the name, sprite and stats match the initial index whether or
        // not setting Value fired onValueChange.
        SliderValueChanged(slider.Value); 
		
		ActiveSelect = true; 
	}

    public void Deinitialize()
    {
        // Returns immediately for a row that is not active, so repeated calls are harmless.
        if (ActiveSelect == false)
            return;

        gameObject.SetActive(false);
        ActiveSelect = false;

        if (onlineWeapons != null)
        {
            onlineWeapons.Clear();
        }
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

	private void SliderValueChanged(int newValue) 
	{ 
        // Assumes newValue is a valid index into onlineWeapons.
        OnlineWeapon newWeapon = onlineWeapons[newValue]; 
        sliderLabel.text = newWeapon.ItemName;

        if (newWeapon.LockCondition.IsLocked)
        {
            lockCondition.gameObject.SetActive(true);
            lockLabel.text = newWeapon.LockCondition.UnlockHint;
        }
        else
        {
            lockCondition.gameObject.SetActive(false);
        }
		
		weaponSprite.spriteName = newWeapon.Sprite.name;
		
		//DETERMINE STATS BASED ON WEAPON TYPE 
		if (newWeapon.WeaponPrefab.GetComponent<SwingableMeleeWeapon>()) 
		{ 
            SwingableMeleeWeapon meleeWpnScript = newWeapon.WeaponPrefab.GetComponent<SwingableMeleeWeapon>();

            float thisWeaponStat2Amount;

            // For melee weapons, range is the length of the dropped-weapon collider: the box's z
            // size, or otherwise the capsule's height.
            if (meleeWpnScript.PhysicalWeaponDroppedOnGroundCollider is BoxCollider)
            {
                BoxCollider box = meleeWpnScript.PhysicalWeaponDroppedOnGroundCollider as BoxCollider;
                thisWeaponStat2Amount = box.size.z;
            }
            else
            {
                CapsuleCollider capsule = meleeWpnScript.PhysicalWeaponDroppedOnGroundCollider as CapsuleCollider;
                thisWeaponStat2Amount = capsule.height;
            }
			
			stat1.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.Damage, ((float)meleeWpnScript.WeaponBaseAttackDamagePtsOnline / Manager<RROverseer>.Instance.GarageData.MaxMeleeDamage));
			stat2.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.Range, (thisWeaponStat2Amount / Manager<RROverseer>.Instance.GarageData.MaxRange));
            // The attack speed value is cast to int, increased by one and divided by four. This
            // gives 0.25 for 0 and 1.0 for 3.
            stat3.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.AttackSpeed, ( (int)meleeWpnScript.onlinePlayerWpnAttackSpeed + 1F) / 4F);
		} 
		else if(newWeapon.WeaponPrefab.GetComponent<RayTraceProjectileWeapon>()) 
		{ 
			RayTraceProjectileWeapon gunWpnScript = newWeapon.WeaponPrefab.GetComponent<RayTraceProjectileWeapon>();
            // Gun stats are damage, starting ammo and shot interval, each scaled against the
            // GarageData maximums.
            float thisWeaponStat1Amount = (float)gunWpnScript.rayTraceBulletDamageOnline;
            float thisWeaponStat3Amount = (float)gunWpnScript.minTimeBetweenShotsOnline;
            int thisWeaponStat2Amount = (int)newWeapon.WeaponPrefab.GetComponent<PlayerRaytraceGunWeaponCombatController>().startingRoundsOnline;

			stat1.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.Damage, ((float)thisWeaponStat1Amount / Manager<RROverseer>.Instance.GarageData.MaxGunDamage));
			stat2.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.Ammo, ((float)thisWeaponStat2Amount / (float)Manager<RROverseer>.Instance.GarageData.MaxAmmo));
            // A shorter interval between shots gives a fuller bar. For example, with a maximum of
            // 1.0 and an interval of 0.25, the bar is (1.0 − 0.25) / 1.0 = 0.75.
            stat3.Initialize(I2.Loc.ScriptLocalization.Weapons_StatNames.FireRate, ( Manager<RROverseer>.Instance.GarageData.MaxFireRate - thisWeaponStat3Amount) / Manager<RROverseer>.Instance.GarageData.MaxFireRate);
		} 
	} 
	
	public void ForceDefaultChoice() 
	{ 
		slider.Value = 0;
	} 
} 
