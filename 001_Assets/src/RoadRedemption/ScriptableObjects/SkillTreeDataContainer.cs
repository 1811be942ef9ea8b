/*
 * Stores, as a ScriptableObject asset, the skill tree items and the starting weapon prefab
 * references, all assigned in the inspector. SkillTreeItems hands out the item array through a
 * read-only wrapper that is built on first access and then cached. StartingWeaponPrefabs exposes a
 * nested serializable class in which each private prefab field is paired with a get-only property.
 * ItemDropScript reads StartingWeaponPrefabs.GrenadeLauncher through RROverseer to compare it with
 * a chosen drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;
using RUL;

public class SkillTreeDataContainer : ScriptableObject
{
    /// <summary>
    /// Private and without SerializeField, so Unity does not store it and it starts null on each
    /// load until SkillTreeItems rebuilds it.
    /// </summary>
    ReadOnlyCollection<SkillTreeBase> skillTreeItemsRO;

    /// <summary>
    /// Inspector-filled array; outside this class it is only reachable through the read-only
    /// wrapper.
    /// </summary>
    [SerializeField]
    private SkillTreeBase[] skillTreeItems;

    [SerializeField]
    private WeaponPrefabs startingWeaponPrefabs;

    /// <summary>
    /// A list of all the skill tree elements defined for the game.  Read-only.
    /// </summary>
    public ReadOnlyCollection<SkillTreeBase> SkillTreeItems
    {
        get
        {
            // Array.AsReadOnly wraps the array rather than copying it. A null array here would
            // make it throw ArgumentNullException.
            if (this.skillTreeItemsRO == null)
            {
                // The wrapper stays bound to whatever array was in skillTreeItems at first access.
                this.skillTreeItemsRO = Array.AsReadOnly(skillTreeItems);
            }
            return this.skillTreeItemsRO;
        }
    }

    /// <summary>
    /// Contains references to the default weapon prefabs for the game.  Importantly, in our design philosophy for Road Redemption, each Weapon Group has FIVE separate weapon prefab assets defined, one for each upgrade level.
    /// 
    /// This class only contains a reference to the DEFAULT/STARTING weapons for each weapon group (upgrade level 1 for each respective weapon group, follows the design philosophy mentioned in the class' documentation)
    /// 
    /// </summary>
    public WeaponPrefabs StartingWeaponPrefabs
    {
        // Returns the shared instance, so callers read the same prefab references held by the
        // asset.
        get
        {
            return this.startingWeaponPrefabs;
        }
    }

    /// <summary>
    /// Serializable lets Unity store this nested class inline in the asset and edit its fields in
    /// the inspector.
    /// </summary>
    [Serializable]
    public class WeaponPrefabs
    {
        /// <summary>
        /// Each field below is one prefab slot; a slot left empty in the inspector stays null.
        /// </summary>
        [SerializeField]
        private WeaponBase pipe;

        [SerializeField]
        private WeaponBase nailBat;

        [SerializeField]
        private WeaponBase broomHandle;

        [SerializeField]
        private WeaponBase wrench;

        [SerializeField]
        private WeaponBase shovel;

        [SerializeField]
        private WeaponBase machette;

        [SerializeField]
        private WeaponBase katana;

        [SerializeField]
        private WeaponBase warHammer;

        [SerializeField]
        private WeaponBase battleAxe;

        [SerializeField]
        private WeaponBase nineMM;

        [SerializeField]
        private WeaponBase magnum;

        [SerializeField]
        private WeaponBase shotgun;

        [SerializeField]
        private WeaponBase submachineGun;

        [SerializeField]
        private WeaponBase ak47;

        [SerializeField]
        private WeaponBase c4;

        [SerializeField]
        private WeaponBase shortSword;

        [SerializeField]
        private WeaponBase sabre;

        [SerializeField]
        private WeaponBase sickle;

        [SerializeField]
        private WeaponBase grenadeLauncher;

        [SerializeField]
        private WeaponBase weakPistolInfiniteAmmo;

        [SerializeField]
        private WeaponBase grapplingHook;

        [SerializeField]
        private WeaponBase shovelKnightShovel;

        [SerializeField]
        private WeaponBase candyCane;

        [SerializeField]
        private WeaponBase halloweenSword;

        /// <summary>
        /// Every getter below returns its field unchanged, so an unassigned slot reaches callers as
        /// null.
        /// </summary>
        public WeaponBase Pipe
        {
            get
            {
                return pipe;
            }
        }

        public WeaponBase NailBat
        {
            get
            {
                return nailBat;
            }
        }

        public WeaponBase BroomHandle
        {
            get
            {
                return broomHandle;
            }
        }

        public WeaponBase Wrench
        {
            get
            {
                return wrench;
            }
        }

        public WeaponBase Shovel
        {
            get
            {
                return shovel;
            }
        }

        public WeaponBase Machette
        {
            get
            {
                return machette;
            }
        }

        public WeaponBase Katana
        {
            get
            {
                return katana;
            }
        }

        public WeaponBase WarHammer
        {
            get
            {
                return warHammer;
            }
        }

        public WeaponBase BattleAxe
        {
            get
            {
                return battleAxe;
            }
        }

        public WeaponBase NineMM
        {
            get
            {
                return nineMM;
            }
        }

        public WeaponBase Magnum
        {
            get
            {
                return magnum;
            }
        }

        public WeaponBase Shotgun
        {
            get
            {
                return shotgun;
            }
        }

        public WeaponBase SubmachineGun
        {
            get
            {
                return submachineGun;
            }
        }

        public WeaponBase AK47
        {
            get
            {
                return ak47;
            }
        }

        public WeaponBase C4
        {
            get
            {
                return c4;
            }
        }

        public WeaponBase ShortSword
        {
            get
            {
                return shortSword;
            }
        }

        public WeaponBase Sabre
        {
            get
            {
                return sabre;
            }
        }

        public WeaponBase Sickle
        {
            get
            {
                return sickle;
            }
        }

        /// <summary>
        /// ItemDropScript compares the prefab a weapon group resolves to against this reference and
        /// drops nothing for NO_GUNS and SHOVEL_KNIGHT riders when they match. The match is by
        /// object reference, so both must point at the same asset.
        /// </summary>
        public WeaponBase GrenadeLauncher
        {
            get
            {
                return grenadeLauncher;
            }
        }

        public WeaponBase WeakPistolInfiniteAmmo
        {
            get
            {
                return weakPistolInfiniteAmmo;
            }
        }

        public WeaponBase GrapplingHook
        {
            get
            {
                return grapplingHook;
            }
        }

        public WeaponBase ShovelKnightShovel
        {
            get
            {
                return shovelKnightShovel;
            }
        }

        public WeaponBase CandyCane
        {
            get
            {
                return candyCane;
            }
        }

        public WeaponBase HalloweenSword
        {
            get
            {
                // Adding a weapon here takes both a serialized field and a matching get-only
                // property like each pair above.
                return halloweenSword;
            }
        }

    }
}
