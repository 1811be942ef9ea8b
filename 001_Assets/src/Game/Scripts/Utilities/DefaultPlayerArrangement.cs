/*
 * Stores up to four players' control methods in PlayerPrefs under the keys RRPlayer0_ControlMethod
 * to RRPlayer3_ControlMethod. The loaded or saved list is cached in a static field, which
 * PlayerControls exposes read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using BradaNo.Tools;

public static class DefaultPlayerArrangement
{
	public const string playerPrefKeyTemplate = "RRPlayer{0}_ControlMethod";

	private static List<ControlMethod> playerControls;
	public static ReadOnlyCollection<ControlMethod> PlayerControls
	{
		get
		{
			if (playerControls == null)
			{
				playerControls = GetPlayerControlsFromPlayerPrefs();
			}
			return playerControls.AsReadOnly();
		}
	}

	public static List<ControlMethod> GetPlayerControlsFromPlayerPrefs()
	{
		List<ControlMethod> results = new List<ControlMethod>(4);
		for (int i = 0; i < 4; i++)
		{
			string prefKey = string.Format(playerPrefKeyTemplate, i);
			if (PlayerPrefs.HasKey(prefKey))
			{
				ControlMethod controlMethod;
				try
				{
					controlMethod = (ControlMethod)Enum.Parse(typeof(ControlMethod), PlayerPrefs.GetString(prefKey));
				}
				catch
				{
					// An unparseable value becomes MouseAndKeyboard and is written back, so later
					// loads can parse it.
					controlMethod = ControlMethod.MouseAndKeyboard;
					PlayerPrefs.SetString(prefKey, controlMethod.ToString());
				}
				results.Add(controlMethod);
			}
			else
			{
				// Reading stops at the first missing key, so with keys 0, 1 and 3 present only two
				// players load.
				break;
			}
		}

		//If there are no control schemes, default to keyboard if available, else joystick
		if (results.Count == 0)
		{
			// Guarantees at least one player.
			if (Application.platform.SupportsKeyboard())
			{
				results.Add(ControlMethod.MouseAndKeyboard);
			}
			else
			{
				results.Add(ControlMethod.Joystick);
			}
		}

		return results;
	}

	public static void SavePlayerControlsToPlayerPrefs(IList<ControlMethod> playerControls)
	{
		// The cache keeps every entry, but only the first four are saved, and keys past the list's
		// length are deleted.
		DefaultPlayerArrangement.playerControls = playerControls.ToList();
		for (int i = 0; i < 4; i++)
		{
			string prefKey = string.Format(playerPrefKeyTemplate, i);
			if (i < playerControls.Count)
			{
				PlayerPrefs.SetString(prefKey, playerControls[i].ToString());
			}
			else
			{
				PlayerPrefs.DeleteKey(prefKey);
			}
		}
	}
}
