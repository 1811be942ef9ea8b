using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// A voice that a car uses (chosen by ID), with one taunt set for each trigger.
/// </summary>
[Serializable]
public class CarVoice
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
	private List<CarTauntSet> tauntSets;
	public ReadOnlyCollection<CarTauntSet> TauntSets
	{
		get;
		private set;
	}

	public Dictionary<CarTauntSet.TriggerType, CarTauntSet> TauntSetsDict
	{
		get;
		private set;
	}

	/// <summary>
	/// Builds the trigger lookup; every trigger gets a set (an empty one if the voice has none for it).
	/// </summary>
	public void OnEnable()
	{
		if( tauntSets == null )
		{
			tauntSets = new List<CarTauntSet>();
		}
		TauntSets = tauntSets.AsReadOnly();

		TauntSetsDict = new Dictionary<CarTauntSet.TriggerType, CarTauntSet>();
		for( int iSet = 0; iSet < tauntSets.Count; iSet++ )
		{
			tauntSets[iSet].OnEnable();
			TauntSetsDict[tauntSets[iSet].Trigger] = tauntSets[iSet];
		}

		var triggers = (CarTauntSet.TriggerType[])Enum.GetValues( typeof( CarTauntSet.TriggerType ) );
		for( int iTrigger = 0; iTrigger < triggers.Length; iTrigger++ )
		{
			if( !TauntSetsDict.ContainsKey( triggers[iTrigger] ) )
			{
				TauntSetsDict[triggers[iTrigger]] = new CarTauntSet( triggers[iTrigger] );
			}
		}
	}
}
