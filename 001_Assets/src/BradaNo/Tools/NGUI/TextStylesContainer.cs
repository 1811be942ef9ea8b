/*
 * Holds a list of text styles; FindStyle returns the first style whose name matches exactly, or
 * null when none does.
 */
namespace BradaNo.Tools.NGUI {
	using System.Collections.Generic;
	using UnityEngine;

	public class TextStylesContainer : ScriptableObject {
		public List<TextStyle> styles = new List<TextStyle>();

		// Public API

		public TextStyle FindStyle(string styleName) {
			for (int i = 0; i < this.styles.Count; i++) {
				if (this.styles[i].name == styleName) {
					return this.styles[i];
				}
			}
			return null;
		}


	}
}
