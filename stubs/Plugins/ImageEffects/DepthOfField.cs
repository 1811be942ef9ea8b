// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.DepthOfField: a camera image effect; it keeps
// the settings the game gives it (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float aperture;
    }
}
