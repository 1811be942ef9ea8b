// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from. The game only passes atlases around
// by reference (sprite references hand theirs to sprites), so it holds nothing.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
