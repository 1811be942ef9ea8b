// Stand-in for the extension methods of the ReorderableArrayExtensions namespace that the game calls: the layer
// index of a layer mask and the alpha of a material's colour.
using UnityEngine;

namespace ReorderableArrayExtensions
{
    public static class Extensions
    {
        /* The index of the highest layer in the mask; -1 for an empty mask. */
        public static int GetHighestSetBit(this LayerMask mask)
        {
            int bits = mask.value;
            int highest = -1;
            for (int i = 0; i < 32; i++)
            {
                if ((bits & (1 << i)) != 0)
                {
                    highest = i;
                }
            }
            return highest;
        }

        public static void SetAlpha(this Material material, float alpha)
        {
            Color color = material.color;
            color.a = alpha;
            material.color = color;
        }
    }
}
