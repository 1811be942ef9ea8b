/*
 * Sends every trigger hit on a melee weapon's physical collider to its parent MeleeWeaponBase. If
 * the TAGSubstance component or the parent script is missing, it logs an error and calls
 * RRUtility.ErrorPause.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class MeleeColliderScript : MonoBehaviour
{
    [Tooltip("A reference to the melee weapon object that this physical object falls under.")]
    public MeleeWeaponBase myParentWeaponScript;
    TAGSubstance substanceTag;

    void Start()
    {
        substanceTag = GetComponent<TAGSubstance>();
        if (substanceTag == null)
        {
            PDLogger.LogError("This Weapon Doesn't have a substance tag. This is going to cause errors for you.\n" +
                " weapon is called: "+ name);
            RRUtility.ErrorPause();
            return;
        }
    }

    /// <summary>
    /// The method is virtual, so subclasses can change hit handling. A hit with no parent assigned
    /// is logged and not forwarded.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (myParentWeaponScript != null) 
        {
            myParentWeaponScript.OurMeleeWeaponAttackColliderHitSomething(other);
        }
        else
        {
            PDLogger.LogWarning(this, "Physical weapon object called " + name + 
                " does not have a parent melee weapon script assigned to it!");
            RRUtility.ErrorPause();
            return;
        }
    }
}
