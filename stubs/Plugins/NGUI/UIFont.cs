// Stand-in for NGUI's UIFont: a bitmap font a label prints with. The game only hands fonts from its text styles
// to labels, so it holds nothing; labels measure text with their own plain metrics.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
