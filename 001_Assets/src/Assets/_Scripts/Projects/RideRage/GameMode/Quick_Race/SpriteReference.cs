using System;

/// <summary>
/// Names a sprite of an NGUI atlas, so data can point at menu icons.
/// </summary>
[Serializable]
public class SpriteReference {
	public UIAtlas atlas;
	public string name;
}
