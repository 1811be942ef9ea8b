// Stand-in for the FMOD Studio Unity integration's namespaces FMOD and FMODUnity: the game only names them in a
// using (its audio goes through Unity's), so each holds one type of the library that the game could reach.
using UnityEngine;

namespace FMOD
{
    /* The result code of the low-level API calls. */
    public enum RESULT
    {
    }
}

namespace FMODUnity
{
    /* The listener that FMOD places at a camera. */
    public class StudioListener : MonoBehaviour
    {
    }
}
