/*
 * A stepped slider with an integer Value from 0 to numberOfSteps - 1, set by the arrow buttons,
 * the left and right keys, or pressing and dragging on the track. Setting Value clamps it, moves
 * the thumb and raises onValueChange only when the clamped value differs. Initialize wires the
 * arrows to step the value. InitializeGarage instead hands arrow clicks and changes to caller
 * callbacks, limits input to one player slot plus optional system input, and turns key handling
 * off.
 */
using System;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUISlider : GUIInteractable
{
    [SerializeField]
    private BoxCollider sliderBackgroundCollider;
    [SerializeField]
    private UISprite sliderBackgroundSprite;
    [SerializeField]
    private BoxCollider sliderThumbCollider;
    [SerializeField]
    private UISprite sliderThumbSprite;
    [SerializeField]
    private GUIInteractable leftArrowButton;
    [SerializeField]
    private GUIInteractable rightArrowButton;
    [SerializeField]
    private UIWidget contentWidget;

    /// <summary>
    /// Must be set before Value is assigned, since it bounds the clamp and the thumb placement.
    /// </summary>
    [NonSerialized]
    public int numberOfSteps;
    private bool isGarage;

    public Action<int> onValueChange;

    public GUIInteractable LeftButton
    {
        get
        {
            return leftArrowButton;
        }
    }

    public GUIInteractable RightButton
    {
        get
        {
            return rightArrowButton;
        }
    }

    /// <summary>
    /// Starts at -1, outside the clamped range when numberOfSteps is at least 1, so the first
    /// assignment counts as a change.
    /// </summary>
    private int _value = -1;

    public int Value
    {
        get
        {
            return _value;
        }
        set
        {
            int clampedValue = Mathf.Clamp(value, 0, numberOfSteps - 1);
            if (_value != clampedValue)
            {
                _value = clampedValue;
                UpdateThumbPosition();
                if (onValueChange != null)
                {
                    onValueChange(_value);
                }
            }
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        leftArrowButton.onClick += LeftArrowClick;
        rightArrowButton.onClick += RightArrowClick;

        isGarage = false;
    }

    public void InitializeGarage(int numSteps, int currentIndex, int playerIndex, bool allowSystemInput, Action<int> onChange, Action<int> leftClick, Action<int> rightClick)
    {
        if (!IsInitialized)
        {
            base.Initialize();
        }
        numberOfSteps = numSteps;

        for (int i = 0; i < leftArrowButton.playerStates.Length; i++)
        {
            leftArrowButton.playerStates[i].isAllowed = i == playerIndex;
        }

        for (int i = 0; i < rightArrowButton.playerStates.Length; i++)
        {
            rightArrowButton.playerStates[i].isAllowed = i == playerIndex;
        }

        for (int i = 0; i < playerStates.Length; i++)
        {
            playerStates[i].isAllowed = i == playerIndex;
        }
        // Slot 4 follows allowSystemInput rather than the player index.
        playerStates[4].isAllowed = allowSystemInput;

        // Assignment replaces any handlers, including the stepping ones Initialize added.
        leftArrowButton.onClick = leftClick;
        rightArrowButton.onClick = rightClick;
        onValueChange = onChange;
        leftArrowButton.playerStates[4].isAllowed = allowSystemInput;
        rightArrowButton.playerStates[4].isAllowed = allowSystemInput;
        // onChange is assigned first, so this call reports currentIndex to it whenever that
        // differs from the current value.
        Value = currentIndex;

        isGarage = true;
    }

    public void SetInteractive(bool isInteractive)
    {
        // Non-interactive sliders are dimmed to 20 percent alpha.
        contentWidget.alpha = isInteractive ? 1.0f : 0.2f;
        enabled = isInteractive;
        leftArrowButton.IsInteractive = isInteractive;
        rightArrowButton.IsInteractive = isInteractive;
    }

    private void LeftArrowClick(int obj)
    {
        Value--;
    }

    private void RightArrowClick(int obj)
    {
        Value++;
    }

    protected override bool OnKey(KeyCode key, int playerIndex)
    {
        if (isGarage)
        {
            return false;
        }

        switch (key)
        {
        case KeyCode.LeftArrow:
            Value--;
            return true;
        case KeyCode.RightArrow:
            Value++;
            return true;
        default:
            return false;
        }
    }

    protected override void OnPress(bool isPressed, int playerIndex)
    {
        if (isPressed)
        {
            // A press jumps the thumb to the pointer by running the drag logic; the delta is not
            // used.
            OnDrag(Vector2.zero, playerIndex);
        }
    }

    protected override void OnDrag(Vector2 totalDelta, int playerIndex)
    {
        var currentSelectionLayer = GUIInputManager.CurrentSelectionLayer;
        var state = currentSelectionLayer.playerStates[playerIndex];

        // Without a mouse state there is no pointer position to use.
        if (state.mouseState == null)
        {
            return;
        }

        if (state.mouseState.pressedCollider == sliderBackgroundCollider || state.mouseState.pressedCollider == sliderThumbCollider)
        {
            Transform sliderBackgroundTransform = sliderBackgroundCollider.transform;

            Vector3 hitWorldPosition = Vector3.zero;

            if (GetMouseHitPosition(sliderBackgroundTransform, ref hitWorldPosition))
            {
                float sliderPixelWidth = sliderBackgroundTransform.TransformVector(new Vector3(sliderBackgroundCollider.size.x, 0.0f, 0.0f)).magnitude;
                // This is the hit's distance from the track's origin along its right axis; adding
                // half the width measures from the left edge when that origin is the middle. For
                // example, with width 200, a hit 50 to the right and 5 steps, 150 / 200 * 4 gives
                // 3.
                float sliderBackgroundStart = Vector3.Dot(hitWorldPosition - sliderBackgroundTransform.position, sliderBackgroundTransform.right);
                float sliderMiddle = sliderBackgroundStart + 0.5f * sliderPixelWidth;
                Value = Mathf.RoundToInt(sliderMiddle / sliderPixelWidth * (numberOfSteps - 1));
            }
            else
            {
                PDLogger.LogErrorFormat(this, "Raycast didn't find the slider being pressed or dragged.\nSlider: '{0}'", name);
            }
        }
    }

    private bool GetMouseHitPosition(Transform transform, ref Vector3 hitWorldPosition)
    {
        // Projects the mouse ray from the GUI camera onto the plane of the given transform; a ray
        // parallel to that plane or pointing away from it finds no hit.
        Camera camera = GUIManager.GUICamera.Camera;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(-transform.forward, transform.position);

        float hitDistance;
        if (plane.Raycast(ray, out hitDistance))
        {
            hitWorldPosition = ray.GetPoint(hitDistance);
            return true;
        }

        return false;
    }

    private void UpdateThumbPosition()
    {
        // A single step has no travel range and would divide by zero below.
        if (numberOfSteps == 1)
        {
            return;
        }

        Transform sliderBackgroundTransform = sliderBackgroundCollider.transform;
        float sliderPixelWidth = sliderBackgroundTransform.TransformVector(new Vector3(sliderBackgroundCollider.size.x, 0.0f, 0.0f)).magnitude;

        Vector3[] corners = sliderThumbSprite.worldCorners;
        // NGUI world corners run bottom-left, top-left, top-right, bottom-right, so this is the
        // width of the thumb's bottom edge.
        float thumbWidth = (corners[3] - corners[0]).magnitude;
        float sliderTravelDistance = sliderPixelWidth - thumbWidth;
        float progress = (float)Value / (numberOfSteps - 1);
        // Offset from the track centre; for example, 5 steps and Value 3 give progress 0.75 and an
        // offset of a quarter of the travel.
        float relativeThumbOffset = (progress - 0.5f) * sliderTravelDistance;

        Transform sliderThumbTransform = sliderThumbCollider.transform;
        // Length of one world unit along the thumb's right axis in its local units, used to
        // convert the world offset for SetLocalX.
        float normalizedSliderThumbTransformRight = sliderThumbTransform.InverseTransformVector(sliderThumbTransform.right).magnitude;
        sliderThumbTransform.SetLocalX(relativeThumbOffset * normalizedSliderThumbTransformRight);
    }
}
