// Stand-in for the RUL random utility library's Rul: random floats and random choice of an array's elements,
// plain or weighted, drawn from UnityEngine.Random.
namespace RUL
{
    public static class Rul
    {
        /* In [0, 1). */
        public static float RandFloat()
        {
            float value = UnityEngine.Random.value;
            return value < 1f ? value : 0f;
        }

        public static T RandElement<T>(this T[] elements)
        {
            return elements[UnityEngine.Random.Range(0, elements.Length)];
        }

        /* Weights for every element are relative and need not add up to 1. Probabilities for fewer elements than
           the array has leave the rest of 1 to the elements without one, shared evenly. */
        public static T RandElement<T>(T[] elements, float[] weights)
        {
            int weighted = System.Math.Min(weights.Length, elements.Length);
            float total = 0f;
            for (int i = 0; i < weighted; i++)
            {
                total += weights[i];
            }
            float scale = weighted < elements.Length ? 1f : total;
            float draw = RandFloat() * scale;
            for (int i = 0; i < weighted; i++)
            {
                if (draw < weights[i])
                {
                    return elements[i];
                }
                draw -= weights[i];
            }
            if (weighted == elements.Length)
            {
                return elements[elements.Length - 1];
            }
            float share = (1f - total) / (elements.Length - weighted);
            int rest = share > 0f ? (int)(draw / share) : 0;
            return elements[weighted + System.Math.Min(rest, elements.Length - weighted - 1)];
        }
    }
}
