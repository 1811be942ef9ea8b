// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.SunShafts: a camera image effect, switched on
// and off by the game (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour
    {
    }
}
