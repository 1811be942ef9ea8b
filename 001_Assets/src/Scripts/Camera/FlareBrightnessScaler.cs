/*
 * Abstract component that applies one brightness to every assigned lens flare; subclasses choose
 * the value and can use the protected camera transform.
 */
using UnityEngine;

public abstract class FlareBrightnessScaler : MonoBehaviour
{
    [Tooltip("The flares that this script will be acting on")]
    public LensFlare[] headlightFlares;

    protected Transform playerOneCameraTransform;

    protected void SetFlareBrightness(float newBrightness)
    {
        for(int i=0; i<headlightFlares.Length; ++i)
        {
            headlightFlares[i].brightness = newBrightness;
        }
    }
}
