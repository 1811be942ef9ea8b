using System;

/// <summary>
/// The taunts an actor (rider) voice can play for one trigger.
/// </summary>
[Serializable]
public class ActorTauntSet : TauntSet<ActorTauntSet.TriggerType>
{
	public enum TriggerType
	{
		EnemyNearby,
		FriendlyNearby,
		OutgoingAttackLanded,
		OutgoingGrabAttempted,
		IncomingAttackLanded,
		FriendDied,
		EnemyDied,
		ActorDied,
		IncomingAttackDeflected,
		OutgoingAttackDeflected,
		OutgoingAttackDodged,
		IncomingAttackDodged,
		OutgoingCriticalLanded,
		PlayerWonMission,
		PlayerLostMission
	}

	public ActorTauntSet( TriggerType trigger ) : base( trigger )
	{
	}

	public void AddTaunt( Taunt taunt )
	{
		taunts.Add( taunt );
		OnEnable();
	}
}
