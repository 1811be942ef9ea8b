/*
 * Blurs a camera instance by driving its image effects toward values read from a reference prefab
 * camera. Animate reads the effect components of both cameras, lazily creates an AnimatedFloat
 * that is handed Sample, and retargets its duration and target factor. Sample scales aperture,
 * bloom intensity, vignette sharpness and darkness, and blend amount from zero toward the prefab's
 * values. It then fires a one-shot callback once the animated value equals its target. OnValidate
 * lets the inspector slider preview a factor in the editor.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraBlurAnimator : MonoBehaviour
{
    [SerializeField] Camera blurCameraPrefab;
    [SerializeField] Camera blurCameraInstance;

    /// <summary>
    /// Preview factor from 0 to 1; OnValidate applies it only when both cameras are assigned.
    /// </summary>
    [Range(0, 1)] [SerializeField] float editorLerpFactor;

    /// <summary>
    /// end supplies the full-strength values from the prefab, and target is the instance whose
    /// effects get written. With prefab bloom intensity 2 and factor 0.25, the instance receives
    /// 0.5.
    /// </summary>
    BlurComponents end;
    BlurComponents target;

    AnimatedFloat lerpFactorAnim;

    Action onTargetValueReached;

    void OnValidate()
    {
        if (blurCameraPrefab == null)
        {
            return;
        }
        if (blurCameraInstance == null)
        {
            return;
        }

        end = new BlurComponents(blurCameraPrefab);
        target = new BlurComponents(blurCameraInstance);

        Sample(editorLerpFactor);
    }

    public void Animate(Camera blurCameraPrefab, Camera blurCameraInstance, float duration, float blurFactor, Action onTargetValueReached = null)
    {
        end = new BlurComponents(blurCameraPrefab);
        target = new BlurComponents(blurCameraInstance);

        // Created once and only retargeted afterwards, so a later Animate continues from the
        // current blur instead of restarting.
        if (lerpFactorAnim == null)
        {
            lerpFactorAnim = new AnimatedFloat(0f, Sample, 2f);
            lerpFactorAnim.Value = 0;
        }

        this.onTargetValueReached = onTargetValueReached;

        lerpFactorAnim.Duration = duration;
        lerpFactorAnim.Target = blurFactor;
    }

    void Sample(float lerpFactor)
    {
        AnimateDepthOfField(end, target, lerpFactor);
        AnimateBloom(end, target, lerpFactor);
        AnimateVignette(end, target, lerpFactor);
        AnimateCCBlend(end, target, lerpFactor);

        // The null check covers OnValidate sampling before any Animate. The callback is cleared
        // before it runs, so it fires once, and a callback that calls Animate keeps the new one it
        // installs.
        if (lerpFactorAnim != null &&
            lerpFactorAnim.Value == lerpFactorAnim.Target)
        {
            var onTargetValueReached = this.onTargetValueReached;
            this.onTargetValueReached = null;
            if (onTargetValueReached != null)
            {
                onTargetValueReached();
            }
        }
    }

    static void AnimateDepthOfField(BlurComponents end, BlurComponents target, float lerpFactor)
    {
        target.depthOfField.aperture = Mathf.Lerp(0, end.depthOfField.aperture, lerpFactor);
    }

    static void AnimateBloom(BlurComponents end, BlurComponents target, float lerpFactor)
    {
        target.bloom.bloomIntensity = Mathf.Lerp(0, end.bloom.bloomIntensity, lerpFactor);
    }

    static void AnimateVignette(BlurComponents end, BlurComponents target, float lerpFactor)
    {
        target.ccVignette.sharpness = Mathf.Lerp(0, end.ccVignette.sharpness, lerpFactor);
        target.ccVignette.darkness = Mathf.Lerp(0, end.ccVignette.darkness, lerpFactor);
    }

    static void AnimateCCBlend(BlurComponents end, BlurComponents target, float lerpFactor)
    {
        target.ccBlend.amount = Mathf.Lerp(0, end.ccBlend.amount, lerpFactor);
    }

    struct BlurComponents
    {
        public DepthOfField depthOfField;
        public Bloom bloom;
        public LensDirtiness lensDirtiness;
        public CC_Blend ccBlend;
        public CC_FastVignette ccVignette;

        public BlurComponents(Camera camera)
        {
            depthOfField = camera.GetComponent<DepthOfField>();
            bloom = camera.GetComponent<Bloom>();
            lensDirtiness = camera.GetComponent<LensDirtiness>();
            ccBlend = camera.GetComponent<CC_Blend>();
            ccVignette = camera.GetComponent<CC_FastVignette>();
        }
    }
}
