/*
 * Converts between quick-race trophies and zero-based finish positions, with Gold at 0, Silver at
 * 1 and Bronze at 2. None maps to int.MaxValue, and an unmapped trophy is logged and yields -1.
 */
using UnityEngine;

public static class TrophyUtility
{
	public static int RequiredPositionForTrophy(QuickRaceTrophy trophy)
	{
		switch(trophy)
		{
			case QuickRaceTrophy.Gold:
				return 0;

			case QuickRaceTrophy.Silver:
				return 1;

			case QuickRaceTrophy.Bronze:
				return 2;

			case QuickRaceTrophy.None:
				return int.MaxValue;

			default:
				BradaNo.Tools.Logging.PDLogger.LogErrorFormat("Unimplemented {0}: {1}", trophy.GetType(), trophy);
				return -1;
		}
	}

	public static QuickRaceTrophy GetTrophyFromPosition(int finishPosition)
	{
		if(finishPosition == 0)
			return QuickRaceTrophy.Gold;

		if(finishPosition == 1)
			return QuickRaceTrophy.Silver;

		if(finishPosition == 2)
			return QuickRaceTrophy.Bronze;

		// Any other position, including negatives and 3 or higher, gives None.
		return QuickRaceTrophy.None;
	}
}
