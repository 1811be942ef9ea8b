/*
 * Holds the setup for a weapon that is dropped from the rider's hand, such as its fuse countdown
 * text, spark effect, fuse sound, fuse time and the delay before a new copy appears. Its only
 * behaviour is in Start, which refuses to start a weapon that has no current game mode.
 */
using UnityEngine;

public class DroppableWeapon : WeaponBase {

    [Tooltip("The text mesh that will show the player how much time is left on the fuse")]
    public ExplosiveCountdownText fuseTextCanvas;
    [Tooltip("The little spark that will represent the burning fuse. Leave this blank if the weapon doesn't have a fuse.")]
    public GameObject fuseBurnEffect;
    [Tooltip("The sound that will play when our droppable fuse is burning / clock is ticking")]
    public AudioSource fuseAudio;


    [Tooltip ( "How long the player can hold this weapon's physical object until it explodes (or does whatever it does)" )]
	public float FuseTime = 2f;
	[Tooltip ( "The time between when we drop a copy of our weapon (ex: a pipe bomb), and when a new one appears in the rider's hand" )]
	public float MinTimeBetweenDrops = 1.5f;
    public float MinTimeBetweenDrops_Online = 1.5f;

    #region Required WeaponBase Functions

    protected override void Start ()
	{
        if ( RRGameMode.Current == null )
        {
            BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "Setup-Our weapon was left in our scene as a standalone! Don't do this! Disabling now" );
            // Disabling and returning before base.Start means WeaponBase's own startup never runs
            // for a weapon placed loose in a scene.
            this.enabled = false;
            return;
        }
        base.Start ();
    }
    
	#endregion

}
