/*
 * Builds I2 localization term keys from numbers and looks them up. Each mission field has a Term
 * method that only formats the key and a matching method that passes that key to
 * ScriptLocalization.Get.
 */
using System.Globalization;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Utility functionality for managing and interacting with localized content.
/// </summary>
public static class LocalizationUtility
{
	public static string GetOrdinal(this int number)
	{
		// "00" pads to at least two digits: 3 gives "Misc/Ordinal/Ordinal03", 12 gives
		// "Ordinal12", and 123 stays "Ordinal123".
		string term = string.Format("Misc/Ordinal/Ordinal{0:00}", number);
		return ScriptLocalization.Get(term);
	}

	public static string GetMissionNameTerm(int missionID)
	{
		// "000" pads to three digits: mission 7 gives "Missions/MissionNames/Name007".
		string keyAndValue = string.Format("Missions/MissionNames/Name{0:000}", missionID);
		return keyAndValue;
	}
	
	public static string GetMissionName(int missionID)
	{
		string missionName;
		{ //misName00
			string term = GetMissionNameTerm(missionID);
			// The result is whatever the lookup returns, with no fallback text.
			missionName = ScriptLocalization.Get(term);
		}
		return missionName;
	}

	public static string GetMissionDescShortTerm(int missionID)
	{
		string keyAndValue = string.Format("Missions/Descriptions/DescShort{0:000}", missionID);
		return keyAndValue;
	}
	
	public static string GetMissionDescShort(int missionID)
	{
		string missionShort;
		{ //misShort00
			string term = GetMissionDescShortTerm(missionID);
			missionShort = ScriptLocalization.Get(term);
		}
		return missionShort;
	}

	public static string GetMissionDescLongTerm(int missionID)
	{
		string keyAndValue = string.Format("Missions/Descriptions/DescLong{0:000}", missionID);
		return keyAndValue;
	}
	
	public static string GetMissionDescLong(int missionID)
	{
		string missionShort;
		{ //misLong00
			string term = GetMissionDescLongTerm(missionID);
			missionShort = ScriptLocalization.Get(term);
		}
		return missionShort;
	}
	
	/// <summary>
	/// GetCultureInfo throws CultureNotFoundException if the current language code is not a
	/// recognised culture name.
	/// </summary>
	public static CultureInfo CurrentCultureInfo 	{ get { return CultureInfo.GetCultureInfo( LocalizationManager.CurrentLanguageCode ); } }
}
