/*
 * Blurs the rendered game view behind the GUI and can freeze that blurred image as a static
 * backdrop. RRInitialize creates a hidden helper blur camera and a blit material, and RRTeardown
 * undoes it. StartBlurringGameView has the blur camera copy the screen into a temporary texture
 * while an animator drives the blur. FreezeBlurredImage copies that texture once and has this
 * camera draw the copy before its opaque pass, so the blur camera can be deactivated.
 * UnfreezeBlurredImage fades the frozen copy out, StopBlurringGameView animates the blur back to
 * zero, and CurrentState tracks the Unblurred, Blurred and Frozen states.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Rendering;

public class GUICamera : MonoBehaviour
{
    [SerializeField] UnityEngine.Camera cachedCamera;
    [SerializeField] UnityEngine.Camera blurCameraPrefab;
    [SerializeField] CameraBlurAnimator blurAnimator;
    [SerializeField] private Shader flippedBlitShader;

    private UnityEngine.Camera blurCamera;
    private RenderTexture blurredGameView;
    private RenderTexture frozenGameView;
    private Material flippedBlitMaterial;
    private int blurStartFrame;
    private AnimatedFloat frozenAlpha;
    /// <summary>
    /// Guards the init and teardown pair so each can be called repeatedly.
    /// </summary>
    public bool IsRRInitialized { get; private set; }

    public bool RRInitialize()
    {
        if (IsRRInitialized)
        {
            return true;
        }

        if (blurCameraPrefab == null)
        {
            PDLogger.LogError(this, "A blur camera has not been assigned to the GUI camera");
            return false;
        }

        CurrentState = State.Unblurred;
        CurrentBlurFactor = 0;

        flippedBlitMaterial = new Material(flippedBlitShader);

        // Drives the frozen image's opacity through the material. When the opacity reaches exactly
        // 0, the frozen texture and this camera's command buffers are released.
        frozenAlpha = new AnimatedFloat(1, (alpha) =>
        {
            flippedBlitMaterial.SetFloat("_Alpha", alpha);

            if (alpha == 0)
            {
                DisableFreezing();
            }
        });
        
        // Blur camera sits beside this one under the same parent, first among its siblings. It
        // renders no layers and clears nothing, so it only hosts the command buffer, and it stays
        // inactive until blurring starts.
        blurCamera = Instantiate(blurCameraPrefab);
        blurCamera.transform.parent = transform.parent;
        blurCamera.transform.localPosition = transform.localPosition;
        blurCamera.transform.SetSiblingIndex(0);

        blurCamera.name = blurCameraPrefab.name;
        blurCamera.clearFlags = CameraClearFlags.Nothing;
        blurCamera.cullingMask = 0;
        blurCamera.depth = 3;
        blurCamera.nearClipPlane = 0.01f;
        blurCamera.farClipPlane = 1;
        blurCamera.gameObject.hideFlags = HideFlags.DontSave;
        blurCamera.gameObject.SetActive(false);

        Camera.enabled = true;

        IsRRInitialized = true;
        return true;
    }

    public bool RRTeardown()
    {
        if (!IsRRInitialized)
        {
            return true;
        }

        Camera.enabled = false;

        DisableFreezing();
        DisableBlurring();

        // Freezing and blurring are torn down before the camera and material they use are
        // destroyed.
        Destroy(blurCamera.gameObject);
        Destroy(flippedBlitMaterial);

        IsRRInitialized = false;
        return true;
    }

    void OnDestroy()
    {
        RRTeardown();
    }

    public enum State
    {
        Unblurred,
        Blurred,
        Frozen
    }

    public State CurrentState { get; private set; }

    public float CurrentBlurFactor { get; private set; }

    public UnityEngine.Camera Camera
    {
        get
        {
            if (cachedCamera == null)
            {
                cachedCamera = GetComponent<UnityEngine.Camera>();
            }

            return cachedCamera;
        }
    }

    public void StartBlurringGameView(float duration = 1, float blurFactor = 1, bool callingFromInspector = false)
    {
        PDLogger.LogAlways((object)"Starting Blur Game View");

        // Texture matches the camera's pixel size and is reused across calls until DisableBlurring
        // releases it. The inspector path requests linear read/write.
        if (blurredGameView == null)
        {
            blurredGameView = RenderTexture.GetTemporary(Camera.pixelWidth, Camera.pixelHeight, 0, RenderTextureFormat.ARGB32, callingFromInspector ? RenderTextureReadWrite.Linear : RenderTextureReadWrite.Default);
            blurredGameView.name = "Blurred Game View";
            blurredGameView.hideFlags = HideFlags.HideAndDontSave;
            blurredGameView.anisoLevel = 0;
        }

        CurrentState = State.Blurred;
        CurrentBlurFactor = blurFactor;

        var commandBuffer = new CommandBuffer();
        commandBuffer.name = "Save Blurred Game View";
        // Copies the camera target into the texture after the blur camera has finished everything
        // else.
        commandBuffer.Blit(BuiltinRenderTextureType.CameraTarget, blurredGameView);

        blurCamera.RemoveAllCommandBuffers();
        blurCamera.AddCommandBuffer(CameraEvent.AfterEverything, commandBuffer);
        blurCamera.gameObject.SetActive(true);
        blurAnimator.Animate(blurCameraPrefab, blurCamera, duration, blurFactor, null);

        Camera.RemoveAllCommandBuffers();
        Camera.enabled = false;
        Camera.enabled = true;

        // Remembered so that freezing on the same frame can force a render first.
        blurStartFrame = Time.frameCount;

        PDLogger.LogAlways((object)"Start Blur Game View Complete");
    }

    public void FreezeBlurredImage()
    {
        if (CurrentState != State.Blurred)
        {
            PDLogger.LogWarning(this, "Attempting to freeze blur camera image, but blurring is not active");
            return;
        }

        CurrentState = State.Frozen;

        // On the start frame the blurred texture may not yet hold an image, so the blur camera is
        // rendered manually before copying.
        if (Time.frameCount == blurStartFrame)
        {
            PDLogger.LogWarning(this, "Freezing the blur camera image on the same frame that blurring was started.");
            blurCamera.Render();
        }

        blurCamera.gameObject.SetActive(false);

        if (frozenGameView == null)
        {
            frozenGameView = RenderTexture.GetTemporary(blurredGameView.width, blurredGameView.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
            frozenGameView.name = "Frozen Game View";
            frozenGameView.hideFlags = HideFlags.HideAndDontSave;
            frozenGameView.anisoLevel = 0;
        }

        // Resets opacity to fully visible in case an earlier unfreeze left it fading.
        frozenAlpha.Value = 1;

        Graphics.Blit(blurredGameView, frozenGameView);

        var commandBuffer = new CommandBuffer();
        commandBuffer.name = "Clear with Frozen Game View";
        // The frozen copy is drawn into this camera's target through the flipped blit material
        // before forward opaque rendering. It replaces the image the deactivated blur camera was
        // producing and sits behind the GUI.
        commandBuffer.Blit(frozenGameView, BuiltinRenderTextureType.CameraTarget, flippedBlitMaterial);

        Camera.RemoveAllCommandBuffers();
        Camera.AddCommandBuffer(CameraEvent.BeforeForwardOpaque, commandBuffer);
    }

    public void UnfreezeBlurredImage(float duration = .7f)
    {
        if (CurrentState != State.Frozen)
        {
            PDLogger.LogWarning(this, "Attempting to unfreeze blur camera image, but image is not currently frozen");
            return;
        }

        CurrentState = State.Blurred;

        blurCamera.gameObject.SetActive(true);
        Camera.enabled = false;
        Camera.enabled = true;

        // Fades to 0 over the given duration, and reaching 0 triggers DisableFreezing through the
        // callback set up in RRInitialize.
        frozenAlpha.Duration = duration;
        frozenAlpha.Target = 0;
    }

    public void StopBlurringGameView(float duration = 1)
    {
        if (GUIManager.LoadingScreen.isShowing && GUIManager.LoadingScreen.CurrentHint == LoadingScreen.HintType.FadeToBlack)
        {
            // A scene transition should happen when "scene change" screen is on, so the blur
            // effects should be forcibly disabled (we don't want to wait for the next few seconds).
            DisableFreezing();
            // Both resources are released directly here, bypassing the state checks below.
            DisableBlurring();
            CurrentState = State.Unblurred;
            CurrentBlurFactor = 0;
            return;
        }

        Debug.Log("Stop Blur Game View");

        if (CurrentState == State.Unblurred)
        {
            PDLogger.LogWarning(this, "Attempting to stop the blur camera, but blurring is not active");
            return;
        }

        // A frozen image starts fading out first, then the live blur is animated down, both over
        // the same duration.
        if (CurrentState == State.Frozen)
        {
            UnfreezeBlurredImage(duration);
        }

        CurrentState = State.Unblurred;
        CurrentBlurFactor = 0;

        // Removing the blur camera's buffers stops refreshing the texture while the blur animates
        // to zero. DisableBlurring is handed to the animator to release the camera and texture.
        blurCamera.RemoveAllCommandBuffers();
        blurAnimator.Animate(blurCameraPrefab, blurCamera, duration, 0, DisableBlurring);

        PDLogger.LogAlways((object)"Stop Blur Game View Complete");
    }

    void DisableFreezing()
    {
        // Clears every command buffer on this camera, not just the frozen-image one.
        Camera.RemoveAllCommandBuffers();

        RenderTexture.ReleaseTemporary(frozenGameView);
        frozenGameView = null;
    }

    void DisableBlurring()
    {
        blurCamera.RemoveAllCommandBuffers();
        blurCamera.gameObject.SetActive(false);

        RenderTexture.ReleaseTemporary(blurredGameView);
        blurredGameView = null;
    }
}
