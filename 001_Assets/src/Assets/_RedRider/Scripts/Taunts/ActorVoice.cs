using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// A voice that an actor (rider) uses (chosen by ID), with one taunt set for each trigger.
/// </summary>
[Serializable]
public class ActorVoice
{
	[SerializeField]
	private int id;
	public int ID
	{
		get { return id; }
	}

	[SerializeField]
	private string name;

	[SerializeField]
	private List<ActorTauntSet> tauntSets;
	public ReadOnlyCollection<ActorTauntSet> TauntSets
	{
		get;
		private set;
	}

	public Dictionary<ActorTauntSet.TriggerType, ActorTauntSet> TauntSetsDict
	{
		get;
		private set;
	}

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

	/// <summary>
	/// Builds the trigger lookup; every trigger gets a set (an empty one if the voice has none for it).
	/// </summary>
	public void OnEnable()
	{
		if( tauntSets == null )
		{
			tauntSets = new List<ActorTauntSet>();
		}
		TauntSets = tauntSets.AsReadOnly();

		TauntSetsDict = new Dictionary<ActorTauntSet.TriggerType, ActorTauntSet>();
		for( int iSet = 0; iSet < tauntSets.Count; iSet++ )
		{
			tauntSets[iSet].OnEnable();
			TauntSetsDict[tauntSets[iSet].Trigger] = tauntSets[iSet];
		}

		var triggers = (ActorTauntSet.TriggerType[])Enum.GetValues( typeof( ActorTauntSet.TriggerType ) );
		for( int iTrigger = 0; iTrigger < triggers.Length; iTrigger++ )
		{
			if( !TauntSetsDict.ContainsKey( triggers[iTrigger] ) )
			{
				TauntSetsDict[triggers[iTrigger]] = new ActorTauntSet( triggers[iTrigger] );
			}
		}
	}
}
