// Stand-in for the Colorful image effects' CC_Blend: a camera blend effect; it keeps the amount the game gives it
// (there is no picture to draw).
using UnityEngine;

public class CC_Blend : MonoBehaviour
{
    public float amount;
}
