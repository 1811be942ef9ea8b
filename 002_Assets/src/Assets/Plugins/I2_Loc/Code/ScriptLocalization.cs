/*
 * Maps fixed text keys to compile-time property names, so calling code can ask for a skill name, a
 * store item's name or description, a story character entry or a story subtitle without typing the
 * key string. The nested static classes each cover one key prefix. The prefix is the class name
 * with its underscore read as a slash, so Store_InstantUse holds keys under "Store/InstantUse/".
 * Every getter has the same form: it passes its literal key, false and 0 to Get and returns the
 * resulting string without storing it. No state is kept here and the properties can be read in any
 * order; each read runs the lookup again.
 */
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Skill_Name
		{
			/// <summary>
			/// Skill_Name holds keys under "Skill/Name/". Each property name equals the last key
			/// segment, so AlliesAttackDamageUp reads "Skill/Name/AlliesAttackDamageUp". Renaming
			/// the property leaves the key unchanged, and callers have to be recompiled. Editing
			/// the string literal changes which text comes back, but callers need no change.
			/// </summary>
			public static string AlliesAttackDamageUp
			{
				// The compiler does not check the literal against any table of keys. A misspelt
				// key therefore shows up only at run time, as whatever Get returns for it.
				get { return Get("Skill/Name/AlliesAttackDamageUp", false, 0); }
			}

			/// <summary>
			/// Skill_Name is declared partial, so more properties for this group can be added in
			/// other declarations of the same class. Property names must stay unique across all of
			/// those declarations, or the build fails.
			/// </summary>
			public static string AlliesStartIncreasedHealth
			{
				get { return Get("Skill/Name/AlliesStartIncreasedHealth", false, 0); }
			}

			public static string AmmunitionUp
			{
				get { return Get("Skill/Name/AmmunitionUp", false, 0); }
			}

			public static string BaseArmorUp
			{
				get { return Get("Skill/Name/BaseArmorUp", false, 0); }
			}

			public static string BaseDamageUp
			{
				get { return Get("Skill/Name/BaseDamageUp", false, 0); }
			}

			public static string BetterHPInStore
			{
				get { return Get("Skill/Name/BetterHPInStore", false, 0); }
			}

			public static string BikeUpgrade
			{
				get { return Get("Skill/Name/BikeUpgrade", false, 0); }
			}

			/// <summary>
			/// The same word also appears under "Store/Enhancement/" as CashGainUpName and
			/// CashGainUpDescription. These are separate keys, so changing the text behind one does
			/// not affect the others, and nothing in this code links them.
			/// </summary>
			public static string CashGainUp
			{
				get { return Get("Skill/Name/CashGainUp", false, 0); }
			}

			public static string ConvertNitroToHealth
			{
				get { return Get("Skill/Name/ConvertNitroToHealth", false, 0); }
			}

			public static string CritChanceUp
			{
				get { return Get("Skill/Name/CritChanceUp", false, 0); }
			}

			/// <summary>
			/// CritDamageUp, HealthGainUp, MaxHealthUp, MaxNitroUp, NitroGainUp and XPGainUp also
			/// have same-stem keys in Store_Enhancement. Each property reads only its own full key.
			/// </summary>
			public static string CritDamageUp
			{
				get { return Get("Skill/Name/CritDamageUp", false, 0); }
			}

			public static string DefyDeath
			{
				get { return Get("Skill/Name/DefyDeath", false, 0); }
			}

			/// <summary>
			/// DisarmChanceUp and IncreaseDisarmChance further down are two distinct keys with two
			/// distinct properties. Each returns only what Get gives for its own key.
			/// </summary>
			public static string DisarmChanceUp
			{
				get { return Get("Skill/Name/DisarmChanceUp", false, 0); }
			}

			public static string DoubleMaxHealth
			{
				get { return Get("Skill/Name/DoubleMaxHealth", false, 0); }
			}

			public static string FasterCritCharge
			{
				get { return Get("Skill/Name/FasterCritCharge", false, 0); }
			}

			public static string GainCritKick
			{
				get { return Get("Skill/Name/GainCritKick", false, 0); }
			}

			public static string HealthGainUp
			{
				get { return Get("Skill/Name/HealthGainUp", false, 0); }
			}

			public static string IncreaseDisarmChance
			{
				get { return Get("Skill/Name/IncreaseDisarmChance", false, 0); }
			}

			public static string IncreaseMissionReward
			{
				get { return Get("Skill/Name/IncreaseMissionReward", false, 0); }
			}

			public static string KeepXPOnRestart
			{
				get { return Get("Skill/Name/KeepXPOnRestart", false, 0); }
			}

			/// <summary>
			/// The five LessDamageFrom properties sit together because they share a prefix. They
			/// then follow ordinal order of the final word: Bullets, Combat, Crashing, Melee,
			/// Swords.
			/// </summary>
			public static string LessDamageFromBullets
			{
				get { return Get("Skill/Name/LessDamageFromBullets", false, 0); }
			}

			public static string LessDamageFromCombat
			{
				get { return Get("Skill/Name/LessDamageFromCombat", false, 0); }
			}

			public static string LessDamageFromCrashing
			{
				get { return Get("Skill/Name/LessDamageFromCrashing", false, 0); }
			}

			public static string LessDamageFromMelee
			{
				get { return Get("Skill/Name/LessDamageFromMelee", false, 0); }
			}

			public static string LessDamageFromSwords
			{
				get { return Get("Skill/Name/LessDamageFromSwords", false, 0); }
			}

			public static string MaxHealthUp
			{
				get { return Get("Skill/Name/MaxHealthUp", false, 0); }
			}

			public static string MaxNitroUp
			{
				get { return Get("Skill/Name/MaxNitroUp", false, 0); }
			}

			/// <summary>
			/// MrHealth comes after MaxNitroUp because, at the second character, 'r' sorts after
			/// 'a' in ordinal comparison.
			/// </summary>
			public static string MrHealth
			{
				get { return Get("Skill/Name/MrHealth", false, 0); }
			}

			public static string MrMoney
			{
				get { return Get("Skill/Name/MrMoney", false, 0); }
			}

			public static string MrNitro
			{
				get { return Get("Skill/Name/MrNitro", false, 0); }
			}

			public static string NitroGainUp
			{
				get { return Get("Skill/Name/NitroGainUp", false, 0); }
			}

			public static string SkipLevels
			{
				get { return Get("Skill/Name/SkipLevels", false, 0); }
			}

			/// <summary>
			/// A digit is allowed inside an identifier as long as it is not the first character, so
			/// StartWithC4 and Unlock2StarWeapons need no change to match their keys.
			/// Story_Characters and Story_Subtitles cannot do the same.
			/// </summary>
			public static string StartWithC4
			{
				get { return Get("Skill/Name/StartWithC4", false, 0); }
			}

			public static string StartWithFullNitro
			{
				get { return Get("Skill/Name/StartWithFullNitro", false, 0); }
			}

			public static string StartWithGun
			{
				get { return Get("Skill/Name/StartWithGun", false, 0); }
			}

			public static string StartWithJumpjets
			{
				get { return Get("Skill/Name/StartWithJumpjets", false, 0); }
			}

			public static string StartWithPipe
			{
				get { return Get("Skill/Name/StartWithPipe", false, 0); }
			}

			public static string StartWithPowerShield
			{
				get { return Get("Skill/Name/StartWithPowerShield", false, 0); }
			}

			public static string StartWithSword
			{
				get { return Get("Skill/Name/StartWithSword", false, 0); }
			}

			public static string StoreCostDown
			{
				get { return Get("Skill/Name/StoreCostDown", false, 0); }
			}

			public static string SuperMoneyGainUp
			{
				get { return Get("Skill/Name/SuperMoneyGainUp", false, 0); }
			}

			public static string TwoShotItems
			{
				get { return Get("Skill/Name/TwoShotItems", false, 0); }
			}

			/// <summary>
			/// The "2" here is only part of the key text. This code does not read it as a number.
			/// </summary>
			public static string Unlock2StarWeapons
			{
				get { return Get("Skill/Name/Unlock2StarWeapons", false, 0); }
			}

			public static string WeaponDurabilityUp
			{
				get { return Get("Skill/Name/WeaponDurabilityUp", false, 0); }
			}

			public static string XPGainUp
			{
				// Nothing is cached, so reading XPGainUp twice calls Get twice. If Get's answer
				// changes between the two reads, the second read returns the new text.
				get { return Get("Skill/Name/XPGainUp", false, 0); }
			}
		}

		/// <summary>
		/// Store_Enhancement is not partial, so all of its properties must be declared inside this
		/// one block. Every entry comes as a pair sharing a stem, a Description and a Name key.
		/// Description comes first in each pair because 'D' sorts before 'N'.
		/// </summary>
		public static class Store_Enhancement
		{
			/// <summary>
			/// Showing one store item takes two property reads, such as AmmoUpName and
			/// AmmoUpDescription. These make two independent Get calls with keys that differ only
			/// in their suffix.
			/// </summary>
			public static string AmmoUpDescription
			{
				get { return Get("Store/Enhancement/AmmoUpDescription", false, 0); }
			}

			public static string AmmoUpName
			{
				get { return Get("Store/Enhancement/AmmoUpName", false, 0); }
			}

			public static string ArmorUpDescription
			{
				get { return Get("Store/Enhancement/ArmorUpDescription", false, 0); }
			}

			public static string ArmorUpName
			{
				get { return Get("Store/Enhancement/ArmorUpName", false, 0); }
			}

			public static string AttackDamageUpDescription
			{
				get { return Get("Store/Enhancement/AttackDamageUpDescription", false, 0); }
			}

			public static string AttackDamageUpName
			{
				get { return Get("Store/Enhancement/AttackDamageUpName", false, 0); }
			}

			public static string CashGainUpDescription
			{
				get { return Get("Store/Enhancement/CashGainUpDescription", false, 0); }
			}

			public static string CashGainUpName
			{
				get { return Get("Store/Enhancement/CashGainUpName", false, 0); }
			}

			public static string CritDamageUpDescription
			{
				get { return Get("Store/Enhancement/CritDamageUpDescription", false, 0); }
			}

			public static string CritDamageUpName
			{
				get { return Get("Store/Enhancement/CritDamageUpName", false, 0); }
			}

			/// <summary>
			/// CrownOfThorns comes before DurabilityUp because ordering is by key text alone. The C
			/// of Crown sorts before the D of Durability whatever the item is.
			/// </summary>
			public static string CrownOfThornsDescription
			{
				get { return Get("Store/Enhancement/CrownOfThornsDescription", false, 0); }
			}

			public static string CrownOfThornsName
			{
				get { return Get("Store/Enhancement/CrownOfThornsName", false, 0); }
			}

			public static string DurabilityUpDescription
			{
				get { return Get("Store/Enhancement/DurabilityUpDescription", false, 0); }
			}

			public static string DurabilityUpName
			{
				get { return Get("Store/Enhancement/DurabilityUpName", false, 0); }
			}

			public static string GoldenArmorDescription
			{
				get { return Get("Store/Enhancement/GoldenArmorDescription", false, 0); }
			}

			public static string GoldenArmorName
			{
				get { return Get("Store/Enhancement/GoldenArmorName", false, 0); }
			}

			public static string GoldenSkullDescription
			{
				get { return Get("Store/Enhancement/GoldenSkullDescription", false, 0); }
			}

			public static string GoldenSkullName
			{
				get { return Get("Store/Enhancement/GoldenSkullName", false, 0); }
			}

			public static string HealthGainUpDescription
			{
				get { return Get("Store/Enhancement/HealthGainUpDescription", false, 0); }
			}

			public static string HealthGainUpName
			{
				get { return Get("Store/Enhancement/HealthGainUpName", false, 0); }
			}

			public static string MaxHealthUpDescription
			{
				get { return Get("Store/Enhancement/MaxHealthUpDescription", false, 0); }
			}

			public static string MaxHealthUpName
			{
				get { return Get("Store/Enhancement/MaxHealthUpName", false, 0); }
			}

			public static string MaxNitroUpDescription
			{
				get { return Get("Store/Enhancement/MaxNitroUpDescription", false, 0); }
			}

			public static string MaxNitroUpName
			{
				get { return Get("Store/Enhancement/MaxNitroUpName", false, 0); }
			}

			public static string NitroGainUpDescription
			{
				get { return Get("Store/Enhancement/NitroGainUpDescription", false, 0); }
			}

			public static string NitroGainUpName
			{
				get { return Get("Store/Enhancement/NitroGainUpName", false, 0); }
			}

			public static string OneUpDescription
			{
				get { return Get("Store/Enhancement/OneUpDescription", false, 0); }
			}

			public static string OneUpName
			{
				get { return Get("Store/Enhancement/OneUpName", false, 0); }
			}

			public static string RazorBladeDescription
			{
				get { return Get("Store/Enhancement/RazorBladeDescription", false, 0); }
			}

			public static string RazorBladeName
			{
				get { return Get("Store/Enhancement/RazorBladeName", false, 0); }
			}

			public static string ThirdTimesTheCharmDescription
			{
				get { return Get("Store/Enhancement/ThirdTimesTheCharmDescription", false, 0); }
			}

			public static string ThirdTimesTheCharmName
			{
				get { return Get("Store/Enhancement/ThirdTimesTheCharmName", false, 0); }
			}

			public static string VampiricAttackDescription
			{
				get { return Get("Store/Enhancement/VampiricAttackDescription", false, 0); }
			}

			public static string VampiricAttackName
			{
				get { return Get("Store/Enhancement/VampiricAttackName", false, 0); }
			}

			/// <summary>
			/// The nine WpnGroupUp pairs carry a group word in the stem: AutomaticWeapons,
			/// BasicMelee, ExplosiveWeapons, HeavyMelee, LongRangeMelee, Pistols, ShortSwords,
			/// Shotguns and Swords. They follow ordinal order of that word.
			/// </summary>
			public static string WpnGroupUpAutomaticWeaponsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpAutomaticWeaponsDescription", false, 0); }
			}

			public static string WpnGroupUpAutomaticWeaponsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpAutomaticWeaponsName", false, 0); }
			}

			public static string WpnGroupUpBasicMeleeDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpBasicMeleeDescription", false, 0); }
			}

			public static string WpnGroupUpBasicMeleeName
			{
				get { return Get("Store/Enhancement/WpnGroupUpBasicMeleeName", false, 0); }
			}

			public static string WpnGroupUpExplosiveWeaponsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpExplosiveWeaponsDescription", false, 0); }
			}

			public static string WpnGroupUpExplosiveWeaponsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpExplosiveWeaponsName", false, 0); }
			}

			public static string WpnGroupUpHeavyMeleeDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpHeavyMeleeDescription", false, 0); }
			}

			public static string WpnGroupUpHeavyMeleeName
			{
				get { return Get("Store/Enhancement/WpnGroupUpHeavyMeleeName", false, 0); }
			}

			public static string WpnGroupUpLongRangeMeleeDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpLongRangeMeleeDescription", false, 0); }
			}

			public static string WpnGroupUpLongRangeMeleeName
			{
				get { return Get("Store/Enhancement/WpnGroupUpLongRangeMeleeName", false, 0); }
			}

			public static string WpnGroupUpPistolsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpPistolsDescription", false, 0); }
			}

			public static string WpnGroupUpPistolsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpPistolsName", false, 0); }
			}

			/// <summary>
			/// ShortSwords comes before Shotguns because the two first differ at the fourth
			/// character, and 'r' sorts before 't'.
			/// </summary>
			public static string WpnGroupUpShortSwordsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpShortSwordsDescription", false, 0); }
			}

			public static string WpnGroupUpShortSwordsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpShortSwordsName", false, 0); }
			}

			public static string WpnGroupUpShotgunsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpShotgunsDescription", false, 0); }
			}

			public static string WpnGroupUpShotgunsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpShotgunsName", false, 0); }
			}

			public static string WpnGroupUpSwordsDescription
			{
				get { return Get("Store/Enhancement/WpnGroupUpSwordsDescription", false, 0); }
			}

			public static string WpnGroupUpSwordsName
			{
				get { return Get("Store/Enhancement/WpnGroupUpSwordsName", false, 0); }
			}

			/// <summary>
			/// The XPGainUp pair closes the class because 'X' sorts after the 'W' that starts every
			/// WpnGroupUp key.
			/// </summary>
			public static string XPGainUpDescription
			{
				get { return Get("Store/Enhancement/XPGainUpDescription", false, 0); }
			}

			public static string XPGainUpName
			{
				get { return Get("Store/Enhancement/XPGainUpName", false, 0); }
			}
		}

		/// <summary>
		/// Store_InstantUse mixes paired entries with single ones. BeefJerky, Hamburger and HotDog
		/// have only a Description property here, while Steak has both a Description and a Name.
		/// </summary>
		public static class Store_InstantUse
		{
			public static string BeefJerkyDescription
			{
				get { return Get("Store/InstantUse/BeefJerkyDescription", false, 0); }
			}

			public static string ConvertCashToXPDescription
			{
				get { return Get("Store/InstantUse/ConvertCashToXPDescription", false, 0); }
			}

			public static string ConvertCashToXPName
			{
				get { return Get("Store/InstantUse/ConvertCashToXPName", false, 0); }
			}

			/// <summary>
			/// Gain100PercentNitro comes before Gain25PercentNitro because ordinal comparison looks
			/// at characters, not numeric value: '1' sorts before '2'. The percentages live only in
			/// the key text, and this code computes nothing from them.
			/// </summary>
			public static string Gain100PercentNitroDescription
			{
				get { return Get("Store/InstantUse/Gain100PercentNitroDescription", false, 0); }
			}

			public static string Gain100PercentNitroName
			{
				get { return Get("Store/InstantUse/Gain100PercentNitroName", false, 0); }
			}

			public static string Gain25PercentNitroDescription
			{
				get { return Get("Store/InstantUse/Gain25PercentNitroDescription", false, 0); }
			}

			public static string Gain25PercentNitroName
			{
				get { return Get("Store/InstantUse/Gain25PercentNitroName", false, 0); }
			}

			public static string Gain50PercentNitroDescription
			{
				get { return Get("Store/InstantUse/Gain50PercentNitroDescription", false, 0); }
			}

			public static string Gain50PercentNitroName
			{
				get { return Get("Store/InstantUse/Gain50PercentNitroName", false, 0); }
			}

			public static string Gain75PercentNitroDescription
			{
				get { return Get("Store/InstantUse/Gain75PercentNitroDescription", false, 0); }
			}

			public static string Gain75PercentNitroName
			{
				get { return Get("Store/InstantUse/Gain75PercentNitroName", false, 0); }
			}

			public static string HamburgerDescription
			{
				get { return Get("Store/InstantUse/HamburgerDescription", false, 0); }
			}

			public static string HotDogDescription
			{
				get { return Get("Store/InstantUse/HotDogDescription", false, 0); }
			}

			/// <summary>
			/// RecoverHealth1 to RecoverHealth4 are four separate keys, and none of these
			/// properties takes a parameter. Calling code that picks a tier by number must map that
			/// number to the matching property itself.
			/// </summary>
			public static string RecoverHealth1Description
			{
				get { return Get("Store/InstantUse/RecoverHealth1Description", false, 0); }
			}

			public static string RecoverHealth1Name
			{
				get { return Get("Store/InstantUse/RecoverHealth1Name", false, 0); }
			}

			public static string RecoverHealth2Description
			{
				get { return Get("Store/InstantUse/RecoverHealth2Description", false, 0); }
			}

			public static string RecoverHealth2Name
			{
				get { return Get("Store/InstantUse/RecoverHealth2Name", false, 0); }
			}

			public static string RecoverHealth3Description
			{
				get { return Get("Store/InstantUse/RecoverHealth3Description", false, 0); }
			}

			public static string RecoverHealth3Name
			{
				get { return Get("Store/InstantUse/RecoverHealth3Name", false, 0); }
			}

			public static string RecoverHealth4Description
			{
				get { return Get("Store/InstantUse/RecoverHealth4Description", false, 0); }
			}

			public static string RecoverHealth4Name
			{
				get { return Get("Store/InstantUse/RecoverHealth4Name", false, 0); }
			}

			/// <summary>
			/// Like every property here, this one is read-only. To change the text, change what the
			/// key resolves to, not this class.
			/// </summary>
			public static string ReviveAllPlayersDescription
			{
				get { return Get("Store/InstantUse/ReviveAllPlayersDescription", false, 0); }
			}

			public static string ReviveAllPlayersName
			{
				get { return Get("Store/InstantUse/ReviveAllPlayersName", false, 0); }
			}

			public static string SteakDescription
			{
				get { return Get("Store/InstantUse/SteakDescription", false, 0); }
			}

			public static string SteakName
			{
				get { return Get("Store/InstantUse/SteakName", false, 0); }
			}
		}

		/// <summary>
		/// Story_Characters keys are bare numbers, and a C# identifier cannot start with a digit.
		/// Each property therefore adds a leading underscore, so key "Story/Characters/2" is read
		/// through _2. The class has properties for keys 0, 1, 2, 3 and 5.
		/// </summary>
		public static class Story_Characters
		{
			public static string _0
			{
				get { return Get("Story/Characters/0", false, 0); }
			}

			public static string _1
			{
				get { return Get("Story/Characters/1", false, 0); }
			}

			public static string _2
			{
				get { return Get("Story/Characters/2", false, 0); }
			}

			public static string _3
			{
				get { return Get("Story/Characters/3", false, 0); }
			}

			/// <summary>
			/// The key for each property is its name without the leading underscore, appended to
			/// "Story/Characters/".
			/// </summary>
			public static string _5
			{
				get { return Get("Story/Characters/5", false, 0); }
			}
		}

		public static partial class Story_Subtitles
		{
			/// <summary>
			/// Story_Subtitles keys are mostly long hyphenated hex strings. Hyphens are not legal
			/// in identifiers and the first character may be a digit. So each property name turns
			/// every hyphen into an underscore and adds one underscore in front:
			/// "001cd8ab-57ae-4db1-ba45-4a6a86ee57c7" becomes
			/// _001cd8ab_57ae_4db1_ba45_4a6a86ee57c7. To go back from a name to its key, drop the
			/// first underscore and turn the rest into hyphens.
			/// </summary>
			public static string _001cd8ab_57ae_4db1_ba45_4a6a86ee57c7
			{
				get { return Get("Story/Subtitles/001cd8ab-57ae-4db1-ba45-4a6a86ee57c7", false, 0); }
			}

			public static string _003c13a3_596e_4861_be83_919398aeec88
			{
				get { return Get("Story/Subtitles/003c13a3-596e-4861-be83-919398aeec88", false, 0); }
			}

			public static string _0055587d_7bac_432e_b6f2_add7d4b76a61
			{
				get { return Get("Story/Subtitles/0055587d-7bac-432e-b6f2-add7d4b76a61", false, 0); }
			}

			public static string _00eeac4d_f1ed_4f9c_859d_9cc2e2edbc18
			{
				get { return Get("Story/Subtitles/00eeac4d-f1ed-4f9c-859d-9cc2e2edbc18", false, 0); }
			}

			public static string _01a801de_d643_41d3_b49e_11f54b0ba485
			{
				get { return Get("Story/Subtitles/01a801de-d643-41d3-b49e-11f54b0ba485", false, 0); }
			}

			public static string _01fb1679_e6a9_4fb4_9091_2e9c4c00e3db
			{
				get { return Get("Story/Subtitles/01fb1679-e6a9-4fb4-9091-2e9c4c00e3db", false, 0); }
			}

			public static string _0212646e_97a9_41f9_9f64_f524a5c67c8e
			{
				get { return Get("Story/Subtitles/0212646e-97a9-41f9-9f64-f524a5c67c8e", false, 0); }
			}

			public static string _0328c520_4621_45de_aeae_85f36a485da5
			{
				get { return Get("Story/Subtitles/0328c520-4621-45de-aeae-85f36a485da5", false, 0); }
			}

			public static string _04c97f4e_4570_4524_8e7e_1a1b733e403c
			{
				get { return Get("Story/Subtitles/04c97f4e-4570-4524-8e7e-1a1b733e403c", false, 0); }
			}

			public static string _0659f413_a83e_46d3_a991_d6d3f7a2e7c8
			{
				get { return Get("Story/Subtitles/0659f413-a83e-46d3-a991-d6d3f7a2e7c8", false, 0); }
			}

			public static string _07099a6a_243d_449a_a21c_5a600c88021b
			{
				get { return Get("Story/Subtitles/07099a6a-243d-449a-a21c-5a600c88021b", false, 0); }
			}

			public static string _071aecbf_4d64_4a91_a8a1_6507740d6e44
			{
				get { return Get("Story/Subtitles/071aecbf-4d64-4a91-a8a1-6507740d6e44", false, 0); }
			}

			public static string _073d7584_0681_4618_8a25_5607f901a541
			{
				get { return Get("Story/Subtitles/073d7584-0681-4618-8a25-5607f901a541", false, 0); }
			}

			public static string _076fa9f1_83d2_4069_8299_bdc7e35d583d
			{
				get { return Get("Story/Subtitles/076fa9f1-83d2-4069-8299-bdc7e35d583d", false, 0); }
			}

			public static string _0840b6d6_90b2_46c1_87e6_4be19222356d
			{
				get { return Get("Story/Subtitles/0840b6d6-90b2-46c1-87e6-4be19222356d", false, 0); }
			}

			public static string _0843286a_bbaf_41e9_880a_1258323574ed
			{
				get { return Get("Story/Subtitles/0843286a-bbaf-41e9-880a-1258323574ed", false, 0); }
			}

			public static string _09192c29_9810_45a9_a7da_f847a7c9bf88
			{
				get { return Get("Story/Subtitles/09192c29-9810-45a9-a7da-f847a7c9bf88", false, 0); }
			}

			public static string _09adc891_439f_4849_9a06_550ab5baba10
			{
				get { return Get("Story/Subtitles/09adc891-439f-4849-9a06-550ab5baba10", false, 0); }
			}

			/// <summary>
			/// 0a1eaa89 comes after 09adc891 because, at the second character, the digit '9' sorts
			/// before the letter 'a'. In ordinal comparison all digits sort before lowercase
			/// letters.
			/// </summary>
			public static string _0a1eaa89_23e7_4fb1_8d5b_b0de294ecabe
			{
				get { return Get("Story/Subtitles/0a1eaa89-23e7-4fb1-8d5b-b0de294ecabe", false, 0); }
			}

			public static string _0a2f85da_84c9_4368_99d9_370c746d2508
			{
				get { return Get("Story/Subtitles/0a2f85da-84c9-4368-99d9-370c746d2508", false, 0); }
			}

			public static string _0a66dca4_1f1e_4115_85c3_209487b13277
			{
				get { return Get("Story/Subtitles/0a66dca4-1f1e-4115-85c3-209487b13277", false, 0); }
			}

			public static string _0a870fbb_5787_412f_9972_62f625d64cde
			{
				get { return Get("Story/Subtitles/0a870fbb-5787-412f-9972-62f625d64cde", false, 0); }
			}

			public static string _0aa48473_048d_4377_a47a_c7adac56bc49
			{
				get { return Get("Story/Subtitles/0aa48473-048d-4377-a47a-c7adac56bc49", false, 0); }
			}

			public static string _0be6b80e_5150_490b_aae6_046dec34fbcf
			{
				get { return Get("Story/Subtitles/0be6b80e-5150-490b-aae6-046dec34fbcf", false, 0); }
			}

			public static string _0cd017f0_7e74_4540_a64a_1f7b1fae50d3
			{
				get { return Get("Story/Subtitles/0cd017f0-7e74-4540-a64a-1f7b1fae50d3", false, 0); }
			}

			public static string _0cd88d33_76ca_4aca_9904_b73c7a659a7a
			{
				get { return Get("Story/Subtitles/0cd88d33-76ca-4aca-9904-b73c7a659a7a", false, 0); }
			}

			public static string _0df46d28_6825_4be7_8ea4_97e75c4cef96
			{
				get { return Get("Story/Subtitles/0df46d28-6825-4be7-8ea4-97e75c4cef96", false, 0); }
			}

			public static string _0e675446_561d_4e15_a06e_5671c09be9ed
			{
				get { return Get("Story/Subtitles/0e675446-561d-4e15-a06e-5671c09be9ed", false, 0); }
			}

			public static string _0ebb3eff_90f7_4555_9851_7f54b52b9f97
			{
				get { return Get("Story/Subtitles/0ebb3eff-90f7-4555-9851-7f54b52b9f97", false, 0); }
			}

			public static string _0f770b96_4295_44a8_9461_fa7b7b1d03ea
			{
				get { return Get("Story/Subtitles/0f770b96-4295-44a8-9461-fa7b7b1d03ea", false, 0); }
			}

			public static string _0fd4b8c6_5e64_470f_b2df_fac33841a26d
			{
				get { return Get("Story/Subtitles/0fd4b8c6-5e64-470f-b2df-fac33841a26d", false, 0); }
			}

			/// <summary>
			/// Short numeric keys such as "10" sit in the same class as the long ones. "10" comes
			/// after "0fd4b8c6-..." because '1' follows '0' at the first character. It comes before
			/// "1184dae8-..." because '0' precedes '1' at the second.
			/// </summary>
			public static string _10
			{
				get { return Get("Story/Subtitles/10", false, 0); }
			}

			public static string _1184dae8_3e95_44a8_8e34_5999e3a59271
			{
				get { return Get("Story/Subtitles/1184dae8-3e95-44a8-8e34-5999e3a59271", false, 0); }
			}

			public static string _1234e393_2284_43cd_8764_2c0e7b0fded5
			{
				get { return Get("Story/Subtitles/1234e393-2284-43cd-8764-2c0e7b0fded5", false, 0); }
			}

			public static string _12630155_2e0b_4744_8d9a_e0e60fd3d700
			{
				get { return Get("Story/Subtitles/12630155-2e0b-4744-8d9a-e0e60fd3d700", false, 0); }
			}

			public static string _1283b1e8_3c3e_4886_81ef_bd0225375641
			{
				get { return Get("Story/Subtitles/1283b1e8-3c3e-4886-81ef-bd0225375641", false, 0); }
			}

			/// <summary>
			/// 12a14134 comes after 1283b1e8 because, at the third character, 'a' sorts after '8'.
			/// </summary>
			public static string _12a14134_08f5_4af4_be50_79b41ca182c9
			{
				get { return Get("Story/Subtitles/12a14134-08f5-4af4-be50-79b41ca182c9", false, 0); }
			}

			/// <summary>
			/// "13" comes before "1306451d-..." because it is a prefix of that key. When all of a
			/// shorter string's characters match, ordinal comparison ranks the shorter string
			/// first.
			/// </summary>
			public static string _13
			{
				get { return Get("Story/Subtitles/13", false, 0); }
			}

			public static string _1306451d_0c42_46b6_a0fa_aec25bf377d8
			{
				get { return Get("Story/Subtitles/1306451d-0c42-46b6-a0fa-aec25bf377d8", false, 0); }
			}

			public static string _1357e703_15d2_4be8_8655_1ce246f1262b
			{
				get { return Get("Story/Subtitles/1357e703-15d2-4be8-8655-1ce246f1262b", false, 0); }
			}

			public static string _135b40bb_10e2_42eb_a364_b4571d453893
			{
				get { return Get("Story/Subtitles/135b40bb-10e2-42eb-a364-b4571d453893", false, 0); }
			}

			/// <summary>
			/// "14" comes before "140163c1-..." for the same prefix reason, which keeps both short
			/// and long keys in one sorted run.
			/// </summary>
			public static string _14
			{
				get { return Get("Story/Subtitles/14", false, 0); }
			}

			public static string _140163c1_40d3_4039_acaf_0e4d212f6cf1
			{
				get { return Get("Story/Subtitles/140163c1-40d3-4039-acaf-0e4d212f6cf1", false, 0); }
			}

			public static string _14130c6b_4c93_4a25_9f37_8842f53d1832
			{
				get { return Get("Story/Subtitles/14130c6b-4c93-4a25-9f37-8842f53d1832", false, 0); }
			}

			public static string _141478a4_b13f_461e_9ec6_2f2641e7a8b0
			{
				get { return Get("Story/Subtitles/141478a4-b13f-461e-9ec6-2f2641e7a8b0", false, 0); }
			}

			public static string _14485ea8_a7a3_447a_95b5_2725c8934429
			{
				get { return Get("Story/Subtitles/14485ea8-a7a3-447a-95b5-2725c8934429", false, 0); }
			}

			public static string _14d09157_c330_406e_b09f_7c0c2fbba40e
			{
				get { return Get("Story/Subtitles/14d09157-c330-406e-b09f-7c0c2fbba40e", false, 0); }
			}

			/// <summary>
			/// A new subtitle key can be added here or in another declaration of this partial
			/// class. Its property name still has to follow the underscore rule above and stay
			/// unique across the class, or the build fails.
			/// </summary>
			public static string _151a15c2_bdfd_45cd_882c_dd2c0adf8a2c
			{
				get { return Get("Story/Subtitles/151a15c2-bdfd-45cd-882c-dd2c0adf8a2c", false, 0); }
			}
		}
	}
}
