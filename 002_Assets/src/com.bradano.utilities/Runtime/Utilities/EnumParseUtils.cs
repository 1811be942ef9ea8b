using System;

namespace BradaNo.Tools
{
	/// <summary>
	/// Enum parsing constrained to enums: use as EnumParseUtils&lt;Enum&gt;.TryParse(text, out value).
	/// </summary>
	public static class EnumParseUtils<TEnumBase> where TEnumBase : class
	{
		/// <summary>
		/// Parses the name of a member of T. False if the text names no member.
		/// </summary>
		public static bool TryParse<T>(string text, out T result) where T : struct, TEnumBase
		{
			return Enum.TryParse(text, false, out result) && Enum.IsDefined(typeof(T), result);
		}
	}
}
