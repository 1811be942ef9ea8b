// Stand-in for Unity's Cinematic Image Effects' UnityStandardAssets.CinematicEffects.AmbientOcclusion: a camera image
// effect; it keeps the settings the game gives it (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class AmbientOcclusion : MonoBehaviour
    {
        public enum SampleCount
        {
            High
        }

        public SampleCount sampleCount;
    }
}
