using UnityEngine;
using BradaNo.Tools;

/// <summary>
/// Player-only projectile controller. AI actors disable it in StartupWeapon, and network-controlled
/// players skip the camera-based aiming setup.
/// </summary>
public class PlayerProjectileWeaponCombatController : PlayerCombatController {

    [System.NonSerialized]
    public const float timePlayerHasToWaitBeforeHeCanFireRightAfterHePullsOutWeapon = 0.55f;
	#region Setup Fields
	// References to the crosshairs that will appear onscreen when we're aiming

	[Tooltip("The crosshair GUI texture that displays in the center of the screen when the player is just aiming normally (not hitting a target, etc)")]
	[SerializeField]
	protected Sprite GUICrosshairStandard;

	[SerializeField]
	[Tooltip ( "The crosshair GUI texture that displays in the center of the screen when the player hits something with his shot." )]
	protected Sprite GUICrosshairHitTarget;


    [Tooltip ( "Whenever our gun takes a shot, we'll shake the camera this many times." )]
	[SerializeField]
	protected int NumberOfCameraShakesPerShot;
	[Tooltip ( "Whenever our gun takes a shot, we'll shake the camera with this speed." )]
	[SerializeField]
	protected float CameraShakeSpeed;
	[Tooltip ( "Whenever our gun takes a shot, we'll shake the camera this much from the center point." )]
	[SerializeField]
	protected float CameraShakeTranslateMultiplier;

    #endregion

    protected Transform lineOfFireOrigin; // The point where our weapon projectile will originate
	protected Transform lineOfFireEndPoint; // The point where the playercamera is looking, the end of our line of fire


    // If our projectile weapon is a simple projectile weapon or a raytrace weapon
    protected ProjectileWeaponBase projectileWeapon;
	
	#region GUI functions
    public Sprite GUICrosshairNormal
    {
        get { return GUICrosshairStandard;  }
    }

	protected virtual void Update ()
	{
		// Just to cover various contingencies
		if ( !IsWeaponStartedUp )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "A weapon script is doing its Update() but somehow hasn't been started up. Disabling this script now." );
			this.enabled = false;
			return;
		}
	}

	#endregion
	
	#region Required PlayerCombatController Functions

	public override void StartupWeapon ()
	{ // Defines the line of fire origins for our FPS camera, and gets a reference to our weapon
		// Rounds are only set on the first startup, so a repeated startup keeps the current count.
		// Offline rounds round up: 10 * 1.25 = 12.5 gives 13. Online rounds round down, after
		// casting startingRoundsOnline to int: 10 * 1.25 gives 12.
		if ( !IsWeaponStartedUp )
        {
            if ( OnlineMultiplayerController.onlineModeOn == false )
            RemainingRounds = Mathf.CeilToInt ( StartingRounds  * associatedPlayer.stats.AmmoMultiplier );
            else
            {
                RemainingRounds = Mathf.FloorToInt((int)startingRoundsOnline * (float)associatedPlayer.actor.RiderAttributes.onlineClassBonuses.ammo);
            }


		}

		// The base startup runs after the round count is set, and before the AI check below.
		base.StartupWeapon ();

        // For convenience
        projectileWeapon = weapon as ProjectileWeaponBase;

        generalCombatController = associatedPlayer.actor.UnchangingElements.myGeneralCombatScript;

        // An AI actor still has the base startup and round count applied before this disables the
        // script.
        if ( associatedPlayer.actor.IsPlayer == false )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "An AI-controlled actor is attempting to use a projectile weapon! This isn't supported yet! Disabling script" );
			this.enabled = false;
			return;
		}
        // Remote network players get no line-of-fire end point, so lineOfFireEndPoint stays unset
        // for them.
        if ( (OnlineMultiplayerController.onlineModeOn == true && associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) )
        return;

        Transform ourPlayerCamTransform = associatedPlayer.rrCamera.transform;

        // Spawn and parent our end point, we'll use the lineOfFire endpoint for lining up our fire points while we aim
        lineOfFireEndPoint = ourPlayerCamTransform.AddNewChild ( "LineOfFireEndPoint" );
        // As a child of the camera, the end point stays 100 units straight ahead of it while
        // aiming.
        lineOfFireEndPoint.position = ourPlayerCamTransform.position + ( 100 * ourPlayerCamTransform.forward );
	}

    /// <summary>
	/// Changes the crosshair that the player sees when his cursor hovers over a destructible or enemy that will earn him crit points.
	/// </summary>
	/// <param name="newGUICrosshair"></param>
	protected void SetCurrentGUICrosshair ( Sprite newGUICrosshair )
	{
        // Crosshair changes only apply to the local player's HUD.
        if (OnlineMultiplayerController.onlineModeOn == true && associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }
        
		// Changes GUI texture for specific condition (hitting an enemy or destructible)
        associatedPlayer.rrHUD.ChangeExistingWeaponCrosshair ( newGUICrosshair );
	}

	#endregion

	protected float DetermineDistanceFromCameraToLineOfFireOriginPoint ()
	{ 
        return Vector3.Distance ( associatedPlayer.rrCamera.transform.position, projectileWeapon.WeaponTip.position );
	}
}
