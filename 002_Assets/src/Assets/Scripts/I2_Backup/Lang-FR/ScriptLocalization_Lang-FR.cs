/*
 * Exposes localized display strings as static read-only properties, grouped into nested static
 * classes under ScriptLocalization. The groups cover character and rider names, online match
 * messages, rider and skill descriptions, scene names and a skill status label. Every getter works
 * the same way: it passes one hard-coded term key to ScriptLocalization.Get with the constant
 * arguments false and 0 and returns the result unchanged. The nested class names follow the
 * slash-separated key paths, with underscores in place of slashes, so
 * Rider_Description_Multiplayer reads keys beginning with Rider/Description/Multiplayer/. No state
 * is held and no call order is required, because each property read is an independent lookup.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Name_Imperial
		{
			/// <summary>
			/// Each getter in this group reads a key under Name/Imperial/ whose last segment
			/// matches the property name, so Vacuum resolves to Name/Imperial/Vacuum. The key is a
			/// string literal and is not derived from the property name at run time. Renaming a
			/// property therefore leaves its lookup unchanged. Editing the literal means a term
			/// with the new path has to exist in the localization data for Get to find it.
			/// </summary>
			public static string Vacuum
			{
				get
				{
					// Nothing is cached, so every read of Vacuum calls Get again and returns
					// whatever Get yields at that moment. The arguments false and 0 are the same
					// constants used by every getter in this file. Passing different values in one
					// getter would make that lookup behave unlike all the others.
					return ScriptLocalization.Get("Name/Imperial/Vacuum", false, 0);
				}
			}

			public static string Vector
			{
				get
				{
					return ScriptLocalization.Get("Name/Imperial/Vector", false, 0);
				}
			}

			public static string Xan
			{
				get
				{
					return ScriptLocalization.Get("Name/Imperial/Xan", false, 0);
				}
			}

			public static string Yangi
			{
				get
				{
					return ScriptLocalization.Get("Name/Imperial/Yangi", false, 0);
				}
			}

			public static string Zimeon
			{
				get
				{
					return ScriptLocalization.Get("Name/Imperial/Zimeon", false, 0);
				}
			}
		}

		/// <summary>
		/// Groups the two keys under Name/MrHealth/. The underscore in the class name stands for
		/// the slash between the first two key segments, so StreetPharmacist maps to
		/// Name/MrHealth/StreetPharmacist. Callers reach it as
		/// ScriptLocalization.Name_MrHealth.StreetPharmacist. Being static, the class has no
		/// instances and no fields.
		/// </summary>
		public static class Name_MrHealth
		{
			public static string StreetPharmacist
			{
				get
				{
					return ScriptLocalization.Get("Name/MrHealth/StreetPharmacist", false, 0);
				}
			}

			public static string TheRedPill
			{
				get
				{
					return ScriptLocalization.Get("Name/MrHealth/TheRedPill", false, 0);
				}
			}
		}

		/// <summary>
		/// Uses the same layout as the other Name_ groups, with both keys under Name/MrMoney/. A
		/// property added here must carry its own literal key, because nothing ties the key to the
		/// class name. A getter copied from a neighbouring class with its middle segment left
		/// unchanged would read that other group's term.
		/// </summary>
		public static class Name_MrMoney
		{
			public static string CashFlow
			{
				get
				{
					return ScriptLocalization.Get("Name/MrMoney/CashFlow", false, 0);
				}
			}

			public static string MadMoney
			{
				get
				{
					return ScriptLocalization.Get("Name/MrMoney/MadMoney", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds two keys under Name/MrNitro/. TheBluePill here and TheRedPill in Name_MrHealth sit
		/// in different key trees, so they are separate terms and are fetched by separate lookups.
		/// </summary>
		public static class Name_MrNitro
		{
			public static string JuiceBox
			{
				get
				{
					return ScriptLocalization.Get("Name/MrNitro/JuiceBox", false, 0);
				}
			}

			public static string TheBluePill
			{
				get
				{
					return ScriptLocalization.Get("Name/MrNitro/TheBluePill", false, 0);
				}
			}
		}

		/// <summary>
		/// Keys live under Name/PipebombMan/. The literals keep the exact spelling used as the term
		/// path; for example, ShortFuze reads Name/PipebombMan/ShortFuze. A literal with any other
		/// spelling would name a different term.
		/// </summary>
		public static class Name_PipebombMan
		{
			public static string DickDynamite
			{
				get
				{
					return ScriptLocalization.Get("Name/PipebombMan/DickDynamite", false, 0);
				}
			}

			public static string ShortFuze
			{
				get
				{
					return ScriptLocalization.Get("Name/PipebombMan/ShortFuze", false, 0);
				}
			}
		}

		/// <summary>
		/// The largest name group, reading keys under Name/Sigma/. Its properties are listed in
		/// alphabetical order ignoring case, which is why Gazer comes before GLaDOS. Keeping that
		/// order when adding a property makes duplicates easy to spot, since two getters with the
		/// same name would not compile inside one class.
		/// </summary>
		public static class Name_Sigma
		{
			public static string Ace
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Ace", false, 0);
				}
			}

			public static string Astro
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Astro", false, 0);
				}
			}

			public static string Bartholomew
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Bartholomew", false, 0);
				}
			}

			public static string Bucktown
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Bucktown", false, 0);
				}
			}

			public static string Chibi
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Chibi", false, 0);
				}
			}

			public static string Darkfield
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Darkfield", false, 0);
				}
			}

			public static string Dex
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Dex", false, 0);
				}
			}

			public static string Drexx
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Drexx", false, 0);
				}
			}

			public static string Fisty
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Fisty", false, 0);
				}
			}

			public static string Gazer
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Gazer", false, 0);
				}
			}

			/// <summary>
			/// The literal repeats the mixed casing of the property name exactly, as
			/// Name/Sigma/GLaDOS. The getter passes the string to Get untouched, so any edit must
			/// keep it identical to the term's path in the localization data.
			/// </summary>
			public static string GLaDOS
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/GLaDOS", false, 0);
				}
			}

			public static string Hacker
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Hacker", false, 0);
				}
			}

			public static string Hal
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Hal", false, 0);
				}
			}

			public static string JohnnySix
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/JohnnySix", false, 0);
				}
			}

			public static string Kai
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Kai", false, 0);
				}
			}

			public static string Neptune
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Neptune", false, 0);
				}
			}

			public static string Nyco
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Nyco", false, 0);
				}
			}

			public static string Omega
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Omega", false, 0);
				}
			}

			public static string Orion
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Orion", false, 0);
				}
			}

			public static string Phenix
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Phenix", false, 0);
				}
			}

			public static string RamenNoodle
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/RamenNoodle", false, 0);
				}
			}

			public static string Razor
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Razor", false, 0);
				}
			}

			public static string Rekt
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Rekt", false, 0);
				}
			}

			public static string SkossasFlakstom
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/SkossasFlakstom", false, 0);
				}
			}

			public static string Slim
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Slim", false, 0);
				}
			}

			public static string Steel
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Steel", false, 0);
				}
			}

			public static string Turinga
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Turinga", false, 0);
				}
			}

			public static string Wadsworth
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Wadsworth", false, 0);
				}
			}

			public static string Zane
			{
				get
				{
					return ScriptLocalization.Get("Name/Sigma/Zane", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads keys under Name/Sixer/, listed alphabetically in the same way as Name_Sigma. Each
		/// property is a read-only lookup with no setter. What a property shows can therefore only
		/// change through the data behind Get, never through this class.
		/// </summary>
		public static class Name_Sixer
		{
			public static string Bernice
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Bernice", false, 0);
				}
			}

			public static string Biff
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Biff", false, 0);
				}
			}

			public static string Brog
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Brog", false, 0);
				}
			}

			public static string BugBrain
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/BugBrain", false, 0);
				}
			}

			public static string Chike
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Chike", false, 0);
				}
			}

			public static string ColonelShite
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/ColonelShite", false, 0);
				}
			}

			public static string DingleDan
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/DingleDan", false, 0);
				}
			}

			public static string Eyecrust
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Eyecrust", false, 0);
				}
			}

			public static string Fiya
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Fiya", false, 0);
				}
			}

			public static string Golub
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Golub", false, 0);
				}
			}

			public static string Grinner
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Grinner", false, 0);
				}
			}

			public static string Hellsarge
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Hellsarge", false, 0);
				}
			}

			public static string KingDick
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/KingDick", false, 0);
				}
			}

			public static string Krotch
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Krotch", false, 0);
				}
			}

			public static string Krum
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Krum", false, 0);
				}
			}

			public static string Lump
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Lump", false, 0);
				}
			}

			public static string PanHead
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/PanHead", false, 0);
				}
			}

			public static string Retch
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Retch", false, 0);
				}
			}

			public static string RickyRoach
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/RickyRoach", false, 0);
				}
			}

			public static string Rymjob
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Rymjob", false, 0);
				}
			}

			public static string Sak
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Sak", false, 0);
				}
			}

			public static string Sarge
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Sarge", false, 0);
				}
			}

			public static string Shriek
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Shriek", false, 0);
				}
			}

			public static string Skar
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Skar", false, 0);
				}
			}

			public static string Skiff
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Skiff", false, 0);
				}
			}

			public static string Skullrod
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Skullrod", false, 0);
				}
			}

			public static string Snatch
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Snatch", false, 0);
				}
			}

			public static string StickyPete
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/StickyPete", false, 0);
				}
			}

			public static string Toast
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Toast", false, 0);
				}
			}

			public static string Tristrum
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Tristrum", false, 0);
				}
			}

			public static string Tyrone
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Tyrone", false, 0);
				}
			}

			public static string Widow
			{
				get
				{
					return ScriptLocalization.Get("Name/Sixer/Widow", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds message texts for online play, read from keys directly under Online/ with no
		/// second segment, which is why the class name has no underscore. The getters take no
		/// arguments and do no formatting of their own. Any value inserted into one of these
		/// messages is the caller's job.
		/// </summary>
		public static class Online
		{
			public static string Defeat
			{
				get
				{
					return ScriptLocalization.Get("Online/Defeat", false, 0);
				}
			}

			/// <summary>
			/// Go maps one fixed key, Online/Go, to its text like every other getter here. Short
			/// names are no different in lookup cost or behaviour from long ones.
			/// </summary>
			public static string Go
			{
				get
				{
					return ScriptLocalization.Get("Online/Go", false, 0);
				}
			}

			public static string MatchPoint
			{
				get
				{
					return ScriptLocalization.Get("Online/MatchPoint", false, 0);
				}
			}

			public static string PlayerCrossedFinishLine
			{
				get
				{
					return ScriptLocalization.Get("Online/PlayerCrossedFinishLine", false, 0);
				}
			}

			public static string PressTToChat
			{
				get
				{
					return ScriptLocalization.Get("Online/PressTToChat", false, 0);
				}
			}

			public static string RaceEndsIn
			{
				get
				{
					return ScriptLocalization.Get("Online/RaceEndsIn", false, 0);
				}
			}

			public static string RaceLost
			{
				get
				{
					return ScriptLocalization.Get("Online/RaceLost", false, 0);
				}
			}

			public static string RaceStartingMessage
			{
				get
				{
					return ScriptLocalization.Get("Online/RaceStartingMessage", false, 0);
				}
			}

			public static string RaceWon
			{
				get
				{
					return ScriptLocalization.Get("Online/RaceWon", false, 0);
				}
			}

			public static string ReadyMessage
			{
				get
				{
					return ScriptLocalization.Get("Online/ReadyMessage", false, 0);
				}
			}

			public static string RebalancedTeams
			{
				get
				{
					return ScriptLocalization.Get("Online/RebalancedTeams", false, 0);
				}
			}

			public static string TimeLeft
			{
				get
				{
					return ScriptLocalization.Get("Online/TimeLeft", false, 0);
				}
			}

			public static string Victory
			{
				get
				{
					return ScriptLocalization.Get("Online/Victory", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads rider names under the one-level key prefix Rider/. Several property names reappear
		/// in Rider_Description, Rider_Multiplayer and Rider_Description_Multiplayer. The nested
		/// classes keep these apart, and each copy reads a different key: ShovelKnight here reads
		/// Rider/ShovelKnight, while Rider_Multiplayer.ShovelKnight reads
		/// Rider/Multiplayer/ShovelKnight.
		/// </summary>
		public static class Rider
		{
			public static string CounterCounterTerrorist
			{
				get
				{
					return ScriptLocalization.Get("Rider/CounterCounterTerrorist", false, 0);
				}
			}

			public static string DavidDunn
			{
				get
				{
					return ScriptLocalization.Get("Rider/DavidDunn", false, 0);
				}
			}

			public static string Dutch
			{
				get
				{
					return ScriptLocalization.Get("Rider/Dutch", false, 0);
				}
			}

			public static string ElijahPrice
			{
				get
				{
					return ScriptLocalization.Get("Rider/ElijahPrice", false, 0);
				}
			}

			public static string Felicia
			{
				get
				{
					return ScriptLocalization.Get("Rider/Felicia", false, 0);
				}
			}

			public static string GordonGekko
			{
				get
				{
					return ScriptLocalization.Get("Rider/GordonGekko", false, 0);
				}
			}

			public static string GorillaBulldog
			{
				get
				{
					return ScriptLocalization.Get("Rider/GorillaBulldog", false, 0);
				}
			}

			public static string GuyDragon
			{
				get
				{
					return ScriptLocalization.Get("Rider/GuyDragon", false, 0);
				}
			}

			public static string Halloween
			{
				get
				{
					return ScriptLocalization.Get("Rider/Halloween", false, 0);
				}
			}

			public static string JackTraven
			{
				get
				{
					return ScriptLocalization.Get("Rider/JackTraven", false, 0);
				}
			}

			public static string JohnSpartan
			{
				get
				{
					return ScriptLocalization.Get("Rider/JohnSpartan", false, 0);
				}
			}

			public static string LeonardShelby
			{
				get
				{
					return ScriptLocalization.Get("Rider/LeonardShelby", false, 0);
				}
			}

			public static string LightSoldier
			{
				get
				{
					return ScriptLocalization.Get("Rider/LightSoldier", false, 0);
				}
			}

			public static string MotoSoldier
			{
				get
				{
					return ScriptLocalization.Get("Rider/MotoSoldier", false, 0);
				}
			}

			public static string NathanAlgren
			{
				get
				{
					return ScriptLocalization.Get("Rider/NathanAlgren", false, 0);
				}
			}

			public static string NitroPunk
			{
				get
				{
					return ScriptLocalization.Get("Rider/NitroPunk", false, 0);
				}
			}

			public static string OrangeBob
			{
				get
				{
					return ScriptLocalization.Get("Rider/OrangeBob", false, 0);
				}
			}

			public static string Psycho
			{
				get
				{
					return ScriptLocalization.Get("Rider/Psycho", false, 0);
				}
			}

			public static string PunkRider
			{
				get
				{
					return ScriptLocalization.Get("Rider/PunkRider", false, 0);
				}
			}

			public static string RedStreet
			{
				get
				{
					return ScriptLocalization.Get("Rider/RedStreet", false, 0);
				}
			}

			public static string Santa
			{
				get
				{
					return ScriptLocalization.Get("Rider/Santa", false, 0);
				}
			}

			public static string ShovelKnight
			{
				get
				{
					return ScriptLocalization.Get("Rider/ShovelKnight", false, 0);
				}
			}

			public static string SpeedMan
			{
				get
				{
					return ScriptLocalization.Get("Rider/SpeedMan", false, 0);
				}
			}

			/// <summary>
			/// Standard is an ordinary term under Rider/ and is read the same way as the named
			/// riders. Nothing in this getter treats it as a default or fallback value.
			/// </summary>
			public static string Standard
			{
				get
				{
					return ScriptLocalization.Get("Rider/Standard", false, 0);
				}
			}

			public static string WeaponSaver
			{
				get
				{
					return ScriptLocalization.Get("Rider/WeaponSaver", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads keys under Rider/Backer/. The last segment of each key is written out in the
		/// literal, separately from the property name. When tracing which term a property shows,
		/// search for the key string inside its getter rather than assume it repeats the property
		/// name.
		/// </summary>
		public static class Rider_Backer
		{
			public static string AlexStaehlin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/JordanPike", false, 0);
				}
			}

			public static string BilVanNess
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/MorganHale", false, 0);
				}
			}

			public static string DaveHokama
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/CaseyLund", false, 0);
				}
			}

			public static string DavidPallas
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/RileyMarsh", false, 0);
				}
			}

			public static string EricWaklet
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/TaylorBrook", false, 0);
				}
			}

			public static string GuilhermeTanaka
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/QuinnAdler", false, 0);
				}
			}

			public static string JamesMartin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/AveryStone", false, 0);
				}
			}

			public static string JasonGrubb
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/DrewCalder", false, 0);
				}
			}

			public static string NickChauvin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/ParkerVale", false, 0);
				}
			}

			public static string RafaelMenezes
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/SkylerReed", false, 0);
				}
			}

			public static string RakiSingh
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/RowanFinch", false, 0);
				}
			}

			public static string TylerDoty
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/HaydenCross", false, 0);
				}
			}

			public static string VillainLee
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/LoganWebb", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds description texts read from Rider/Backer/Description/, using property names also
		/// found in Rider_Backer. The class name puts Description after Backer, exactly as the key
		/// does. A backer's name and its description are two separate terms, so showing both takes
		/// one read from Rider_Backer and one from this class.
		/// </summary>
		public static class Rider_Backer_Description
		{
			public static string AlexStaehlin
			{
				get
				{
					// Each getter here ends in the same last key segment as the Rider_Backer
					// getter with the same property name. Name and description therefore stay
					// aligned through the key literals, not through any shared code, and editing
					// one literal without the other breaks the pairing.
					return ScriptLocalization.Get("Rider/Backer/Description/JordanPike", false, 0);
				}
			}

			public static string BilVanNess
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/MorganHale", false, 0);
				}
			}

			public static string DaveHokama
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/CaseyLund", false, 0);
				}
			}

			public static string DavidPallas
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/RileyMarsh", false, 0);
				}
			}

			public static string GuilhermeTanaka
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/QuinnAdler", false, 0);
				}
			}

			public static string JamesMartin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/AveryStone", false, 0);
				}
			}

			public static string JasonGrubb
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/DrewCalder", false, 0);
				}
			}

			public static string NickChauvin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/ParkerVale", false, 0);
				}
			}

			public static string RafaelMenezes
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/SkylerReed", false, 0);
				}
			}

			public static string RakiSingh
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/RowanFinch", false, 0);
				}
			}

			public static string TylerDoty
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/HaydenCross", false, 0);
				}
			}

			public static string VillainLee
			{
				get
				{
					return ScriptLocalization.Get("Rider/Backer/Description/LoganWebb", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds rider description texts under Rider/Description/. Every property name here also
		/// appears in Rider, and the two are paired only by naming. For example, Santa here reads
		/// Rider/Description/Santa, while Rider.Santa reads Rider/Santa.
		/// </summary>
		public static class Rider_Description
		{
			public static string DavidDunn
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/DavidDunn", false, 0);
				}
			}

			public static string Dutch
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/Dutch", false, 0);
				}
			}

			public static string ElijahPrice
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/ElijahPrice", false, 0);
				}
			}

			public static string Felicia
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/Felicia", false, 0);
				}
			}

			public static string GordonGekko
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/GordonGekko", false, 0);
				}
			}

			public static string JackTraven
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/JackTraven", false, 0);
				}
			}

			public static string JohnSpartan
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/JohnSpartan", false, 0);
				}
			}

			public static string LeonardShelby
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/LeonardShelby", false, 0);
				}
			}

			public static string MotoSoldier
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/MotoSoldier", false, 0);
				}
			}

			public static string NathanAlgren
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/NathanAlgren", false, 0);
				}
			}

			public static string NitroPunk
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/NitroPunk", false, 0);
				}
			}

			public static string Santa
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/Santa", false, 0);
				}
			}

			public static string ShovelKnight
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/ShovelKnight", false, 0);
				}
			}

			public static string SpeedMan
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/SpeedMan", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds two description terms nested one level deeper, under
		/// Rider/Description/Multiplayer/. The class name lists the segments in the same order as
		/// the key, so GorillaBulldog reads Rider/Description/Multiplayer/GorillaBulldog. Both
		/// property names also appear in Rider, and neither appears in Rider_Description.
		/// </summary>
		public static class Rider_Description_Multiplayer
		{
			public static string GorillaBulldog
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/Multiplayer/GorillaBulldog", false, 0);
				}
			}

			public static string LightSoldier
			{
				get
				{
					return ScriptLocalization.Get("Rider/Description/Multiplayer/LightSoldier", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads multiplayer rider names under Rider/Multiplayer/. Apart from ShovelKnight, none of
		/// these property names appears in any other rider class. Street here is a separate term
		/// from RedStreet in Rider.
		/// </summary>
		public static class Rider_Multiplayer
		{
			public static string AllyAssault
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/AllyAssault", false, 0);
				}
			}

			public static string Assassin
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/Assassin", false, 0);
				}
			}

			public static string BarbarianPredator
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/BarbarianPredator", false, 0);
				}
			}

			public static string BarbarianUnderworld
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/BarbarianUnderworld", false, 0);
				}
			}

			public static string BusinessMan
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/BusinessMan", false, 0);
				}
			}

			public static string CommandoCop
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/CommandoCop", false, 0);
				}
			}

			public static string FemaleCyborg
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/FemaleCyborg", false, 0);
				}
			}

			public static string FemaleMercenary
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/FemaleMercenary", false, 0);
				}
			}

			public static string Mentor
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/Mentor", false, 0);
				}
			}

			public static string Paramilitary
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/Paramilitary", false, 0);
				}
			}

			public static string ShovelKnight
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/ShovelKnight", false, 0);
				}
			}

			public static string SpaceCadet
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/SpaceCadet", false, 0);
				}
			}

			public static string SpaceMarine
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/SpaceMarine", false, 0);
				}
			}

			public static string Street
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/Street", false, 0);
				}
			}

			/// <summary>
			/// The all-capital key segment matches the property name letter for letter, giving
			/// Rider/Multiplayer/SWAT.
			/// </summary>
			public static string SWAT
			{
				get
				{
					return ScriptLocalization.Get("Rider/Multiplayer/SWAT", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads scene names under Scene/, with eight properties in alphabetical order. A getter
		/// here returns only the display text and does not identify or load a scene. Code that maps
		/// a scene to its name must choose which property to read.
		/// </summary>
		public static class Scene
		{
			public static string AmericasRuins
			{
				get
				{
					return ScriptLocalization.Get("Scene/AmericasRuins", false, 0);
				}
			}

			public static string DevilsBridge
			{
				get
				{
					return ScriptLocalization.Get("Scene/DevilsBridge", false, 0);
				}
			}

			public static string DevilsCave
			{
				get
				{
					return ScriptLocalization.Get("Scene/DevilsCave", false, 0);
				}
			}

			public static string FullSpectrumHighway
			{
				get
				{
					return ScriptLocalization.Get("Scene/FullSpectrumHighway", false, 0);
				}
			}

			public static string ImminentDeath
			{
				get
				{
					return ScriptLocalization.Get("Scene/ImminentDeath", false, 0);
				}
			}

			public static string RagingPlateau
			{
				get
				{
					return ScriptLocalization.Get("Scene/RagingPlateau", false, 0);
				}
			}

			public static string RidgeRampage
			{
				get
				{
					return ScriptLocalization.Get("Scene/RidgeRampage", false, 0);
				}
			}

			public static string Thundersnow
			{
				get
				{
					return ScriptLocalization.Get("Scene/Thundersnow", false, 0);
				}
			}
		}

		/// <summary>
		/// Holds a single term, Skill/Disabled, directly under Skill/. It sits apart from
		/// Skill_Description and Skill_Name because its key has only two segments.
		/// </summary>
		public static class Skill
		{
			public static string Disabled
			{
				get
				{
					return ScriptLocalization.Get("Skill/Disabled", false, 0);
				}
			}
		}

		/// <summary>
		/// Reads skill description texts under Skill/Description/. The same last segment can exist
		/// in more than one skill tree. AdditionalStoreItems here reads
		/// Skill/Description/AdditionalStoreItems, while Skill_Name.AdditionalStoreItems reads
		/// Skill/Name/AdditionalStoreItems, so a skill's label and its description take separate
		/// lookups.
		/// </summary>
		public static class Skill_Description
		{
			public static string AdditionalStoreItems
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/AdditionalStoreItems", false, 0);
				}
			}

			public static string AlliesAttackDamageUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/AlliesAttackDamageUp", false, 0);
				}
			}

			public static string AlliesStartIncreasedHealth
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/AlliesStartIncreasedHealth", false, 0);
				}
			}

			public static string AmmunitionUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/AmmunitionUp", false, 0);
				}
			}

			public static string BaseArmorUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/BaseArmorUp", false, 0);
				}
			}

			public static string BaseDamageUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/BaseDamageUp", false, 0);
				}
			}

			public static string BetterHPInStore
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/BetterHPInStore", false, 0);
				}
			}

			public static string BikeUpgrade
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/BikeUpgrade", false, 0);
				}
			}

			public static string CashGainUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/CashGainUp", false, 0);
				}
			}

			public static string ConvertNitroToHealth
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/ConvertNitroToHealth", false, 0);
				}
			}

			public static string CritChanceUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/CritChanceUp", false, 0);
				}
			}

			public static string CritDamageUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/CritDamageUp", false, 0);
				}
			}

			public static string DefyDeath
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/DefyDeath", false, 0);
				}
			}

			public static string DisarmChanceUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/DisarmChanceUp", false, 0);
				}
			}

			public static string DoubleMaxHealth
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/DoubleMaxHealth", false, 0);
				}
			}

			public static string FasterCritCharge
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/FasterCritCharge", false, 0);
				}
			}

			public static string GainCritKick
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/GainCritKick", false, 0);
				}
			}

			public static string HealthGainUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/HealthGainUp", false, 0);
				}
			}

			public static string HitStunDown
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/HitStunDown", false, 0);
				}
			}

			public static string IncreaseMissionReward
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/IncreaseMissionReward", false, 0);
				}
			}

			public static string KeepXPOnRestart
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/KeepXPOnRestart", false, 0);
				}
			}

			public static string LessDamageFromBullets
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/LessDamageFromBullets", false, 0);
				}
			}

			public static string LessDamageFromCombat
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/LessDamageFromCombat", false, 0);
				}
			}

			public static string LessDamageFromCrashing
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/LessDamageFromCrashing", false, 0);
				}
			}

			public static string LessDamageFromMelee
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/LessDamageFromMelee", false, 0);
				}
			}

			public static string LessDamageFromSwords
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/LessDamageFromSwords", false, 0);
				}
			}

			public static string MaxHealthUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/MaxHealthUp", false, 0);
				}
			}

			public static string MaxNitroUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/MaxNitroUp", false, 0);
				}
			}

			/// <summary>
			/// MrHealth, MrMoney and MrNitro read keys under Skill/Description/. These are
			/// unrelated in the key tree to the Name/MrHealth/, Name/MrMoney/ and Name/MrNitro/
			/// groups, so editing one tree does not change the other.
			/// </summary>
			public static string MrHealth
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/MrHealth", false, 0);
				}
			}

			public static string MrMoney
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/MrMoney", false, 0);
				}
			}

			public static string MrNitro
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/MrNitro", false, 0);
				}
			}

			public static string NitroGainUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/NitroGainUp", false, 0);
				}
			}

			/// <summary>
			/// SkipLevel2, SkipLevel3 and SkipLevels are three separate terms. The digit is part of
			/// the key text, not a parameter, and no getter here builds a key from a number.
			/// </summary>
			public static string SkipLevel2
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/SkipLevel2", false, 0);
				}
			}

			public static string SkipLevel3
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/SkipLevel3", false, 0);
				}
			}

			public static string SkipLevels
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/SkipLevels", false, 0);
				}
			}

			/// <summary>
			/// The StartWith getters differ only in their last key segment, and each one is a fixed
			/// literal. Adding a new starting item therefore needs its own property and its own
			/// term.
			/// </summary>
			public static string StartWithC4
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithC4", false, 0);
				}
			}

			public static string StartWithFullNitro
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithFullNitro", false, 0);
				}
			}

			public static string StartWithGun
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithGun", false, 0);
				}
			}

			public static string StartWithJumpJets
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithJumpJets", false, 0);
				}
			}

			public static string StartWithPipe
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithPipe", false, 0);
				}
			}

			public static string StartWithPowerShield
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithPowerShield", false, 0);
				}
			}

			public static string StartWithSword
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StartWithSword", false, 0);
				}
			}

			public static string StoreCostDown
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/StoreCostDown", false, 0);
				}
			}

			public static string SuperMoneyGainUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/SuperMoneyGainUp", false, 0);
				}
			}

			public static string Unlock2StarWeapons
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/Unlock2StarWeapons", false, 0);
				}
			}

			public static string WeaponDurabilityUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/WeaponDurabilityUp", false, 0);
				}
			}

			public static string XPGainUp
			{
				get
				{
					return ScriptLocalization.Get("Skill/Description/XPGainUp", false, 0);
				}
			}
		}

		public static partial class Skill_Name
		{
			/// <summary>
			/// Reads Skill/Name/AdditionalStoreItems, the label counterpart to
			/// Skill_Description.AdditionalStoreItems. The two share a property name but not a key,
			/// so changing one term leaves the other untouched.
			/// </summary>
			public static string AdditionalStoreItems
			{
				get
				{
					return ScriptLocalization.Get("Skill/Name/AdditionalStoreItems", false, 0);
				}
			}
		}
	}
}
