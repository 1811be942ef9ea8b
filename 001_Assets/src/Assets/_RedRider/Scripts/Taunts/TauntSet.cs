using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// The taunts a voice can play for one trigger. <see cref="ActorTauntSet"/> and <see cref="CarTauntSet"/> name their triggers.
/// </summary>
[Serializable]
public abstract class TauntSet<TTrigger> where TTrigger : struct, Enum
{
	[SerializeField]
	private TTrigger trigger;
	public TTrigger Trigger
	{
		get { return trigger; }
	}

	[SerializeField]
	private bool overrideGlobalTriggerFrequency;
	public bool OverrideGlobalTriggerFrequency
	{
		get { return overrideGlobalTriggerFrequency; }
	}

	[SerializeField]
	[Range( TauntDataContainer.MinFrequency, TauntDataContainer.MaxFrequency )]
	private int localTriggerFrequency = TauntDataContainer.MaxFrequency;
	public int LocalTriggerFrequency
	{
		get { return localTriggerFrequency; }
	}

	[SerializeField]
	protected List<Taunt> taunts;
	public ReadOnlyCollection<Taunt> Taunts
	{
		get;
		private set;
	}

	public int SumOfFrequencies
	{
		get;
		private set;
	}

	protected TauntSet( TTrigger trigger )
	{
		this.trigger = trigger;
		taunts = new List<Taunt>();
		OnEnable();
	}

	public void OnEnable()
	{
		if( taunts == null )
		{
			taunts = new List<Taunt>();
		}
		taunts.RemoveAll( t => t == null );
		Taunts = taunts.AsReadOnly();

		int sum = 0;
		for( int iTaunt = 0; iTaunt < taunts.Count; iTaunt++ )
		{
			sum += taunts[iTaunt].RelativeFrequency;
		}
		SumOfFrequencies = sum;
	}
}
