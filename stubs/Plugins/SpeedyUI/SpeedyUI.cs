// Stand-in for the SpeedyUI library's namespace: the game only names it in a using, so it holds one type of the
// library.
using UnityEngine;

namespace SpeedyUI
{
    public class SpeedyText : MonoBehaviour
    {
    }
}
