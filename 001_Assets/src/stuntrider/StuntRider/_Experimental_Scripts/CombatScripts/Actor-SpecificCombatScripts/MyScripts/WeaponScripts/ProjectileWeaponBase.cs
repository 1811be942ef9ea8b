/*
 * Base data and shared behaviour for guns: fire interval, muzzle flash, sounds, recoil strength
 * and shell casing ejection. The minTimeBetweenShots property returns the online value, held in an
 * ObscuredFloat, when online mode is on, and the offline field otherwise. Offline, Start keeps the
 * weapon from starting up when there is no game mode. RRActuateWeapon runs the base actuation and
 * then creates a muzzle flash under WeaponTip. EjectExpendedShell is only visual: it takes a
 * casing from the spawn pool, gives it the bike's motion and kicks it out of the eject point.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class ProjectileWeaponBase : WeaponBase {

    #region Variable Initialization

	[Tooltip  ( "The tip of our gun. This is where our muzzle flash will be drawn and our physical projectiles will emerge from" )]
	public Transform WeaponTip;

	[Tooltip ( "How much time we wait inbetween being allowed to take another shot" )]
    public float MinTimeBetweenShots = .1f;
    /// <summary>
    /// This value comes from the CodeStage anti-cheat ObscuredFloat type and is returned through
    /// its implicit float conversion.
    /// </summary>
    public ObscuredFloat minTimeBetweenShotsOnline = .1f;
    public float minTimeBetweenShots
    {
        get
        {
            if (OnlineMultiplayerController.onlineModeOn)
            {
                return minTimeBetweenShotsOnline;
            }

            return MinTimeBetweenShots;
        }
    }
    public ParticleSystem MuzzleFlashPrefab;

	// Sound effects
	[Tooltip ( "If our projectile is set to 'full auto', this sound effect will loop for as long as the trigger is held down." )]
	public AudioSource AutomaticLoopingFireSource;
	[Tooltip ( "One of these sound effects will play when the weapon is fired - these should all be sound effects associated with a single round." )]
	public AudioSource[] SingleShotFireAudioSources;
	[Tooltip ( "This will play when the weapon is reloaded/cocked." )]
	public AudioSource GunCockAudioSource;
	
	#region Projectile Shell Casing Ejection (Just visuals, doesn't actually do anything.)

	[Tooltip ( "The shell or cartridge that's ejected from this weapon during shooting or reload. Doesn't actually do anything except for look cool." )]
	public Rigidbody ExpendedShell;

	[Tooltip ( "Where, on our projectile weapon, the expended shell will be ejected from." )]
	public Transform ExpendedShellEjectLocation;

	[Tooltip ( "How much force our shell should experience when shooting out of our gun. The force will be directed along the z axis of the expended shell eject location." )]
	public float ExpendedShellEjectForce = 5f; // How much force our shell will be ejected at from our weapon during our FiringSystem

	#endregion
	[Tooltip ( "If this is true, the player can continue to shoot by holding down the fire button, rather than having to release it between shots." )]
	public bool fullAuto;

	[Tooltip ( "How strong the recoil animation is for this weapon, when a shot is fired." )]
    public float RecoilAnimationPercent = 1f;

    #endregion

    protected override void Start ()
	{
		// Online play is let through even when there is no current game mode. Offline, a missing
		// RRGameMode disables the component and skips base.Start.
		if ( RRGameMode.Current == null && OnlineMultiplayerController.onlineModeOn == false )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "Our weapon was left in our scene as a standalone! Don't do this! Destroying now" );
			this.enabled = false;
			return;
		}
		base.Start ();


	}

    public override void RRActuateWeapon()
    {
        base.RRActuateWeapon();
        // The flash is created on actuation, after the base actuation finishes, and not in Start.
        SetupMuzzleFlash();
    }

    #region Projectile Weapon Specific Functions

    protected void SetupMuzzleFlash ( )
    {
        if (WeaponTip != null)
        {
            // The field is replaced by the spawned instance, so from here on it refers to the
            // scene copy parented to WeaponTip rather than the prefab asset.
            MuzzleFlashPrefab = Instantiate(MuzzleFlashPrefab);
            MuzzleFlashPrefab.transform.parent = WeaponTip;
            MuzzleFlashPrefab.transform.position = WeaponTip.position;
            MuzzleFlashPrefab.transform.localScale = new Vector3(1, 1, 1);
            // The flash is stopped right away so it does not play as soon as it spawns.
            MuzzleFlashPrefab.Stop();
        }
        else
        {
            BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Your projectile weapon " + this.name + " has no weapon tip point defined. This screws up a lot of the projectile weapon algorithms!");
        }
    }

	public void EjectExpendedShell ()
	{
		// Both the casing prefab and the eject point must be assigned, which uses Unity's object
		// null checks. Otherwise only a warning is logged.
		if ( ExpendedShell && ExpendedShellEjectLocation )
		{
			Rigidbody expendedShellInstance = BradaNo.Tools.Manager<RRSpawnPool>.Instance.Spawn ( ExpendedShell, ExpendedShellEjectLocation.position, ExpendedShellEjectLocation.rotation, true ) as Rigidbody;
			// The casing first takes on the bike's velocity and then gets a VelocityChange kick
			// along the eject point's forward axis. With ExpendedShellEjectForce at 5, it moves 5
			// units/s faster than the bike whatever the shell's mass.
			expendedShellInstance.velocity = associatedActor.Bike.Rigidbody.velocity;
			expendedShellInstance.AddForce ( ExpendedShellEjectLocation.forward * ExpendedShellEjectForce, ForceMode.VelocityChange );
		}
		else
			BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "Your weapon " + this.name + " is trying to eject an expended shell, but either the shell prefab or location isn't setup in the Weapon script." );
	}

	#endregion
}
