// Stand-in for Unity's UnityEngine.ParticleSystem: playing state and the emission and start values the game
// sets, kept; no particle is simulated or drawn.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool emissionEnabled = true;
        private MinMaxCurve emissionRate = new MinMaxCurve(10f);

        [field: NonSerialized] public bool isPlaying { get; private set; }
        public int maxParticles { get; set; } = 1000;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /* Plays this system and the systems below it, as Unity's Play() does by default. */
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.isPlaying = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.isPlaying = false;
            }
        }

        /* No particle is simulated, so there is none to remove. */
        public void Clear() { }

        /* A view on the system's emission settings: setting through it changes the system. */
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { constantMax = constant; }

            public float constantMax { get; set; }
        }
    }
}
