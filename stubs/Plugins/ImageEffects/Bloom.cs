// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.Bloom: a camera image effect; it keeps the
// settings the game gives it (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public enum BloomQuality
        {
            High
        }

        public BloomQuality quality;
        public float bloomIntensity;
    }
}
