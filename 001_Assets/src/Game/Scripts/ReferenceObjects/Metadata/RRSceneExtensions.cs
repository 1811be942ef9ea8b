/*
 * Maps RRScene values to Unity scene names and to localized display names, and groups them into
 * menu, gameplay and known sets. Each set is built on first read and then cached in a static
 * field. GetCurrent and IsCurrent find the active scene by comparing Unity's active scene name
 * with GetName, so a value that GetName cannot map never matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public static class RRSceneExtensions
{
	/// <summary>
	/// Unity scene names returned by GetName; some differ from the enum spelling, e.g.
	/// RagingPlateaus maps to "Raging Plateaus".
	/// </summary>
	private const string Empty = "Empty";
	private const string MainMenu = "Main Menu";
	private const string Garage = "Garage";
	private const string DevilsBridge = "Devil's Bridge";
	private const string RidgeRampage = "Ridge Rampage";
	private const string ImminentDeath = "Imminent Death";
	private const string DevilsCave = "Devil's Cave";
	private const string Thundersnow = "Thundersnow";
	private const string RagingPlateau = "Raging Plateaus";
	private const string FullSpectrumHighway = "Full Spectrum Highway";
	private const string AmericasRuins = "America's Ruins";
	private const string OpeningSplash = "Opening Splash";

	/// <summary>
	/// Each stays null until its property first builds it, and is reused after that.
	/// </summary>
	private static ReadOnlyCollection<RRScene> menuScenes, gameplayScenes, knownScenes;

	public static ReadOnlyCollection<RRScene> MenuScenes
	{
		get
		{
			// A fixed list of the four non-gameplay scenes that count as menus; Unknown is in
			// neither this set nor the gameplay set.
			if (menuScenes == null)
			{
				List<RRScene> menuScenesList = new List<RRScene>();
				menuScenesList.Add(RRScene.Empty);
				menuScenesList.Add(RRScene.MainMenu);
				menuScenesList.Add(RRScene.Garage);
				menuScenesList.Add(RRScene.OpeningSplash);
				menuScenes = new ReadOnlyCollection<RRScene>(menuScenesList);
			}
			return menuScenes;
		}
	}

	public static ReadOnlyCollection<RRScene> GameplayScenes
	{
		get
		{
			if (gameplayScenes == null)
			{
				RRScene[] allValues = (RRScene[])Enum.GetValues(typeof(RRScene));
				// Every enum value minus Unknown and the four menu scenes, kept in enum value
				// order, so any value added to RRScene becomes a gameplay scene without changes
				// here.
				IEnumerable<RRScene> gameplayScenesEnumerable = allValues.Except(new RRScene[] { RRScene.Unknown, RRScene.Empty, RRScene.MainMenu, RRScene.Garage, RRScene.OpeningSplash });
				List<RRScene> gameplayScenesList = new List<RRScene>(allValues.Length);
				gameplayScenesList.AddRange(gameplayScenesEnumerable);
				gameplayScenes = new ReadOnlyCollection<RRScene>(gameplayScenesList);
			}
			return gameplayScenes;
		}
	}

	public static ReadOnlyCollection<RRScene> KnownScenes
	{
		get
		{
			if (knownScenes == null)
			{
				RRScene[] allValues = (RRScene[])Enum.GetValues(typeof(RRScene));
				// Everything except Unknown, menu scenes included, so GetCurrent can return
				// MainMenu or Garage.
				IEnumerable<RRScene> knownScenesEnumerable = allValues.Except(new RRScene[] { RRScene.Unknown });
				List<RRScene> knownScenesList = new List<RRScene>(allValues.Length);
				knownScenesList.AddRange(knownScenesEnumerable);
				knownScenes = new ReadOnlyCollection<RRScene>(knownScenesList);
			}
			return knownScenes;
		}
	}

	/// <summary>
	/// Converts the <see cref="RRScene"/> to the name used in Unity, based on the build settings.
	/// </summary>
	/// <param name="scene">This <see cref="RRScene"/></param>
	/// <returns>The Unity name of this scene, which may or may not be the same as the format used in Build Settings.</returns>
	public static string GetName(this RRScene scene)
	{
		// Unknown logs a warning and any unmapped value logs an error; both return null.
		switch (scene)
		{
			case RRScene.Empty: return Empty;
			case RRScene.MainMenu: return MainMenu;
			case RRScene.Garage: return Garage;
			case RRScene.DevilsBridge: return DevilsBridge;
			case RRScene.RidgeRampage: return RidgeRampage;
			case RRScene.ImminentDeath: return ImminentDeath;
			case RRScene.DevilsCave: return DevilsCave;
			case RRScene.Thundersnow: return Thundersnow;
			case RRScene.RagingPlateaus: return RagingPlateau;
			case RRScene.FullSpectrumHighway: return FullSpectrumHighway;
			case RRScene.AmericasRuins: return AmericasRuins;
			case RRScene.OpeningSplash: return OpeningSplash;
			case RRScene.Unknown:
				PDLogger.LogWarning("Attempting to get the name of an unknown scene. This probably indicates a bug.");
				return null;
			default:
				PDLogger.LogErrorFormat("Unimplemented {0}: {1}", scene.GetType(), scene);
				return null;
		}
	}

	/// <summary>
	/// Converts the <see cref="RRScene"/> to a user-friendly name.
	/// </summary>
	/// <param name="scene">This <see cref="RRScene"/></param>
	/// <returns>The user-frendly name of this scene.</returns>
	public static string GetDisplayName(this RRScene scene)
	{
		// Only gameplay scenes have localized names. Menu scenes and Unknown skip silently, and
		// any other value logs an error; all of these fall back to the enum identifier, e.g.
		// RRScene.MainMenu gives "MainMenu", not "Main Menu".
		switch (scene)
		{
			case RRScene.DevilsBridge: return I2.Loc.ScriptLocalization.Scene.DevilsBridge;
			case RRScene.RidgeRampage: return I2.Loc.ScriptLocalization.Scene.RidgeRampage;
			case RRScene.ImminentDeath: return I2.Loc.ScriptLocalization.Scene.ImminentDeath;
			case RRScene.DevilsCave: return I2.Loc.ScriptLocalization.Scene.DevilsCave;
			case RRScene.Thundersnow: return I2.Loc.ScriptLocalization.Scene.Thundersnow;
			case RRScene.RagingPlateaus: return I2.Loc.ScriptLocalization.Scene.RagingPlateau;
			case RRScene.FullSpectrumHighway: return I2.Loc.ScriptLocalization.Scene.FullSpectrumHighway;
			case RRScene.AmericasRuins: return I2.Loc.ScriptLocalization.Scene.AmericasRuins;
			case RRScene.Unknown:
			case RRScene.Empty:
			case RRScene.MainMenu:
			case RRScene.Garage:
			case RRScene.OpeningSplash:
				break;
			default:
				PDLogger.LogErrorFormat("Unimplemented {0}: {1}", scene.GetType(), scene);
				break;
		}
		return scene.ToString();
	}

	public static bool IsCurrent(this RRScene scene)
	{
		// For Unknown, GetName logs a warning and yields null.
		return SceneManager.GetActiveScene().name == scene.GetName();
	}

	public static bool IsMenu(this RRScene scene)
	{
		// A linear scan of the four menu scenes; Unknown and every gameplay scene return false.
		for (int i = 0; i < MenuScenes.Count; i++)
		{
			if (MenuScenes[i] == scene)
			{
				return true;
			}
		}
		return false;
	}

	public static string GetCurrentName()
	{
		Scene scene = SceneManager.GetActiveScene();
		string sceneName = scene.name;
		return sceneName;
	}

	public static RRScene GetCurrent()
	{
		// Returns the first known scene whose Unity name equals the active scene's name, or
		// Unknown when none match, as with a scene that GetName does not map.
		for (int i = 0; i < KnownScenes.Count; i++)
		{
			string currentName = GetCurrentName();
			if (KnownScenes[i].GetName() == currentName)
			{
				return KnownScenes[i];
			}
		}

		return RRScene.Unknown;
	}
}
