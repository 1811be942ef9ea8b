namespace BradaNo.Tools.NGUI {
	using System;

	/// <summary>
	/// The font a <see cref="TextStyle"/> uses for one language.
	/// </summary>
	[Serializable]
	public class FontLanguageMapping {
		public Language Language;
		public TextStyle.ToggledFont font = new TextStyle.ToggledFont();
	}
}
