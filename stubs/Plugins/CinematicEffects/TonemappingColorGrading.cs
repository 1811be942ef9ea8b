// Stand-in for Unity's Cinematic Image Effects' UnityStandardAssets.CinematicEffects.TonemappingColorGrading: a camera
// image effect; it keeps the settings the game copies from one camera to another (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class TonemappingColorGrading : MonoBehaviour
    {
        public struct EyeAdaptationSettings
        {
        }

        public struct TonemappingSettings
        {
        }

        public struct ColorGradingSettings
        {
        }

        public EyeAdaptationSettings eyeAdaptation;
        public TonemappingSettings tonemapping;
        public ColorGradingSettings colorGrading;
        public Texture lut;
    }
}
