// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerGroup: a mixer keeps the values of its exposed
// parameters; a group routes into its mixer. Nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /* False (and 0) for a parameter never set. */
        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }

    public sealed class AudioMixerGroup : Object
    {
        // The game's groups all route into one mixer (its master mixer asset).
        private static readonly AudioMixer gameMixer = new AudioMixer { name = "Master" };

        public AudioMixer audioMixer { get { return gameMixer; } }
    }
}
