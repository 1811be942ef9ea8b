using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Awake and OnDestroy also run in the editor.
/// </summary>
[ExecuteInEditMode]
public class RRSceneLighting : MonoBehaviour
{
    //this is the light that has the cookie 
    public Light childLight;
    private Texture cookie;
    private float cookieSize;

    private void Awake()
    {

        // Registration with RRCameraManager happens only outside play mode.
        if (!Application.isPlaying)
        {
            if (Manager<RRCameraManager>.Instance != null)
            {
                RRCameraManager.RegisterLighting(this);
            }
            else
            {
                PDLogger.LogError("There is no RRCameraManager in this scene. This is required for cameras and lighting to work properly.");
            }

        }
        // Includes inactive children, so a disabled light is still found.
        childLight = GetComponentInChildren<Light>(true);
        if (childLight)
        {
            //store cookie, so we can disable it later
            cookie = childLight.cookie;
            // The original cookie is kept so it can be restored when quality settings turn cookies
            // back on.
            cookieSize = childLight.cookieSize;
        }
    }

    private void OnDestroy()
    {
        if (!Application.isPlaying && Manager<RRCameraManager>.Instance != null)
        {
            RRCameraManager.UnregisterLighting(this);
        }
    }

    public void SetLightingState(bool isActive)
    {
        gameObject.SetActive(isActive);
        //refresh light cookie if it has one
        RefreshLightCookie();
    }

    //based on quality settings, we go with more or less fancy lighting
    public void RefreshLightCookie() 
    {
        // In edit mode the cookie stays as authored.
        if (Application.isPlaying == false) 
        {
            return;
        }
        // A light that had no cookie is never given one.
        if (childLight != null && cookie != null)
        {
            if (QualitySettingsManager.CurrentQualityLevel.cookies)
            {
                childLight.cookie = cookie;
            }
            else
            {
                childLight.cookie = null;
            }
        }
    }
}
