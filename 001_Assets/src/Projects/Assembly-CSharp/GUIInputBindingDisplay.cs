/*
 * Shows one input binding as a label, overlay sprite and background sprite. When the binding is a
 * double tap, it shows a second identical copy of all three. SetAlignment changes the widget's
 * pivot, and UpdateDisplay fills the sprites and sets their horizontal positions from that pivot.
 * An alignment change therefore only moves the bindings on the next UpdateDisplay call. Each part
 * of the second set is null-checked before use, so that set is optional, while the first set and
 * the widget must be assigned.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Input;

/// <summary>
/// Displays an Input Binding.
/// </summary>
public class GUIInputBindingDisplay : MonoBehaviour, IResetable
{
    /// <summary>
    /// The background sprite for the primary (first) binding.
    /// </summary>
    [SerializeField] private UISprite binding1BackgroundSprite;

    /// <summary>
    /// The overlay sprite for the primary (first) binding.
    /// </summary>
    [SerializeField] private UISprite binding1OverlaySprite;

    /// <summary>
    /// The label for the primary (first) binding.
    /// </summary>
    [SerializeField] private UILabel binding1Label;

    /// <summary>
    /// The background sprite for the secondary (second) binding.
    /// </summary>
    [SerializeField] private UISprite binding2BackgroundSprite;

    /// <summary>
    /// The overlay sprite for the secondary (second) binding.
    /// </summary>
    [SerializeField] private UISprite binding2OverlaySprite;

    /// <summary>
    /// The label for the secondary (second) binding.
    /// </summary>
    [SerializeField] private UILabel binding2Label;

    /// <summary>
    /// The binding widget.
    /// </summary>
    [SerializeField] private UIWidget widget;

    /// <summary>
    /// Sets the horizontal alignment of this binding.
    /// </summary>
    public void SetAlignment(HorizontalAlignment alignment)
    {
        // Center is only a starting value; an unknown alignment logs an error and returns before
        // the pivot is touched, leaving the widget as it was.
        UIWidget.Pivot newPivot = UIWidget.Pivot.Center;
        switch(alignment)
        {
            case HorizontalAlignment.Left:
                newPivot = UIWidget.Pivot.Left;
                break;
            case HorizontalAlignment.Center:
                newPivot = UIWidget.Pivot.Center;
                break;
            case HorizontalAlignment.Right:
                newPivot = UIWidget.Pivot.Right;
                break;
            default:
                BradaNo.Tools.Logging.PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", alignment.GetType(), alignment);
                return;
        }

        widget.rawPivot = newPivot;
        // Anchors are re-applied after the pivot change so the widget's placement is recomputed
        // around the new pivot.
        widget.UpdateAnchors();
    }

    /// <summary>
    /// Updates the display.
    /// </summary>
    public void UpdateDisplay(BindingDisplayInfo displayInfo)
    {        
        binding1Label.text = displayInfo.overlayText;
        // Each part is enabled only if its text or sprite name is non-empty, so a binding with no
        // label text hides the label instead of showing an empty one.
        binding1Label.enabled = !string.IsNullOrEmpty(binding1Label.text);

        binding1OverlaySprite.spriteName = displayInfo.overlaySpriteName;
        binding1OverlaySprite.enabled = !string.IsNullOrEmpty(binding1OverlaySprite.spriteName);

        binding1BackgroundSprite.spriteName = displayInfo.backgroundSpriteName;
        binding1BackgroundSprite.enabled = !string.IsNullOrEmpty(binding1BackgroundSprite.spriteName);

        if (binding2Label != null)
        {
            binding2Label.text = displayInfo.overlayText;
            // The second copy repeats the first binding's text and sprites, and is visible only
            // for a double tap and then under the same non-empty rule.
            binding2Label.enabled = displayInfo.isDoubleTap && !string.IsNullOrEmpty(binding2Label.text);
        }

        if (binding2OverlaySprite != null)
        {
            binding2OverlaySprite.spriteName = displayInfo.overlaySpriteName;
            binding2OverlaySprite.enabled = displayInfo.isDoubleTap && !string.IsNullOrEmpty(binding2OverlaySprite.spriteName);
        }

        if (binding2BackgroundSprite != null)
        {
            binding2BackgroundSprite.spriteName = displayInfo.backgroundSpriteName;
            binding2BackgroundSprite.enabled = displayInfo.isDoubleTap && !string.IsNullOrEmpty(binding2BackgroundSprite.spriteName);
        }

        // Both backgrounds are spaced using the first background's width. The current x positions
        // are the fallback, so an unsupported pivot leaves the sprites where they were.
        float width = binding1BackgroundSprite.width;
        float binding1Offset = binding1BackgroundSprite.transform.localPosition.x;
        float binding2Offset = binding2BackgroundSprite != null ? binding2BackgroundSprite.transform.localPosition.x : 0f;
        switch (widget.pivot)
        {
            case UIWidget.Pivot.Left:
                // Left pivot: bindings extend rightward with a 10-unit margin and a 10-unit gap;
                // for width 40, binding 1 sits at 30 and a double-tap binding 2 at 80.
                binding1Offset = 0.5f * width + 10f;
                if (displayInfo.isDoubleTap)
                {
                    binding2Offset = 1.5f * width + 10f + 10f;
                }
                break;
            case UIWidget.Pivot.Center:
                if (displayInfo.isDoubleTap)
                {
                    // Center pivot: a double tap places the pair symmetrically about zero, each
                    // half a width plus half the gap out; for width 40 that gives -25 and 25.
                    binding1Offset = -0.5f * (width + 10f);
                    binding2Offset = 0.5f * (width + 10f);
                }
                else
                {
                    binding1Offset = 0f;
                }
                break;
            case UIWidget.Pivot.Right:
                if (displayInfo.isDoubleTap)
                {
                    // Right pivot mirrors Left: for width 40, a double tap puts binding 1 at -80
                    // and binding 2 at -30, and a single binding sits at -30.
                    binding1Offset = -1.5f * width - 10f - 10f;
                    binding2Offset = -0.5f * width - 10f;
                }
                else
                {
                    binding1Offset = -0.5f * width - 10f;
                }
                break;
            default:
                Debug.LogError("Unsupported pivot: " + widget.pivot, this);
                break;
        }
        // Positions are rounded to whole units before being applied, and only the background
        // transforms are moved here.
        binding1BackgroundSprite.transform.SetLocalX(Mathf.RoundToInt(binding1Offset));
        if (binding2BackgroundSprite != null)
        {
            binding2BackgroundSprite.transform.SetLocalX(Mathf.RoundToInt(binding2Offset));
        }
    }

    /// <summary>
    /// Resets this binding.
    /// </summary>
    public void Reset()
    {

    }
}
