// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.ColorCorrectionCurves: a camera image effect;
// it keeps the settings the game gives it (there is no picture to draw) and the saturation it started with.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        /* 1 leaves the colours as they are. */
        public float saturation = 1f;

        public float InitialSaturation { get; private set; }

        private void Start()
        {
            InitialSaturation = saturation;
        }
    }
}
