namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static class Weapons_StatNames
		{
			public static string Ammo { get { return ScriptLocalization.Get( "Weapons/StatNames/Ammo" ); } }
			public static string AttackSpeed { get { return ScriptLocalization.Get( "Weapons/StatNames/AttackSpeed" ); } }
			public static string Damage { get { return ScriptLocalization.Get( "Weapons/StatNames/Damage" ); } }
			public static string FireRate { get { return ScriptLocalization.Get( "Weapons/StatNames/FireRate" ); } }
			public static string Range { get { return ScriptLocalization.Get( "Weapons/StatNames/Range" ); } }
		}
	}
}
