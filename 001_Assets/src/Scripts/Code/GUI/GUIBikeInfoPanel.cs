using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Stores information about how bike stats are displayed.
/// </summary>
public class GUIBikeInfoPanel : MonoBehaviour
{
	/// <summary>
	/// Captures information about how a bike stat is captured from the bike attributes and how it's displayed.
	/// </summary>
	class BikeStat
	{
		public readonly string name;
		public readonly Func<RRBikeAttributes, float> value;
		public readonly GUIPlainStat statDisplay;

		bool isInit;

		/// <summary>
		/// Clones the template under the template's own parent, so the grid lays the clone out
		/// alongside the others.
		/// </summary>
		public BikeStat(string name, GUIPlainStat statTemplate, Func<RRBikeAttributes, float> value)
		{
			this.name = name;
			this.value = value;

			GameObject statDisplayOb = NGUITools.AddChild(statTemplate.transform.parent.gameObject, statTemplate.gameObject);
			statDisplay = statDisplayOb.GetComponent<GUIPlainStat>();
		}

		public void UpdateDisplay(RRBikeAttributes bikeAttributes)
		{
			float newValue = value(bikeAttributes);

			// The first update initializes the display with name and value; later updates only set
			// the value.
			if (!isInit)
			{
				statDisplay.Initialize(name, newValue);
				isInit = true;
			}
			else
				statDisplay.SetValue(newValue);
		}
	}

	[SerializeField]
	UILabel bikeNameLabel;
	[SerializeField]
	GUIPlainStat statTemplate;
	[SerializeField]
	UIGrid statGrid;

	[SerializeField]
	GUIAnimator guiAnimator;

	public GUIAnimator GUIAnimator { get { return guiAnimator; } }

	// created on first call to SetDisplayedBike
	BikeStat[] bikeStats;

	/// <summary>
	/// Sets the displayed bike to the bike from the provided bike attributes.
	/// </summary>
	public void SetDisplayedBike(RRBikeAttributes bikeAttributes)
	{
		// Initialize does its work only on the first call, so the stat list and its clones are
		// built once.
		Initialize(); // For some reason, the title gets cut off if we set the name before initializing.

		bikeNameLabel.text = bikeAttributes.Name;
		for (int i = 0; i < bikeStats.Length; i++)
			bikeStats[i].UpdateDisplay(bikeAttributes);
	}

	bool isInitialized;

	void Initialize()
	{
		if (isInitialized)
			return;
		isInitialized = true;

		// Each lambda maps a raw stat onto 0..1. Acceleration boost 500 gives 0 and 1200 gives 1,
		// because (1200 - 500) / 700 = 1. Max speed covers 5..200, nitro 2..100 and steering
		// 30..65; values outside those ranges fall outside 0..1.
		List<BikeStat> bikeStatList = new List<BikeStat>(new BikeStat[] {
			new BikeStat(I2.Loc.ScriptLocalization.GUI_Stats.VehicleAcceleration, statTemplate, bikeAttributes => (bikeAttributes.bikeProfileForPlayer.PlayerAccelerationBoost - 500) / 700),
		});
		// Max speed is left out in online mode. The list is built once, so whichever mode is
		// active at the first call decides this.
		if (!OnlineMultiplayerController.onlineModeOn)
			bikeStatList.Add(new BikeStat(I2.Loc.ScriptLocalization.GUI_Stats.VehicleMaxSpeed, statTemplate, bikeAttributes => (bikeAttributes.bikeProfileForPlayer.PlayerMaxSpeed - 5) / 195));
		bikeStatList.Add(new BikeStat(I2.Loc.ScriptLocalization.GUI_Stats.VehicleBoost, statTemplate, bikeAttributes => (bikeAttributes.bikeProfileForPlayer.PlayerMaxSpeedNitroSupplement - 2) / 98));
		bikeStatList.Add(new BikeStat(I2.Loc.ScriptLocalization.GUI_Stats.VehicleSteering, statTemplate, bikeAttributes => (bikeAttributes.bikeProfileForPlayer.PlayerSteerMultiplier - 30) / 35));
		bikeStats = bikeStatList.ToArray();

		// Hidden only after all clones exist, because clones copy the template's active state.
		statTemplate.gameObject.SetActive(false);

		statGrid.Reposition();
	}
}
