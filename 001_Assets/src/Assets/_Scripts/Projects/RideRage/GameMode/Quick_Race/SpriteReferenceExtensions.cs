public static class SpriteReferenceExtensions {

	/// <summary>
	/// Shows the referenced sprite on this UISprite.
	/// </summary>
	public static void Set(this UISprite sprite, SpriteReference reference) {
		if (reference == null) {
			sprite.spriteName = null;
			return;
		}
		sprite.atlas = reference.atlas;
		sprite.spriteName = reference.name;
	}
}
