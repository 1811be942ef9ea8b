using System;

/// <summary>
/// The taunts a car voice can play for one trigger.
/// </summary>
[Serializable]
public class CarTauntSet : TauntSet<CarTauntSet.TriggerType>
{
	public enum TriggerType
	{
		ActorNearby,
		CarActorCollision
	}

	public CarTauntSet( TriggerType trigger ) : base( trigger )
	{
	}
}
