/*
 * Animates a GUI object and its target camera toward each other over a duration. Depending on GUI
 * mode, it either moves the camera to face the object or flies the object in front of the camera.
 * The running coroutine, its owner and the completion callbacks are static, so only one transition
 * runs at a time across all instances, and starting or cancelling any one ends the current one.
 * Registered callbacks run once, when a transition finishes or is cancelled, and are then dropped.
 */
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class TransitionIntoView : MonoBehaviour
{

    [SerializeField]
    private Camera targetCamera;

    /// <summary>
    /// Makes the object fly to the camera even in MainMenu mode, unless the camera move is forced.
    /// </summary>
    [SerializeField]
    private bool alwaysTransitionToCamera;

    [SerializeField]
    private AnimationCurve positionAnimation =
        new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));

    [SerializeField]
    private AnimationCurve rotationAnimation =
        new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));

    [SerializeField]
    [Tooltip("When the transitionDirection is ObjectToCamera, this vector will be used as the starting position. It is a local space offset from the camera postion.")]
    private Vector3 objectToCameraInitialPositionOffset = new Vector3(250.0f, 500.0f, 2880.0f);

    [SerializeField]
    [Tooltip("When the transitionDirection is ObjectToCamera, this vector will be used as the starting rotation. It is a local space offset from the camera rotation.")]
    private Vector3 objectToCameraInitialRotationOffset = new Vector3(20.0f, 80.0f, 0.0f);

    public static bool interruptCurrentTransition = false;

    private static Coroutine activeTransition = null;

    /// <summary>
    /// Kept because the coroutine must be stopped on the behaviour that started it.
    /// </summary>
    private static TransitionIntoView activeTransitionOwner = null;

    private static List<System.Action> onComplete = new List<System.Action>();

    /// <summary>
    /// Disabling any instance cancels the shared transition, even one started by another instance.
    /// </summary>
    void OnDisable()
    {
        CancelCurrentTransition();
    }

    public static bool IsTransitionActive
    {
        get
        {
            return activeTransition != null;
        }
    }

    public void CancelCurrentTransition()
    {
        if (activeTransition != null)
        {
            activeTransitionOwner.StopCoroutine(activeTransition);
            activeTransition = null;

            // A cancelled transition still runs the pending callbacks.
            ExecuteOnCompleteCallbacks();
        }
    }

    public static void RegisterOnCompleteCallback(System.Action onComplete)
    {
        TransitionIntoView.onComplete.Add(onComplete);
    }

    public static bool UnregisterOnCompleteCallback(System.Action onComplete)
    {
        return TransitionIntoView.onComplete.Remove(onComplete);
    }

    public void Transition(float duration, bool forceCameraMove = false)
    {
        if (targetCamera == null)
        {
            PDLogger.LogWarning(this, "No target camera assigned for this transition");
            return;
        }

        CancelCurrentTransition();

        interruptCurrentTransition = false;

        if (interruptCurrentTransition)
        {
            return;
        }

        // Coroutines cannot start on an inactive object, so an inactive instance only cancels the
        // previous transition.
        if (gameObject.activeInHierarchy)
        {
            activeTransitionOwner = this;
            activeTransition = StartCoroutine(TransitionCoroutine(duration, forceCameraMove));
        }
    }

    private IEnumerator TransitionCoroutine(float duration, bool forceCameraMove)
    {
        Vector3 guiOffset = DisplayUtility.CalculateGUIOffset();

        Transform movingTransform;
        Transform targetTransform;
        Vector3 startingPosition;
        Quaternion startingRotation;
        Vector3 targetPosition;
        Quaternion targetRotation;

        // The rule is for ObjectToCamera to not be used when in the MainMenu mode.
        if ((GUIManager.CurrentGUIMode == GUIManager.GUIMode.MainMenu && !alwaysTransitionToCamera) || forceCameraMove)
        {
            // Camera-to-object: the camera moves to the object's rotation and to the negated GUI
            // offset in the object's local space.
            movingTransform = targetCamera.transform;
            targetTransform = transform;

            startingPosition = movingTransform.position;
            startingRotation = movingTransform.rotation;
            targetPosition = targetTransform.TransformPoint(-guiOffset);
            targetRotation = targetTransform.rotation;
        }
        else if (GUIManager.CurrentGUIMode == GUIManager.GUIMode.Gameplay || alwaysTransitionToCamera)
        {
            // Object-to-camera: the object starts at the camera-local initial offsets plus the x
            // and y of the GUI offset, and ends at the GUI offset in front of the camera with the
            // camera's rotation.
            movingTransform = transform;
            targetTransform = targetCamera.transform;

            Vector3 guiOffsetXY = guiOffset;
            guiOffsetXY.z = 0.0f;

            startingPosition = targetTransform.TransformPoint(
                objectToCameraInitialPositionOffset + guiOffsetXY);
            startingRotation = targetTransform.rotation *
                Quaternion.Euler(objectToCameraInitialRotationOffset);
            targetPosition = targetTransform.TransformPoint(guiOffset);
            targetRotation = targetTransform.rotation;
        }
        else
        {
            PDLogger.LogWarning(this, "GUI transitions are not enabled when the GUI is disabled");
            // Ends without running callbacks, which stay queued for the next transition that
            // completes or is cancelled.
            activeTransition = null;
            yield break;
        }

        // Both endpoints are converted into the parent's space so the lerp writes local values;
        // this needs the moving transform to have a parent.
        startingPosition = movingTransform.parent.InverseTransformPoint(startingPosition);
        startingRotation = Quaternion.Inverse(movingTransform.parent.rotation) * startingRotation;
        targetPosition = movingTransform.parent.InverseTransformPoint(targetPosition);
        targetRotation = Quaternion.Inverse(movingTransform.parent.rotation) * targetRotation;

        // Update the object in case our gui is disabled and we won't enter the coroutine below.
        movingTransform.localPosition = startingPosition;
        movingTransform.localRotation = startingRotation;

        float lerpFactor = 0.0f;
        yield return new WaitForEndOfFrame();
        while (lerpFactor <= 1.0f)
        {
            float positionLerpProgress = positionAnimation.Evaluate(lerpFactor);
            movingTransform.localPosition = Vector3.Lerp(startingPosition, targetPosition, positionLerpProgress);

            float rotationLerpProgess = rotationAnimation.Evaluate(lerpFactor);
            movingTransform.localRotation = Quaternion.Lerp(startingRotation, targetRotation, rotationLerpProgess);

            yield return new WaitForEndOfFrame();
            // Progress uses unscaled time, so time scale does not slow it. For example, 0.5 s at
            // 60 fps takes about 30 steps; the loop then passes 1 and the exact final pose is set
            // after it.
            lerpFactor += Time.unscaledDeltaTime / duration;
        }

        // Set the final values
        movingTransform.localPosition = targetPosition;
        movingTransform.localRotation = targetRotation;

        activeTransition = null;
        ExecuteOnCompleteCallbacks();
    }

    private static void ExecuteOnCompleteCallbacks()
    {
        if (onComplete.Count > 0)
        {
            // The list is swapped before invoking, so callbacks registered during these calls wait
            // for the next transition.
            var completeCallbacks = onComplete;
            onComplete = new List<System.Action>();

            for (int i = 0; i < completeCallbacks.Count; i++)
            {
                completeCallbacks[i]();
            }
        }
    }
}
