namespace BradaNo.Tools.NGUI {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A named set of label settings, applied by <see cref="GUITextState"/>. Only the enabled settings are applied.
	/// </summary>
	[Serializable]
	public class TextStyle {

		[Serializable] public class ToggledFont : ToggledValue<UIFont> { }
		[Serializable] public class ToggledOverflow : ToggledValue<UILabel.Overflow> { }
		[Serializable] public class ToggledPivot : ToggledValue<UIWidget.Pivot> { }
		[Serializable] public class ToggledEffect : ToggledValue<UILabel.Effect> { }

		public string name;

		public ToggledFont font = new ToggledFont();
		public List<FontLanguageMapping> fonts = new List<FontLanguageMapping>();
		public ToggledInt fontSizeLocalized = new ToggledInt();
		public ToggledColor fontColor = new ToggledColor();
		public ToggledOverflow overflowMethod = new ToggledOverflow();
		public ToggledBool keepCrispWhenShrunk = new ToggledBool();
		public ToggledInt maxLineCount = new ToggledInt();
		public ToggledInt spacingX = new ToggledInt();
		public List<SpacingLanguageMapping> spacingXByLanguage = new List<SpacingLanguageMapping>();
		public ToggledInt spacingY = new ToggledInt();
		public ToggledInt height = new ToggledInt();
		public ToggledInt width = new ToggledInt();
		public ToggledPivot pivot = new ToggledPivot();
		public ToggledBool useGradient = new ToggledBool();
		public ToggledColor gradientTop = new ToggledColor();
		public ToggledColor gradientBottom = new ToggledColor();
		public ToggledEffect effect = new ToggledEffect();
		public ToggledColor effectColor = new ToggledColor(Color.black);
		public ToggledVector2 effectDistance = new ToggledVector2(Vector2.one);
	}
}
