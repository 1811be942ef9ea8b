/*
 * Restyles the UILabel on the same object when its GUI state changes. Each state has a named text
 * style and a toggle, and only enabled states apply a style. A name is resolved through the
 * overseer's text style data, then the enabled properties of the matching TextStyle are copied
 * onto the label and the label is marked changed. By default only the normal state is enabled,
 * with the name "Unique".
 */
using BradaNo.Tools.Logging;
namespace BradaNo.Tools.NGUI {
	using UnityEngine;

	/// <summary>
	/// This is only be used with <see cref="UILabel"/>.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class GUITextState : MonoBehaviour, IGUIStateful {

		public const string Unique = "Unique";

		/// <summary>
		/// Serialized and hidden so the looked-up UILabel is kept with the component; the Label
		/// property fills it on first use.
		/// </summary>
		[HideInInspector][SerializeField] private UILabel cachedLabel = null;
		public ToggledString normalStyle = new ToggledString(Unique, true);
		public ToggledString selectedStyle = new ToggledString(Unique, false);
		public ToggledString pressedStyle = new ToggledString(Unique, false);
		public ToggledString disabledStyle = new ToggledString(Unique, false);

		public UILabel Label {
			get {
				if (this.cachedLabel == null) {
					this.cachedLabel = this.GetComponent<UILabel>();
				}
				return this.cachedLabel;
			}
		}

		#region IGUIStateful
		/// <summary>
		/// The Highlighted state uses selectedStyle.
		/// </summary>
		public void GoToState(GUIState state) {
			switch (state) {
			case GUIState.Normal:
				// A disabled toggle leaves the label as it was, so earlier styling carries over
				// into that state.
				if (normalStyle.enabled) ApplyStyle(normalStyle.value);
				break;
			case GUIState.Highlighted:
				if (selectedStyle.enabled) ApplyStyle(selectedStyle.value);
				break;
			case GUIState.Pressed:
				if (pressedStyle.enabled) ApplyStyle(pressedStyle.value);
				break;
			case GUIState.Disabled:
				if (disabledStyle.enabled) ApplyStyle(disabledStyle.value);
				break;
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented: {0}: {1}", state.GetType(), state);
				break;
			}
		}
		#endregion

		public void ApplyStyle(string styleName) {
			var overseer = RROverseer.GetInstance();
			// Without the overseer no style data is reachable, so the call logs an error and does
			// nothing.
			if (overseer == null) {
				PDLogger.LogError(this, "Unable to find overseer");
				return;
			}

			var textStyleData = overseer.TextStyleData;
			// If the name matches no style and the lookup returns null, the overload below returns
			// without changes.
			this.ApplyStyle(textStyleData.FindStyle(styleName));
		}

		public void ApplyStyle(TextStyle style) {
			// Labels flagged IgnoreTextStyle keep their own settings.
			if (style == null || this.Label.IgnoreTextStyle) return;

			// Only properties switched on in the style are copied, so a style can override just
			// the colour or font and leave the rest.
			if (style.font.enabled) this.Label.bitmapFont = style.font.value;
			if (style.fontSizeLocalized.enabled) this.Label.fontSize = style.fontSizeLocalized.value;
			if (style.fontColor.enabled) this.Label.color = style.fontColor.value;
			if (style.overflowMethod.enabled) this.Label.overflowMethod = style.overflowMethod.value;
			if (style.keepCrispWhenShrunk.enabled) this.Label.keepCrispWhenShrunk = style.keepCrispWhenShrunk.value;
			if (style.maxLineCount.enabled) this.Label.maxLineCount = style.maxLineCount.value;
			if (style.spacingX.enabled) this.Label.spacingX = style.spacingX.value;
			if (style.spacingY.enabled) this.Label.spacingY = style.spacingY.value;
			if (style.height.enabled) this.Label.height = style.height.value;
			if (style.width.enabled) this.Label.width = style.width.value;
			if (style.pivot.enabled) this.Label.pivot = style.pivot.value;
			if (style.useGradient.enabled) this.Label.applyGradient = style.useGradient.value;
			if (style.gradientTop.enabled) this.Label.gradientTop = style.gradientTop.value;
			if (style.gradientBottom.enabled) this.Label.gradientBottom = style.gradientBottom.value;
			if (style.effect.enabled) this.Label.effectStyle = style.effect.value;
			if (style.effectColor.enabled) this.Label.effectColor = style.effectColor.value;
			if (style.effectDistance.enabled) this.Label.effectDistance = style.effectDistance.value;

			// Marks the label changed so NGUI rebuilds it with the new settings.
			this.Label.MarkAsChanged();
		}
	}
}
