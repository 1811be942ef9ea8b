// Stand-in for NGUI's UIDrawCall: the batch a panel draws. The game only names its clipping kinds.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}
