using UnityEngine;

#region 1-TAGAimAssightScripts

#region 1.1-TAGAimAssightTargetScripts

#region 1.1.1-TAGAimAssightGunTargetScript

/// <summary>
/// Gun targets don't get anything that's useful for players, but they might do it eventually;
/// right now they're just used for determining whether an enemy is in the vicinity of our player.
/// </summary>
public class TAGAimAssistGunTarget : TAGAimAssistTarget
{
}

#endregion

#region 1.1.2-TAGAimAssightGrapplingHookTargetScript

/// <summary>
/// Grapple points get additional aiming assightance from the player, which effectively makes the grapple hookd deviate towards
/// 'targets' that are near where this is aiming, are in the right direction, and also are close to our player.
/// </summary>
public class TAGAimAssistGrapplingHookTarget : TAGAimAssistTarget
{
}

#endregion

#endregion

#endregion
