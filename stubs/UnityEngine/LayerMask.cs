// Stand-in for Unity's UnityEngine.LayerMask: a bit mask of layers, with the project's layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        private int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }

        /* The layer's index, or -1 where no layer has that name. */
        public static int NameToLayer(string layerName) { return layerNames.IndexOf(layerName); }

        public static string LayerToName(int layer) { return layer >= 0 && layer < layerNames.Count ? layerNames[layer] : string.Empty; }

        public static int GetMask(params string[] names)
        {
            int result = 0;
            foreach (string n in names)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
