using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// A voice (chosen by ID) with one taunt set for each trigger. <see cref="ActorVoice"/> and <see cref="CarVoice"/> are its kinds.
/// </summary>
[Serializable]
public abstract class Voice<TTrigger, TSet> where TTrigger : struct, Enum where TSet : TauntSet<TTrigger>
{
	[SerializeField]
	protected int id;
	public int ID
	{
		get { return id; }
	}

	[SerializeField]
	protected string name;

	[SerializeField]
	protected List<TSet> tauntSets;
	public ReadOnlyCollection<TSet> TauntSets
	{
		get;
		private set;
	}

	public Dictionary<TTrigger, TSet> TauntSetsDict
	{
		get;
		private set;
	}

	/// <summary>
	/// The set a voice has for a trigger it has no taunts for.
	/// </summary>
	protected abstract TSet EmptySet( TTrigger trigger );

	/// <summary>
	/// Builds the trigger lookup; every trigger gets a set (an empty one if the voice has none for it).
	/// </summary>
	public void OnEnable()
	{
		if( tauntSets == null )
		{
			tauntSets = new List<TSet>();
		}
		TauntSets = tauntSets.AsReadOnly();

		TauntSetsDict = new Dictionary<TTrigger, TSet>();
		for( int iSet = 0; iSet < tauntSets.Count; iSet++ )
		{
			tauntSets[iSet].OnEnable();
			TauntSetsDict[tauntSets[iSet].Trigger] = tauntSets[iSet];
		}

		var triggers = (TTrigger[])Enum.GetValues( typeof( TTrigger ) );
		for( int iTrigger = 0; iTrigger < triggers.Length; iTrigger++ )
		{
			if( !TauntSetsDict.ContainsKey( triggers[iTrigger] ) )
			{
				TauntSetsDict[triggers[iTrigger]] = EmptySet( triggers[iTrigger] );
			}
		}
	}
}
