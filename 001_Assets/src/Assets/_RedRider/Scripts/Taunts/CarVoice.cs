using System;

/// <summary>
/// A voice that a car uses (chosen by ID), with one taunt set for each trigger.
/// </summary>
[Serializable]
public class CarVoice : Voice<CarTauntSet.TriggerType, CarTauntSet>
{
	protected override CarTauntSet EmptySet( CarTauntSet.TriggerType trigger )
	{
		return new CarTauntSet( trigger );
	}
}
