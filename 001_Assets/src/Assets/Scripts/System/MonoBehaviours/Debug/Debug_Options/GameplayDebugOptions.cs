/*
 * Adds a "Debug Options" panel to the RRDebug GUI that can spawn an extra player and can toggle or
 * show RRDebug's public static properties. The static constructor registers DrawGUI, which lays
 * the panel out with GUILayout calls.
 */
using UnityEngine;
using BradaNo.Tools;
using System.Reflection;

[RRDebug.GUI.EntryAttribute]
public static class GameplayDebugOptions
{
	#region Static Functions	
	
	static GameplayDebugOptions()
	{
		// Outside the editor and debug builds nothing is registered, so the panel never appears.
		if (!RRDebug.IsEditorOrDebugBuild) return;
		RRDebug.GUI.RegisterOnGUI(DrawGUI, "Debug Options");
	}
	
	#endregion
	
	#region Private Functions
	
	private static void DrawGUI()
	{
		// Player creation
		if (GUILayout.Button("Add Player"))
		{
			GarageDataContainer garageData = Manager<RROverseer>.Instance.GarageData;
			var player = new RRPlayer();
			player.SetControlMethod(ControlMethod.Joystick);
			player.bikePrefab = garageData.SelectableBikes.Random().BikePrefab;
			// Rider and helmet come from the same randomly picked GarageRider, so they stay
			// paired, while the bike is picked separately.
			GarageRider rider = garageData.SelectableRiders.Random();
			player.riderPrefab = rider.RiderPrefab;
			player.helmetPrefab = rider.HelmetPrefab;
			RRGameMode.Current.AddPlayer(player);
		}
		
		// Flags
		PropertyInfo[] staticPropInfos = typeof(RRDebug).GetProperties(BindingFlags.Public | BindingFlags.Static);
		foreach (PropertyInfo pi in staticPropInfos)
		{
			// If it's a boolean, draw a button to toggle it.
			if (pi.PropertyType != typeof(bool)) continue;
			if (GUILayout.Button("Toggle: " + pi.Name))
			{
				// Static properties take a null target, and the button writes back the negated
				// value.
				var newflagvalue = !(bool) pi.GetValue(null, null);
				pi.SetValue(null, newflagvalue, null);
			}
		}
		
		// Properties
		foreach (PropertyInfo pi in staticPropInfos)
		{
			// Draw all of the properties as labels.
			GUILayout.Label(pi.Name + ": " + pi.GetValue(null, null));
		}
	}

	#endregion
}
