// Stand-in for Unity's Cinematic Image Effects' UnityStandardAssets.CinematicEffects.Bloom: a camera image effect,
// switched on and off by the game (there is no picture to draw).
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class Bloom : MonoBehaviour
    {
    }
}
