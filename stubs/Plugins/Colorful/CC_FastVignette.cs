// Stand-in for the Colorful image effects' CC_FastVignette: a camera vignette; it keeps the settings the game gives it
// (there is no picture to draw).
using UnityEngine;

public class CC_FastVignette : MonoBehaviour
{
    public float sharpness;
    public float darkness;
}
