// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.CameraMotionBlur: a camera image effect; it
// keeps the settings the game gives it (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class CameraMotionBlur : MonoBehaviour
    {
        public float velocityScale = 1f;
    }
}
