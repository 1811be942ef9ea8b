// Stand-in for NGUI's UITexture: a widget that shows a whole texture. Drawing does nothing; the texture is kept.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
