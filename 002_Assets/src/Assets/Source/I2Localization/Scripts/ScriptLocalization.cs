/*
 * Exposes localization terms as static string properties, grouped into nested static classes by
 * key prefix, so callers write a member access instead of a key literal. Each getter passes one
 * fixed slash-separated key to Get and returns its result. A nested class name is its key prefix
 * with slashes replaced by underscores, such as Missions_Descriptions_Desert for keys under
 * Missions/Descriptions/Desert/. A property name is normally the key's last segment. The classes
 * share no state and need no call order, and the literal string in a getter is the only link from
 * a property to its term.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Missions
		{
			/// <summary>
			/// Keys directly under Missions/ are kept in this class. Every deeper prefix, such as
			/// Missions/Descriptions/, gets its own sibling class inside ScriptLocalization rather
			/// than a class nested in this one.
			/// </summary>
			public static string TimeTrialObjective
			{
				// Only a getter is declared, so the property is read-only and an assignment to it
				// does not compile.
				get
				{
					// Get receives this literal and nothing else, so the string alone decides
					// which term is fetched. Changing one character asks for a different term, and
					// the compiler cannot notice because the key is an ordinary string.
					return Get("Missions/TimeTrialObjective");
				}
			}

			/// <summary>
			/// No backing field stores the result, so each read of the property makes a fresh Get
			/// call. Code that reads it on every frame makes one call per read.
			/// </summary>
			public static string TimeTrialWin
			{
				get
				{
					// The result of Get is returned unchanged, with no formatting, trimming or
					// placeholder filling done here. Callers that need values inserted must do
					// that on the returned string.
					return Get("Missions/TimeTrialWin");
				}
			}
		}

		/// <summary>
		/// Holds keys under Missions/Descriptions/. The Default entries come in Long and Short
		/// pairs that share a stem, such as DefaultRaceLong and DefaultRaceShort. Nothing links the
		/// two members of a pair, so a caller chooses the variant by choosing the property.
		/// </summary>
		public static class Missions_Descriptions
		{
			/// <summary>
			/// Both the property and its key read DefaultAttact, whereas the matching entry in
			/// Missions_MissionNames reads DefaultAttract. Code that joins a name to its
			/// description by stem must map these two strings by hand.
			/// </summary>
			public static string DefaultAttactLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultAttactLong");
				}
			}

			public static string DefaultAttactShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultAttactShort");
				}
			}

			/// <summary>
			/// The escort descriptions split into Timer and Zone variants, each with a Long and a
			/// Short form, giving four keys. Missions_MissionNames has DefaultEscortTimer and
			/// DefaultEscortZone to match them.
			/// </summary>
			public static string DefaultEscortTimerLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultEscortTimerLong");
				}
			}

			public static string DefaultEscortTimerShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultEscortTimerShort");
				}
			}

			public static string DefaultEscortZoneLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultEscortZoneLong");
				}
			}

			public static string DefaultEscortZoneShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultEscortZoneShort");
				}
			}

			public static string DefaultRaceLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultRaceLong");
				}
			}

			public static string DefaultRaceShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultRaceShort");
				}
			}

			/// <summary>
			/// Here the stem reads Envrion in both the property and the key, while the name entry
			/// in Missions_MissionNames is DefaultTakedownEnviron. As with DefaultAttact, pairing
			/// by stem needs an explicit mapping for this entry.
			/// </summary>
			public static string DefaultTakedownEnvrionLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownEnvrionLong");
				}
			}

			public static string DefaultTakedownEnvrionShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownEnvrionShort");
				}
			}

			public static string DefaultTakedownFriendsLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownFriendsLong");
				}
			}

			public static string DefaultTakedownFriendsShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownFriendsShort");
				}
			}

			public static string DefaultTakedownLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownLong");
				}
			}

			public static string DefaultTakedownShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTakedownShort");
				}
			}

			public static string DefaultTimeTrialLong
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTimeTrialLong");
				}
			}

			public static string DefaultTimeTrialShort
			{
				get
				{
					return Get("Missions/Descriptions/DefaultTimeTrialShort");
				}
			}

			/// <summary>
			/// This is the only key in the class that contains a space, DescShort HotFuzz. An
			/// identifier cannot hold a space, so the property uses an underscore instead, but the
			/// key must keep the space to reach the same term. The same word appears as HotFuzz in
			/// Missions_MissionNames_Desert.
			/// </summary>
			public static string DescShort_HotFuzz
			{
				get
				{
					return Get("Missions/Descriptions/DescShort HotFuzz");
				}
			}

			/// <summary>
			/// The numbered members start here. Only Short forms exist, with no Long counterpart,
			/// and the numbers rise with gaps. Each number is fixed inside its key, so choosing a
			/// description from a number known only at run time needs a switch or table outside
			/// this class.
			/// </summary>
			public static string DescShort005
			{
				get
				{
					// Every DescShort number has a NameNNN partner in Missions_MissionNames, here
					// Name005. Showing both together means reading both properties.
					return Get("Missions/Descriptions/DescShort005");
				}
			}

			public static string DescShort007
			{
				get
				{
					return Get("Missions/Descriptions/DescShort007");
				}
			}

			public static string DescShort060
			{
				get
				{
					return Get("Missions/Descriptions/DescShort060");
				}
			}

			public static string DescShort062
			{
				get
				{
					return Get("Missions/Descriptions/DescShort062");
				}
			}

			public static string DescShort147
			{
				get
				{
					return Get("Missions/Descriptions/DescShort147");
				}
			}

			public static string DescShort186
			{
				get
				{
					return Get("Missions/Descriptions/DescShort186");
				}
			}

			public static string DescShort195
			{
				get
				{
					return Get("Missions/Descriptions/DescShort195");
				}
			}

			public static string DescShort201
			{
				get
				{
					return Get("Missions/Descriptions/DescShort201");
				}
			}

			public static string DescShort204
			{
				get
				{
					return Get("Missions/Descriptions/DescShort204");
				}
			}

			public static string DescShort206
			{
				get
				{
					return Get("Missions/Descriptions/DescShort206");
				}
			}

			public static string DescShort207
			{
				get
				{
					return Get("Missions/Descriptions/DescShort207");
				}
			}

			public static string DescShort208
			{
				get
				{
					return Get("Missions/Descriptions/DescShort208");
				}
			}

			public static string DescShort210
			{
				get
				{
					return Get("Missions/Descriptions/DescShort210");
				}
			}

			/// <summary>
			/// From 215 to 231 the numbers are nearly consecutive, but 218, 219 and 222 are absent.
			/// Any caller-side mapping from number to property must skip those values.
			/// </summary>
			public static string DescShort215
			{
				get
				{
					return Get("Missions/Descriptions/DescShort215");
				}
			}

			public static string DescShort216
			{
				get
				{
					return Get("Missions/Descriptions/DescShort216");
				}
			}

			public static string DescShort217
			{
				get
				{
					return Get("Missions/Descriptions/DescShort217");
				}
			}

			public static string DescShort220
			{
				get
				{
					return Get("Missions/Descriptions/DescShort220");
				}
			}

			public static string DescShort221
			{
				get
				{
					return Get("Missions/Descriptions/DescShort221");
				}
			}

			public static string DescShort223
			{
				get
				{
					return Get("Missions/Descriptions/DescShort223");
				}
			}

			public static string DescShort224
			{
				get
				{
					return Get("Missions/Descriptions/DescShort224");
				}
			}

			public static string DescShort225
			{
				get
				{
					return Get("Missions/Descriptions/DescShort225");
				}
			}

			public static string DescShort226
			{
				get
				{
					return Get("Missions/Descriptions/DescShort226");
				}
			}

			public static string DescShort227
			{
				get
				{
					return Get("Missions/Descriptions/DescShort227");
				}
			}

			public static string DescShort228
			{
				get
				{
					return Get("Missions/Descriptions/DescShort228");
				}
			}

			public static string DescShort229
			{
				get
				{
					return Get("Missions/Descriptions/DescShort229");
				}
			}

			public static string DescShort230
			{
				get
				{
					return Get("Missions/Descriptions/DescShort230");
				}
			}

			public static string DescShort231
			{
				get
				{
					return Get("Missions/Descriptions/DescShort231");
				}
			}

			public static string DescShort233
			{
				get
				{
					return Get("Missions/Descriptions/DescShort233");
				}
			}

			public static string DescShort234
			{
				get
				{
					return Get("Missions/Descriptions/DescShort234");
				}
			}

			/// <summary>
			/// There is no DescShort235 or DescShort237 between DescShort234 and DescShort236.
			/// Lookups keyed by number must not assume that every numbered name has a description.
			/// </summary>
			public static string DescShort236
			{
				get
				{
					return Get("Missions/Descriptions/DescShort236");
				}
			}

			public static string DescShort238
			{
				get
				{
					return Get("Missions/Descriptions/DescShort238");
				}
			}

			public static string DescShort240
			{
				get
				{
					return Get("Missions/Descriptions/DescShort240");
				}
			}

			public static string DescShort242
			{
				get
				{
					return Get("Missions/Descriptions/DescShort242");
				}
			}

			public static string DescShort243
			{
				get
				{
					return Get("Missions/Descriptions/DescShort243");
				}
			}

			public static string DescShort245
			{
				get
				{
					return Get("Missions/Descriptions/DescShort245");
				}
			}

			public static string DescShort246
			{
				get
				{
					return Get("Missions/Descriptions/DescShort246");
				}
			}

			public static string DescShort249
			{
				get
				{
					return Get("Missions/Descriptions/DescShort249");
				}
			}

			public static string DescShort264
			{
				get
				{
					return Get("Missions/Descriptions/DescShort264");
				}
			}

			public static string DescShort265
			{
				get
				{
					return Get("Missions/Descriptions/DescShort265");
				}
			}

			public static string DescShort266
			{
				get
				{
					return Get("Missions/Descriptions/DescShort266");
				}
			}

			public static string DescShort267
			{
				get
				{
					return Get("Missions/Descriptions/DescShort267");
				}
			}

			public static string DescShort268
			{
				get
				{
					return Get("Missions/Descriptions/DescShort268");
				}
			}

			public static string DescShort270
			{
				get
				{
					return Get("Missions/Descriptions/DescShort270");
				}
			}

			public static string DescShort271
			{
				get
				{
					// This is the last numbered description. 271 is also the last number in
					// Missions_MissionNames, and 005 is the first in both, so the two numbered
					// ranges share both ends.
					return Get("Missions/Descriptions/DescShort271");
				}
			}
		}

		/// <summary>
		/// Region class for keys under Missions/Descriptions/Desert/. The Desert, Police, PostApo
		/// and Snow classes all expose Race, Takedown and Timetrial, and each adds one member of
		/// its own: Leader for Desert and Snow, Survival for Police, and Assassin for PostApo.
		/// </summary>
		public static class Missions_Descriptions_Desert
		{
			/// <summary>
			/// Leader appears under both Desert and Snow, but with a different key prefix in each.
			/// The two properties therefore fetch separate terms even though their names match.
			/// </summary>
			public static string Leader
			{
				get
				{
					return Get("Missions/Descriptions/Desert/Leader");
				}
			}

			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Desert/Race");
				}
			}

			public static string Takedown
			{
				get
				{
					return Get("Missions/Descriptions/Desert/Takedown");
				}
			}

			/// <summary>
			/// Timetrial has a lower-case t in every region class, in both the property and the
			/// key. Missions, Missions_MissionNames and Missions_Type spell it TimeTrial, so code
			/// selecting members by name must match each spelling exactly.
			/// </summary>
			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Desert/Timetrial");
				}
			}
		}

		/// <summary>
		/// Police keys live under Missions/Descriptions/Police/. Survival appears only here among
		/// the region classes, though Missions_Type also has a Survival key under its own prefix.
		/// </summary>
		public static class Missions_Descriptions_Police
		{
			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Police/Race");
				}
			}

			public static string Survival
			{
				get
				{
					return Get("Missions/Descriptions/Police/Survival");
				}
			}

			public static string Takedown
			{
				get
				{
					return Get("Missions/Descriptions/Police/Takedown");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Police/Timetrial");
				}
			}
		}

		/// <summary>
		/// PostApo keys live under Missions/Descriptions/PostApo/. Its Assassin entry is a separate
		/// term from the KillTheAssassin1 and KillTheAssassin2 names in
		/// Missions_MissionNames_PostApo.
		/// </summary>
		public static class Missions_Descriptions_PostApo
		{
			public static string Assassin
			{
				get
				{
					return Get("Missions/Descriptions/PostApo/Assassin");
				}
			}

			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/PostApo/Race");
				}
			}

			public static string Takedown
			{
				get
				{
					return Get("Missions/Descriptions/PostApo/Takedown");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/PostApo/Timetrial");
				}
			}
		}

		/// <summary>
		/// Rooftop1, Rooftop2 and Rooftop3 each hold only Race and Timetrial and differ only in the
		/// digit of their prefix. They are separate static classes, so picking one from a run-time
		/// index needs a branch in the caller.
		/// </summary>
		public static class Missions_Descriptions_Rooftop1
		{
			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop1/Race");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop1/Timetrial");
				}
			}
		}

		public static class Missions_Descriptions_Rooftop2
		{
			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop2/Race");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop2/Timetrial");
				}
			}
		}

		/// <summary>
		/// Same two members as Rooftop1 and Rooftop2, read from the Missions/Descriptions/Rooftop3/
		/// prefix.
		/// </summary>
		public static class Missions_Descriptions_Rooftop3
		{
			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop3/Race");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Rooftop3/Timetrial");
				}
			}
		}

		/// <summary>
		/// Snow keys live under Missions/Descriptions/Snow/ and use the same four member names as
		/// Desert.
		/// </summary>
		public static class Missions_Descriptions_Snow
		{
			public static string Leader
			{
				get
				{
					return Get("Missions/Descriptions/Snow/Leader");
				}
			}

			public static string Race
			{
				get
				{
					return Get("Missions/Descriptions/Snow/Race");
				}
			}

			public static string Takedown
			{
				get
				{
					return Get("Missions/Descriptions/Snow/Takedown");
				}
			}

			public static string Timetrial
			{
				get
				{
					return Get("Missions/Descriptions/Snow/Timetrial");
				}
			}
		}

		/// <summary>
		/// Keys under Missions/MissionNames/. The class holds eight Default names matching the
		/// eight Default description pairs, then FullSpectrumMarathon, then the numbered names that
		/// pair with the DescShort members.
		/// </summary>
		public static class Missions_MissionNames
		{
			public static string DefaultAttract
			{
				get
				{
					return Get("Missions/MissionNames/DefaultAttract");
				}
			}

			public static string DefaultEscortTimer
			{
				get
				{
					return Get("Missions/MissionNames/DefaultEscortTimer");
				}
			}

			public static string DefaultEscortZone
			{
				get
				{
					return Get("Missions/MissionNames/DefaultEscortZone");
				}
			}

			public static string DefaultRace
			{
				get
				{
					return Get("Missions/MissionNames/DefaultRace");
				}
			}

			public static string DefaultTakedown
			{
				get
				{
					return Get("Missions/MissionNames/DefaultTakedown");
				}
			}

			public static string DefaultTakedownEnviron
			{
				get
				{
					return Get("Missions/MissionNames/DefaultTakedownEnviron");
				}
			}

			public static string DefaultTakedownFriends
			{
				get
				{
					return Get("Missions/MissionNames/DefaultTakedownFriends");
				}
			}

			public static string DefaultTimeTrial
			{
				get
				{
					return Get("Missions/MissionNames/DefaultTimeTrial");
				}
			}

			/// <summary>
			/// FullSpectrumMarathon has no description property in the Missions_Descriptions
			/// classes. A caller showing it must supply a description some other way or show none.
			/// </summary>
			public static string FullSpectrumMarathon
			{
				get
				{
					return Get("Missions/MissionNames/FullSpectrumMarathon");
				}
			}

			public static string Name005
			{
				get
				{
					return Get("Missions/MissionNames/Name005");
				}
			}

			public static string Name007
			{
				get
				{
					return Get("Missions/MissionNames/Name007");
				}
			}

			public static string Name060
			{
				get
				{
					return Get("Missions/MissionNames/Name060");
				}
			}

			public static string Name062
			{
				get
				{
					return Get("Missions/MissionNames/Name062");
				}
			}

			public static string Name147
			{
				get
				{
					return Get("Missions/MissionNames/Name147");
				}
			}

			public static string Name186
			{
				get
				{
					return Get("Missions/MissionNames/Name186");
				}
			}

			public static string Name195
			{
				get
				{
					return Get("Missions/MissionNames/Name195");
				}
			}

			public static string Name201
			{
				get
				{
					return Get("Missions/MissionNames/Name201");
				}
			}

			public static string Name204
			{
				get
				{
					return Get("Missions/MissionNames/Name204");
				}
			}

			public static string Name206
			{
				get
				{
					return Get("Missions/MissionNames/Name206");
				}
			}

			public static string Name207
			{
				get
				{
					return Get("Missions/MissionNames/Name207");
				}
			}

			public static string Name208
			{
				get
				{
					return Get("Missions/MissionNames/Name208");
				}
			}

			public static string Name210
			{
				get
				{
					return Get("Missions/MissionNames/Name210");
				}
			}

			public static string Name215
			{
				get
				{
					return Get("Missions/MissionNames/Name215");
				}
			}

			public static string Name216
			{
				get
				{
					return Get("Missions/MissionNames/Name216");
				}
			}

			public static string Name217
			{
				get
				{
					return Get("Missions/MissionNames/Name217");
				}
			}

			public static string Name220
			{
				get
				{
					return Get("Missions/MissionNames/Name220");
				}
			}

			public static string Name221
			{
				get
				{
					return Get("Missions/MissionNames/Name221");
				}
			}

			public static string Name223
			{
				get
				{
					return Get("Missions/MissionNames/Name223");
				}
			}

			public static string Name224
			{
				get
				{
					return Get("Missions/MissionNames/Name224");
				}
			}

			public static string Name225
			{
				get
				{
					return Get("Missions/MissionNames/Name225");
				}
			}

			public static string Name226
			{
				get
				{
					return Get("Missions/MissionNames/Name226");
				}
			}

			public static string Name227
			{
				get
				{
					return Get("Missions/MissionNames/Name227");
				}
			}

			public static string Name228
			{
				get
				{
					return Get("Missions/MissionNames/Name228");
				}
			}

			public static string Name229
			{
				get
				{
					return Get("Missions/MissionNames/Name229");
				}
			}

			public static string Name230
			{
				get
				{
					return Get("Missions/MissionNames/Name230");
				}
			}

			public static string Name231
			{
				get
				{
					return Get("Missions/MissionNames/Name231");
				}
			}

			public static string Name233
			{
				get
				{
					return Get("Missions/MissionNames/Name233");
				}
			}

			public static string Name234
			{
				get
				{
					return Get("Missions/MissionNames/Name234");
				}
			}

			/// <summary>
			/// Name235 is the only numbered name without a DescShort partner. A caller that always
			/// fetches both for a number has no description property to use for this one.
			/// </summary>
			public static string Name235
			{
				get
				{
					return Get("Missions/MissionNames/Name235");
				}
			}

			public static string Name236
			{
				get
				{
					return Get("Missions/MissionNames/Name236");
				}
			}

			public static string Name238
			{
				get
				{
					return Get("Missions/MissionNames/Name238");
				}
			}

			public static string Name240
			{
				get
				{
					return Get("Missions/MissionNames/Name240");
				}
			}

			public static string Name242
			{
				get
				{
					return Get("Missions/MissionNames/Name242");
				}
			}

			public static string Name243
			{
				get
				{
					return Get("Missions/MissionNames/Name243");
				}
			}

			public static string Name245
			{
				get
				{
					return Get("Missions/MissionNames/Name245");
				}
			}

			public static string Name246
			{
				get
				{
					return Get("Missions/MissionNames/Name246");
				}
			}

			public static string Name249
			{
				get
				{
					return Get("Missions/MissionNames/Name249");
				}
			}

			public static string Name264
			{
				get
				{
					return Get("Missions/MissionNames/Name264");
				}
			}

			public static string Name265
			{
				get
				{
					return Get("Missions/MissionNames/Name265");
				}
			}

			public static string Name266
			{
				get
				{
					return Get("Missions/MissionNames/Name266");
				}
			}

			public static string Name267
			{
				get
				{
					return Get("Missions/MissionNames/Name267");
				}
			}

			public static string Name268
			{
				get
				{
					return Get("Missions/MissionNames/Name268");
				}
			}

			public static string Name270
			{
				get
				{
					return Get("Missions/MissionNames/Name270");
				}
			}

			public static string Name271
			{
				get
				{
					return Get("Missions/MissionNames/Name271");
				}
			}
		}

		/// <summary>
		/// Desert mission names live under Missions/MissionNames/Desert/. These members are not the
		/// Race, Takedown and Timetrial set used by the description region classes, so a region's
		/// names and descriptions cannot be paired by property name.
		/// </summary>
		public static class Missions_MissionNames_Desert
		{
			public static string CactusChase
			{
				get
				{
					return Get("Missions/MissionNames/Desert/CactusChase");
				}
			}

			public static string HotFuzz
			{
				get
				{
					return Get("Missions/MissionNames/Desert/HotFuzz");
				}
			}

			public static string ReaperKingAlternate
			{
				get
				{
					return Get("Missions/MissionNames/Desert/ReaperKingAlternate");
				}
			}

			public static string ScorchedSand
			{
				get
				{
					return Get("Missions/MissionNames/Desert/ScorchedSand");
				}
			}
		}

		/// <summary>
		/// KillTheAssassin1 and KillTheAssassin2 share a stem but use different keys, so they fetch
		/// two separate terms.
		/// </summary>
		public static class Missions_MissionNames_PostApo
		{
			public static string KillTheAssassin1
			{
				get
				{
					return Get("Missions/MissionNames/PostApo/KillTheAssassin1");
				}
			}

			public static string KillTheAssassin2
			{
				get
				{
					return Get("Missions/MissionNames/PostApo/KillTheAssassin2");
				}
			}

			public static string RideToHell
			{
				get
				{
					return Get("Missions/MissionNames/PostApo/RideToHell");
				}
			}
		}

		/// <summary>
		/// The prefix here is Rooftops, while the description classes use Rooftop1 to Rooftop3. No
		/// single class matches rooftop names to rooftop descriptions.
		/// </summary>
		public static class Missions_MissionNames_Rooftops
		{
			public static string SkyChase
			{
				get
				{
					return Get("Missions/MissionNames/Rooftops/SkyChase");
				}
			}
		}

		/// <summary>
		/// Winter names live under Missions/MissionNames/Winter/. One more Winter name,
		/// KillTheSigmaLeader, is in the next class, whose name differs from this one only by a
		/// capital I.
		/// </summary>
		public static class Missions_MissionNames_Winter
		{
			public static string ColdCircuits
			{
				get
				{
					return Get("Missions/MissionNames/Winter/ColdCircuits");
				}
			}

			public static string CopKiller
			{
				get
				{
					return Get("Missions/MissionNames/Winter/CopKiller");
				}
			}

			public static string IcyDeflection
			{
				get
				{
					return Get("Missions/MissionNames/Winter/IcyDeflection");
				}
			}

			public static string SnowBlower
			{
				get
				{
					return Get("Missions/MissionNames/Winter/SnowBlower");
				}
			}
		}

		public static class Missions_MIssionNames_Winter
		{
			public static string KillTheSigmaLeader
			{
				get
				{
					return Get("Missions/MIssionNames/Winter/KillTheSigmaLeader");
				}
			}
		}

		/// <summary>
		/// Mission kind labels under Missions/Type/. The timed variants TimedEscort and
		/// TimedTakedown are keys of their own and are not built from Escort or Takedown.
		/// </summary>
		public static class Missions_Type
		{
			public static string AttractPolice
			{
				get
				{
					return Get("Missions/Type/AttractPolice");
				}
			}

			public static string EnvironmentTakedown
			{
				get
				{
					return Get("Missions/Type/EnvironmentTakedown");
				}
			}

			public static string Escort
			{
				get
				{
					return Get("Missions/Type/Escort");
				}
			}

			public static string Race
			{
				get
				{
					return Get("Missions/Type/Race");
				}
			}

			public static string Survival
			{
				get
				{
					return Get("Missions/Type/Survival");
				}
			}

			public static string Takedown
			{
				get
				{
					return Get("Missions/Type/Takedown");
				}
			}

			public static string TimedEscort
			{
				get
				{
					return Get("Missions/Type/TimedEscort");
				}
			}

			public static string TimedTakedown
			{
				get
				{
					return Get("Missions/Type/TimedTakedown");
				}
			}

			public static string TimeTrial
			{
				get
				{
					return Get("Missions/Type/TimeTrial");
				}
			}
		}

		/// <summary>
		/// This class holds a single key under Multiplayer/, following the same
		/// one-class-per-prefix layout as the other classes.
		/// </summary>
		public static class Multiplayer
		{
			public static string CannotUseLockedThingsWarning
			{
				get
				{
					return Get("Multiplayer/CannotUseLockedThingsWarning");
				}
			}
		}

		/// <summary>
		/// Keys directly under Name/. Names under deeper prefixes such as Name/C4Man/ or
		/// Name/Imperial/ are in sibling classes, so a caller must know which group a name belongs
		/// to in order to find its property.
		/// </summary>
		public static class Name
		{
			public static string AlexanderMcQueen
			{
				get
				{
					return Get("Name/AlexanderMcQueen");
				}
			}

			public static string ArmanMurphy
			{
				get
				{
					return Get("Name/ArmanMurphy");
				}
			}

			public static string Beta
			{
				get
				{
					return Get("Name/Beta");
				}
			}

			public static string Crimson
			{
				get
				{
					return Get("Name/Crimson");
				}
			}

			public static string DrMoney
			{
				get
				{
					return Get("Name/DrMoney");
				}
			}

			public static string FutureTruck
			{
				get
				{
					return Get("Name/FutureTruck");
				}
			}

			public static string GrannySmith
			{
				get
				{
					return Get("Name/GrannySmith");
				}
			}

			public static string HumveeSuperCop
			{
				get
				{
					return Get("Name/HumveeSuperCop");
				}
			}

			public static string MrFrost
			{
				get
				{
					return Get("Name/MrFrost");
				}
			}

			public static string Musashi
			{
				get
				{
					return Get("Name/Musashi");
				}
			}

			public static string Nestor
			{
				get
				{
					return Get("Name/Nestor");
				}
			}

			public static string OfficerFriendly
			{
				get
				{
					return Get("Name/OfficerFriendly");
				}
			}

			public static string OfficerMurphy
			{
				get
				{
					return Get("Name/OfficerMurphy");
				}
			}

			public static string OfficerTreadwell
			{
				get
				{
					return Get("Name/OfficerTreadwell");
				}
			}

			public static string PresMorehouse
			{
				get
				{
					return Get("Name/PresMorehouse");
				}
			}

			public static string RobertLocatelli
			{
				get
				{
					return Get("Name/RobertLocatelli");
				}
			}

			public static string Semi
			{
				get
				{
					return Get("Name/Semi");
				}
			}

			public static string SergeantHatred
			{
				get
				{
					return Get("Name/SergeantHatred");
				}
			}

			public static string SheriffMcDonut
			{
				get
				{
					return Get("Name/SheriffMcDonut");
				}
			}

			public static string TonyThompson
			{
				get
				{
					return Get("Name/TonyThompson");
				}
			}

			public static string Trucker
			{
				get
				{
					return Get("Name/Trucker");
				}
			}
		}

		/// <summary>
		/// Name_C4Man, Name_Deflector and Name_GrenadeMan each hold two names under their own Name/
		/// sub-prefix.
		/// </summary>
		public static class Name_C4Man
		{
			public static string MrIED
			{
				get
				{
					return Get("Name/C4Man/MrIED");
				}
			}

			public static string StickyFingers
			{
				get
				{
					return Get("Name/C4Man/StickyFingers");
				}
			}
		}

		public static class Name_Deflector
		{
			public static string ShieldFace
			{
				get
				{
					return Get("Name/Deflector/ShieldFace");
				}
			}

			public static string Untouchable
			{
				get
				{
					return Get("Name/Deflector/Untouchable");
				}
			}
		}

		/// <summary>
		/// Adding a name to any group means adding a property with its own literal key. Nothing
		/// derives the key from the property name.
		/// </summary>
		public static class Name_GrenadeMan
		{
			public static string BoomStick
			{
				get
				{
					return Get("Name/GrenadeMan/BoomStick");
				}
			}

			public static string RocketMan
			{
				get
				{
					return Get("Name/GrenadeMan/RocketMan");
				}
			}
		}

		public static partial class Name_Imperial
		{
			/// <summary>
			/// This is the first of the Name/Imperial/ keys, the largest Name group here. The
			/// properties are independent, so adding, removing or reordering one never changes what
			/// the others return.
			/// </summary>
			public static string Barreth
			{
				get
				{
					return Get("Name/Imperial/Barreth");
				}
			}

			public static string BlackFalcon
			{
				get
				{
					return Get("Name/Imperial/BlackFalcon");
				}
			}

			public static string BlueFalcon
			{
				get
				{
					return Get("Name/Imperial/BlueFalcon");
				}
			}

			public static string Bueller
			{
				get
				{
					return Get("Name/Imperial/Bueller");
				}
			}

			public static string Codix
			{
				get
				{
					return Get("Name/Imperial/Codix");
				}
			}

			public static string Cypher
			{
				get
				{
					return Get("Name/Imperial/Cypher");
				}
			}

			public static string DanSmith
			{
				get
				{
					return Get("Name/Imperial/DanSmith");
				}
			}

			public static string Deadlock
			{
				get
				{
					return Get("Name/Imperial/Deadlock");
				}
			}

			public static string EagleEye
			{
				get
				{
					return Get("Name/Imperial/EagleEye");
				}
			}

			public static string Faze
			{
				get
				{
					return Get("Name/Imperial/Faze");
				}
			}

			public static string Hector
			{
				get
				{
					return Get("Name/Imperial/Hector");
				}
			}

			public static string Jergens
			{
				get
				{
					return Get("Name/Imperial/Jergens");
				}
			}

			public static string JingoGray
			{
				get
				{
					return Get("Name/Imperial/JingoGray");
				}
			}

			public static string Kayman
			{
				get
				{
					return Get("Name/Imperial/Kayman");
				}
			}

			public static string MrTusk
			{
				get
				{
					return Get("Name/Imperial/MrTusk");
				}
			}

			public static string Neo
			{
				get
				{
					return Get("Name/Imperial/Neo");
				}
			}

			public static string Nighthawk
			{
				get
				{
					return Get("Name/Imperial/Nighthawk");
				}
			}

			public static string Nux
			{
				get
				{
					return Get("Name/Imperial/Nux");
				}
			}

			public static string Raven
			{
				get
				{
					return Get("Name/Imperial/Raven");
				}
			}

			public static string Robinsonson
			{
				get
				{
					return Get("Name/Imperial/Robinsonson");
				}
			}

			public static string Samuel
			{
				get
				{
					return Get("Name/Imperial/Samuel");
				}
			}

			public static string Shifty
			{
				get
				{
					return Get("Name/Imperial/Shifty");
				}
			}

			public static string Slapstick
			{
				get
				{
					return Get("Name/Imperial/Slapstick");
				}
			}

			public static string SlumberingPhantom
			{
				get
				{
					return Get("Name/Imperial/SlumberingPhantom");
				}
			}

			public static string Smackpipe
			{
				get
				{
					return Get("Name/Imperial/Smackpipe");
				}
			}

			public static string Snipe
			{
				get
				{
					return Get("Name/Imperial/Snipe");
				}
			}

			public static string Stetson
			{
				get
				{
					return Get("Name/Imperial/Stetson");
				}
			}

			public static string Tracer
			{
				get
				{
					return Get("Name/Imperial/Tracer");
				}
			}

			public static string Traze
			{
				get
				{
					// Like every getter here, this one returns Get's result directly. Whatever
					// comes back for a term that is absent, null or empty is decided by Get and
					// passed on untouched.
					return Get("Name/Imperial/Traze");
				}
			}
		}
	}
}
