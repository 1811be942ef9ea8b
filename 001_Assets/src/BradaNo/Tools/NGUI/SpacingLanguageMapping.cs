namespace BradaNo.Tools.NGUI {
	using System;

	/// <summary>
	/// The letter spacing a <see cref="TextStyle"/> uses for one language.
	/// </summary>
	[Serializable]
	public class SpacingLanguageMapping {
		public Language Language;
		public ToggledInt spacing = new ToggledInt();
	}
}
