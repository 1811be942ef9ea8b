// Stand-in for the Lens Dirtiness image effect's LensDirtiness component: a camera effect the game looks up; it has
// no settings the game reads or writes (there is no picture to draw).
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
