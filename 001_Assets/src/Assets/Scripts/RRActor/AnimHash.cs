/*
 * Caches Animator parameter, state and tag hashes in static readonly fields, set once when the
 * class is first used, so callers can pass an int instead of a string that would be hashed on
 * every call. Each hash depends only on its string literal, which must match the Animator
 * Controller name exactly. Several field names differ from the strings they hash, so search by the
 * literal.
 */
using UnityEngine;

// Cache hashes of animation state names and parameters
public static class AnimHash
{
	// triggers
	public static readonly	int DropDroppableWeaponL		= Animator.StringToHash( "DropDroppableWeaponL" );
	/// <summary>
	/// Together with DropDroppableWeaponL, these hash names with an L or R suffix, separate from
	/// the plain "DropDroppable" at DropDroppableTrigger.
	/// </summary>
	public static readonly	int DropDroppableWeaponR		= Animator.StringToHash( "DropDroppableWeaponR" );
	
	/// <summary>
	/// The field has a Float suffix that "BikeSpeed" lacks. A hash carries no type; the caller's
	/// choice of SetFloat, SetBool or SetTrigger decides how it is used.
	/// </summary>
	public static readonly	int BikeSpeedFloat			= Animator.StringToHash( "BikeSpeed" );
	public static readonly	int BikeStopped				= Animator.StringToHash( "BikeStopped" );
	public static readonly	int ChopperStyleFloat		= Animator.StringToHash( "ChopperStyle" );
	public static readonly	int RightSideTrigger		= Animator.StringToHash( "RightSide" );
	public static readonly	int LeftSideTrigger			= Animator.StringToHash( "LeftSide" );
	public static readonly	int InFrontTrigger			= Animator.StringToHash( "InFront" );
	public static readonly	int InBackTrigger			= Animator.StringToHash( "InBack" );
	/// <summary>
	/// This hashes "Kick" with a capital K. tagHashKick hashes "kick", a different string, so the
	/// two ints are not interchangeable.
	/// </summary>
	public static readonly	int KickTrigger				= Animator.StringToHash( "Kick" );
	public static readonly	int KickSlowTrigger			= Animator.StringToHash( "KickSlow" );
	public static readonly	int HighAttackTrigger		= Animator.StringToHash( "HighAttack" );
	public static readonly	int StabStunBatonTrigger	= Animator.StringToHash( "StabStunBaton" );
	public static readonly	int DeflectTrigger			= Animator.StringToHash( "Deflect" );
	public static readonly	int CrouchTrigger			= Animator.StringToHash( "Crouch" );
	/// <summary>
	/// The hashed name is "DoHeadSlam", with a prefix that the field name drops.
	/// </summary>
	public static readonly	int HeadSlamTrigger			= Animator.StringToHash( "DoHeadSlam" );
	public static readonly	int GrabTrigger				= Animator.StringToHash( "Grab" );
	public static readonly	int GrabAttemptFailedTrigger= Animator.StringToHash( "GrabAttemptFailed" );
	public static readonly	int GrabHeldTrigger			= Animator.StringToHash( "GrabHeld" );
	/// <summary>
	/// The field says GrabReleased, but the string is "ReleaseGrab". GetReleasedFromGrabTrigger
	/// below hashes a third, separate name.
	/// </summary>
	public static readonly	int GrabReleasedTrigger		= Animator.StringToHash( "ReleaseGrab" );
	
	/// <summary>
	/// Here too the word order flips between field and string: OnlineKick hashes "KickOnline", and
	/// OnlineAttack hashes "AttackOnline".
	/// </summary>
	public static readonly	int OnlineKickBool			= Animator.StringToHash( "KickOnline" );
	public static readonly	int OnlineAttackBool		= Animator.StringToHash( "AttackOnline" );
	
	/// <summary>
	/// Four speed tiers, each with its own hash. The HighAttack state names at the end reuse the
	/// same tier words with side suffixes, such as "HighAttackSlowR", which are different strings.
	/// </summary>
	public static readonly	int FastWeaponTrigger			= Animator.StringToHash( "FastWeapon" );
	public static readonly	int SlowWeaponTrigger			= Animator.StringToHash( "SlowWeapon" );
	public static readonly	int VerySlowWeaponTrigger		= Animator.StringToHash( "VerySlowWeapon" );
	public static readonly	int SlowestWeaponTrigger		= Animator.StringToHash( "SlowestWeapon" );
	
	public static readonly	int GunKickBackTrigger				= Animator.StringToHash( "GunKickBack" );
	public static readonly	int CockShotgunTrigger				= Animator.StringToHash( "CockShotgun" );
	public static readonly	int CockGrenadeLauncherTrigger		= Animator.StringToHash( "CockGrenadeLauncher" );
	public static readonly	int AttachStickyBombTrigger			= Animator.StringToHash( "AttachStickyBomb" );
	public static readonly	int HoldDroppableTrigger			= Animator.StringToHash( "HoldDroppable" );
	public static readonly	int DropDroppableTrigger			= Animator.StringToHash( "DropDroppable" );

	/// <summary>
	/// This hashes only "Horizontal", so renaming the Animator parameter to match the field name
	/// would stop it matching.
	/// </summary>
	public static readonly 	int HorizontalLeanFloat			= Animator.StringToHash( "Horizontal" );
	public static readonly 	int CounterLeanFloat			= Animator.StringToHash( "CounterLean" );
	public static readonly	int GetAttackedHeadTrigger		= Animator.StringToHash( "AttackedHead" );
	/// <summary>
	/// The mixed case and underscore in "AttackedHead_smallReaction" are part of the hashed string
	/// and must be kept exactly.
	/// </summary>
	public static readonly	int GetAttackedHeadTriggerSmallreaction		= Animator.StringToHash( "AttackedHead_smallReaction" );
	public static readonly	int GetAttackedBodyTrigger		= Animator.StringToHash( "AttackedBody" );
	public static readonly	int GetShotTrigger				= Animator.StringToHash( "GetShot" );
	/// <summary>
	/// This hashes "Kicked", not "GetKicked". DeflectedTrigger below likewise hashes
	/// "AttackDeflected".
	/// </summary>
	public static readonly	int GetKickedTrigger			= Animator.StringToHash( "Kicked" );
	public static readonly	int GetElectrocutedTrigger		= Animator.StringToHash( "GetElectrocuted" );

	public static readonly 	int LookingBehindBool			= Animator.StringToHash( "LookingBehind" );
	public static readonly	int GetGrabbedTrigger			= Animator.StringToHash( "GetGrabbed" );
	public static readonly	int GetHeadSlammedTrigger		= Animator.StringToHash( "GetHeadSlammed" );
	public static readonly	int GetReleasedFromGrabTrigger	= Animator.StringToHash( "GetReleasedFromGrab" );
	public static readonly	int BreakGrabTrigger			= Animator.StringToHash( "BreakGrab" );
	public static readonly	int DeflectedTrigger			= Animator.StringToHash( "AttackDeflected" );
	/// <summary>
	/// The string is "AttackDeflectedPartial", the "AttackDeflected" name plus a suffix, and it
	/// hashes separately from it.
	/// </summary>
	public static readonly	int DeflectedPartialTrigger			= Animator.StringToHash( "AttackDeflectedPartial" );
	public static readonly	int FlinchFromShotSmallTrigger	= Animator.StringToHash( "FlinchFromShotSmall" );
	public static readonly	int FlinchFromShotBigTrigger	= Animator.StringToHash( "FlinchFromShotBig" );
	public static readonly	int JostleForwardTrigger		= Animator.StringToHash( "JostleForward" );
	public static readonly	int LandFromJumpTrigger			= Animator.StringToHash( "LandFromJump" );
	/// <summary>
	/// StandOnBike sits among triggers but has a Bool suffix; its use depends on the setter the
	/// caller picks.
	/// </summary>
	public static readonly	int StandOnBikeBool				= Animator.StringToHash( "StandOnBike" );
	
	public static readonly	int GrabBrokenTrigger			= Animator.StringToHash( "GrabBroken" );
	public static readonly	int RespawnTrigger				= Animator.StringToHash( "Respawn" );
	
	public static readonly	int DrawWeaponFromBackTrigger		= Animator.StringToHash( "DrawWeaponFromBack" );
	public static readonly	int DrawWeaponFromLeftHipTrigger	= Animator.StringToHash( "DrawWeaponFromLeftHip" );
	public static readonly	int DrawWeaponFromRightHipTrigger	= Animator.StringToHash( "DrawWeaponFromRightHip" );
	public static readonly	int DrawWeaponFromBikeTrigger		= Animator.StringToHash( "DrawWeaponFromBike" );
	
	
	// bools
	public static readonly	int AimingGunBool				= Animator.StringToHash( "AimingGun" );
	
	// floats
	public static readonly	int GunAimXFloat				= Animator.StringToHash( "AimX" );
	public static readonly	int GunAimYFloat				= Animator.StringToHash( "AimY" );
	/// <summary>
	/// This is listed with the floats but has a Bool suffix; again, the caller's setter decides how
	/// it is read.
	/// </summary>
	public static readonly	int AimOnLeftHemiBool			= Animator.StringToHash( "AimOnLeftHemi" );
	
	
	/// <summary>
	/// These are tag names, not parameters. StringToHash on a tag gives the same int as
	/// AnimatorStateInfo.tagHash, so they can be compared with a state's tag.
	/// </summary>
	public static readonly	int tagHashWeaponSwing			= Animator.StringToHash( "weaponSwing" ); 
	public static readonly	int tagHashKick					= Animator.StringToHash( "kick" ); 



	// Attack
	public static readonly int HighAttackFastR				= Animator.StringToHash( "HighAttackFastR" );
	/// <summary>
	/// State names for a side and speed tier. A bare state name hashes to
	/// AnimatorStateInfo.shortNameHash, not fullPathHash, so compare them against that.
	/// </summary>
	public static readonly int HighAttackFastL				= Animator.StringToHash( "HighAttackFastL" );

	public static readonly int HighAttackSlowR				= Animator.StringToHash( "HighAttackSlowR" );
	public static readonly int HighAttackSlowL				= Animator.StringToHash( "HighAttackSlowL" );

	public static readonly int HighAttackVerySlowR			= Animator.StringToHash( "HighAttackVerySlowR" );
	public static readonly int HighAttackVerySlowL			= Animator.StringToHash( "HighAttackVerySlowL" );

	public static readonly int HighAttackSlowestR			= Animator.StringToHash( "HighAttackSlowestR" );
	public static readonly int HighAttackSlowestL			= Animator.StringToHash( "HighAttackSlowestL" );

	/// <summary>
	/// Only the VerySlow tier has Chopper variants here, again as an R and L pair.
	/// </summary>
	public static readonly int HighAttackVerySlowRChopper		= Animator.StringToHash( "HighAttackVerySlowRChopper" );
	public static readonly int HighAttackVerySlowLChopper		= Animator.StringToHash( "HighAttackVerySlowLChopper" );

}
