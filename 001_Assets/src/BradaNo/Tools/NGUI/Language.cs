namespace BradaNo.Tools.NGUI {
	using System.ComponentModel;

	/// <summary>
	/// The languages that text styles map fonts and spacing for. The description is the language's name in I2 Localization.
	/// </summary>
	public enum Language {
		[Description("English")] English
	}
}
