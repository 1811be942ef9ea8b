// Stand-in for the Highlighting System's HighlightableObject: the component that marks an object as one that can be
// outlined; the game only keeps a reference to it (there is no picture to draw).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
}
