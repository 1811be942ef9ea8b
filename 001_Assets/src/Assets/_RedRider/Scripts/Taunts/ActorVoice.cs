using System;
using System.Collections.Generic;

/// <summary>
/// A voice that an actor (rider) uses (chosen by ID), with one taunt set for each trigger.
/// </summary>
[Serializable]
public class ActorVoice : Voice<ActorTauntSet.TriggerType, ActorTauntSet>
{
	public ActorVoice( int id, string name = null )
	{
		this.id = id;
		this.name = string.IsNullOrEmpty( name ) ? "New Voice " + id : name;
		tauntSets = new List<ActorTauntSet>();
		OnEnable();
	}

	public void AddTauntSet( ActorTauntSet tauntSet )
	{
		tauntSets.RemoveAll( ts => ts.Trigger == tauntSet.Trigger );
		tauntSets.Add( tauntSet );
		OnEnable();
	}

	protected override ActorTauntSet EmptySet( ActorTauntSet.TriggerType trigger )
	{
		return new ActorTauntSet( trigger );
	}
}
