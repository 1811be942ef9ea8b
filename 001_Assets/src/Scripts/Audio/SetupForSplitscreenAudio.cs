/*
 * A component that holds only one serialized volume value and has no behaviour of its own.
 */
using FMOD;
using FMODUnity;
using UnityEngine;

public class SetupForSplitscreenAudio : MonoBehaviour
{
    public float sourceVolumeForConstantVolumeSource;
}
