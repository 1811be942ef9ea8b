// Stand-in for Unity's Cinematic Image Effects' UnityStandardAssets.CinematicEffects.AntiAliasing (with FXAA): a camera
// image effect whose current method, FXAA, keeps the preset the game picks (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public interface IAntiAliasing
    {
    }

    public class FXAA : IAntiAliasing
    {
        public struct Preset
        {
            private readonly string name;

            public Preset(string name) { this.name = name; }

            public override string ToString() { return name; }
        }

        /* From the fastest to the finest. */
        public static Preset[] availablePresets =
        {
            new Preset("HighPerformance"), new Preset("Performance"), new Preset("Default"), new Preset("Quality"), new Preset("HighQuality")
        };

        public Preset preset = availablePresets[2];
    }

    public class AntiAliasing : MonoBehaviour
    {
        private readonly FXAA fxaa = new FXAA();

        public IAntiAliasing current { get { return fxaa; } }
    }
}
