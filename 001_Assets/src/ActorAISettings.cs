/*
 * Holds per-actor AI tuning values as a Unity component, set in the Inspector and read by other
 * code. The component only stores the values. Its one behaviour is drawing an editor icon at the
 * actor's position.
 */
using UnityEngine;

public class ActorAISettings : MonoBehaviour
{

    [Tooltip("True if this is a boss character (ie. gang leader, assassin)")]
    public bool isBoss;

	/// <summary>
	/// Range limits the Inspector slider to 0–100, so a value of 100 is a certain chance, not a
	/// fraction of 1.
	/// </summary>
	[Range(0f, 100f)]
	[Tooltip("Percent chance for the AI to start with a powershield, this will not override other powershield settings if they have one turned on")]
	public float percentChanceToHavePowershield;

	[Tooltip("Can this actor have both a powershield and helmet?")]
	public bool canHavePowershieldAndHelmet;

    [Tooltip("If checked, this will try to stay in front of the nearest player (i.e. for gun enemies)")]
    public bool StayInFrontNearestPlayer;

    [Tooltip("The AI will attempt to stay near this target participant.  The idea here is that maybe there's a boss enemy that we want other AIs to stay near.")]
    public RRParticipant StayNearThisTarget;

    [Tooltip("When staying near a target, attempt to stay this many road nodes away (negative for behind)")]
    public int NumberOfRoadNodesToStayNearTarget;

    [Tooltip("AI will try to stay in their starting lane if this is checked")]
    public bool StayInLane;

    [Tooltip("When true, use the AlternatePathOverride setting instead of the mission setting")]
    public bool OverrideAlternatePathSetting;

    [Tooltip("Will override alternate path with this instead of using the mission setting and only if OverrideAlternatePathSetting is set")]
    public RRMission.AltRouteUseType AlternatePathOverride;

	/// <summary>
	/// Since 0 is the "no override" value, the slider's lower end cannot be used as a real attack
	/// speed.
	/// </summary>
	[Tooltip("This attack speed value will be used instead of mission difficulty setting.  A value of 1.5 is easy, 0.5 is very hard, and 0 means not override.")]
	[Range(0f, 1.5f)]
	public float AttackSpeedOverride;
	
    [Tooltip("When true, this AI has infinite ammo.")]
    public bool InfiniteAmmo;

    [Tooltip("When true, will not lower mass on this actor when pushing against them.")]
    public bool CannotBePushed;

    [Tooltip("When true, this Ai can dodge attacks that are typically unblockable")]
    public bool CanDodgeUnblockableWeapons;

	[Tooltip("For bug purposes only. Just leave it on standard unless you want to test something specific. It has no effect on player-controlled actors")]
	public AIBikeController.AIType debugAIMode = AIBikeController.AIType.Standard;

	/// <summary>
	/// Unity applies Range to each array element. The array index is the number of consecutive
	/// hits, so with the defaults two hits in a row give an 80% deflect chance.
	/// </summary>
	[Range(0f, 100f)]
	[Tooltip("Percent chance for the AI to deflect any given attack.  Each element in the array is the chance to deflect after that many consecutive hits")]
	public float[] chanceToDeflectAttackPerHitPercent = { 0f, 10f, 80f, 95f };

    [Tooltip("Percent chance for the AI to kick")]
    [Range(0f, 100f)]
    public float percentChanceToKick = 5f;

    [Tooltip("Percent chance for the AI to kick, in a kicking zone")]
    [Range(0f, 100f)]
    public float percentChanceZoneKick = 65f;

    [Tooltip("If this AI has a pipebomb, this will be his pipe bomb attack speed")]
    public float TimeBetweenPipebombAttacks = 2f;

	/// <summary>
	/// Unity stores enums by their integer value, so these explicit numbers keep saved data tied to
	/// the same member if entries are reordered.
	/// </summary>
	public enum MetaGang
	{
		NONE = 0,
		POLICE = 1,
		SWAT = 2,
		GANG_YELLOW = 3,
		GANG_RED = 4,
		GANG_BLUE = 5
	}

    private void OnValidate()
    {
    }

    /// <summary>
    /// Unity calls this in the editor only. The icon sits 0.2 units behind the actor along its
    /// forward axis, and subclasses may override it.
    /// </summary>
    protected virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position - transform.forward * 0.2f, "battleIcon.png");
    }
}
