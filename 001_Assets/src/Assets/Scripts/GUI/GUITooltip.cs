/*
 * Shows a single tooltip with an arrow beside a widget, a box collider or a world position, sizes
 * the background to the text and reveals it with a fade and a growing clip rectangle. Every Show
 * overload fills a shared scratch state and passes it to ProcessShowRequest. That method shows the
 * request at once, or queues it while a screen transition runs or while a different tooltip fades
 * out. Hide plays the fade backward, and HideComplete resets the object when the fade ends and
 * replays any queued request. At most one request is queued, the most recent.
 */
using System;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUITooltip : MonoBehaviour, IResetable
{
	public enum Side
	{
		Top,
		Bottom,
		Left,
		Right,
	}

	/// <summary>
	/// One request; worldPosition is given directly only when collider and widget are both null,
	/// and otherwise ActualShow computes it.
	/// </summary>
	private struct TooltipState
	{
		public BoxCollider collider;
		public UIWidget widget;
		public Vector3 worldPosition;
		public string primaryText;
		public Side side;
	}

	[SerializeField]
	private UISprite backgroundSprite;

	[SerializeField]
	private UISprite arrowSprite;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private TweenAlpha fadeTweener;

	[SerializeField]
	private TweenClipping tweenClipping;




	private bool isInitialized;
	/// <summary>
	/// Padding between background and label, measured once from their authored sizes; the
	/// background is always label size plus this.
	/// </summary>
	private Vector2 backgroundSizeOffset;
	/// <summary>
	/// Kept so a pending transition callback can be unregistered when a newer request arrives.
	/// </summary>
	private Action onTransitionComplete;
	/// <summary>
	/// Latest request waiting for a fade-out or a transition to finish; a newer request replaces
	/// it.
	/// </summary>
	private TooltipState? queuedTooltip;
	private TooltipState currentTooltip;
	/// <summary>
	/// Scratch state reused by the Show overloads; ProcessShowRequest receives it by value.
	/// </summary>
	private TooltipState tempTooltip;




	public void Show(UIWidget widget, string primaryText, Side side)
	{
		Initialize();

		tempTooltip.worldPosition = Vector3.zero;
		tempTooltip.collider = null;
		tempTooltip.widget = widget;
		tempTooltip.primaryText = primaryText;
		tempTooltip.side = side;

		ProcessShowRequest(tempTooltip);
	}

	public void Show(BoxCollider collider, string primaryText, Side side)
	{
		Initialize();

		tempTooltip.worldPosition = Vector3.zero;
		tempTooltip.collider = collider;
		tempTooltip.widget = null;
		tempTooltip.primaryText = primaryText;
		tempTooltip.side = side;

		ProcessShowRequest(tempTooltip);
	}

	public void Show(Vector3 worldPosition, string primaryText, Side side)
	{
		Initialize();

		tempTooltip.worldPosition = worldPosition;
		tempTooltip.collider = null;
		tempTooltip.widget = null;
		tempTooltip.primaryText = primaryText;
		tempTooltip.side = side;

		ProcessShowRequest(tempTooltip);
	}

	/// <summary>
	/// With clearQueue false, a queued request survives and is shown once the fade ends.
	/// </summary>
	public void Hide(bool clearQueue = true)
	{
		if (clearQueue)
		{
			queuedTooltip = null;
		}

		fadeTweener.onFinished.Clear();
		// Replaces any listeners, so only HideComplete runs when the reverse fade ends.
		EventDelegate.Add(fadeTweener.onFinished, HideComplete, true);
		fadeTweener.PlayReverse();
	}

	/// <summary>
	/// Leaves the tooltip inactive with both tweens stopped; it does not clear queuedTooltip.
	/// </summary>
	public void Reset()
	{
		fadeTweener.enabled = false;
		tweenClipping.enabled = false;
		gameObject.SetActive(false);
	}

	private void ProcessShowRequest(TooltipState newTooltip)
	{
		// Empty text is ignored and leaves any current tooltip as it is.
		if (string.IsNullOrEmpty(newTooltip.primaryText))
		{
			return;
		}

		bool requiresRedraw = RequiresRedraw(newTooltip);
		bool isActive = gameObject.activeInHierarchy;
		bool isHiding = fadeTweener.enabled && fadeTweener.direction == AnimationOrTween.Direction.Reverse;
		bool isTransitioning = TransitionIntoView.IsTransitionActive;

		// Each new request discards the previously queued one and its transition callback.
		queuedTooltip = null;

		if (onTransitionComplete != null)
		{
			TransitionIntoView.UnregisterOnCompleteCallback(onTransitionComplete);
		}

		// If inactive during a transition, wait for the transition. If active during a transition,
		// or active with different content, fade out and show afterwards. If active with the same
		// content, cancel any running fade-out. If inactive otherwise, show now.
		if (isTransitioning && !isActive)
		{
			queuedTooltip = newTooltip;

			onTransitionComplete = () =>
			{
				if (queuedTooltip != null)
				{
					ProcessShowRequest(queuedTooltip.Value);
				}
			};
			TransitionIntoView.RegisterOnCompleteCallback(onTransitionComplete);
		}
		else if (isTransitioning || (requiresRedraw && isActive))
		{
			queuedTooltip = newTooltip;

			if (!isHiding)
			{
				Hide(clearQueue: false);
			}
		}
		else if (isActive)
		{
			if (isHiding)
			{
				// Removing HideComplete keeps the reversed fade from resetting the tooltip once it
				// plays forward again.
				fadeTweener.onFinished.Clear();
				fadeTweener.PlayForward();
			}
		}
		else
		{
			ActualShow(newTooltip);
		}
	}

	/// <summary>
	/// Only reached while the object is inactive; it stores the request, sizes label and
	/// background, places tooltip and arrow, then starts both tweens.
	/// </summary>
	private void ActualShow(TooltipState newTooltip)
	{
		currentTooltip = newTooltip;

		//	Be careful here, the correct transition uses several cleverly specific width sets/gets
		//	Trivial changes will cause isues

		Vector3 labelLocalPosition = label.transform.localPosition;

		//	Calculate the size the content needs to be to be displayed correctly
		label.overflowMethod = UILabel.Overflow.ResizeFreely;

		//	Set the label to the text given
		if (currentTooltip.primaryText != label.text)
		{
			label.text = currentTooltip.primaryText;
		}

		// With padding 35 the container is 260. A printed width of 150 gives 1 line and a width of
		// (150 + 100) / 1 = 250. A printed width of 600 gives ceil(600 / 260) = 3 lines and (600 +
		// 300) / 3 = 300, which is clamped to 260.
		int containerWidth = Mathf.RoundToInt(295 - backgroundSizeOffset.x);
		int lineCount = Mathf.Min(Mathf.CeilToInt(label.printedSize.x / containerWidth), label.maxLineCount);
		int actualWidth = Mathf.Clamp((int)((label.printedSize.x + (100 * lineCount)) / lineCount), 200, containerWidth);

		//	But we don't want this to change anything, clamp it back off
		label.overflowMethod = UILabel.Overflow.ShrinkContent;
		label.width = actualWidth;
		// One font size of height per line.
		label.height = lineCount * label.fontSize;

		label.transform.localPosition = labelLocalPosition;

		int width = label.width + (int)backgroundSizeOffset.x;
		int height = label.height + (int)backgroundSizeOffset.y;

		bool dimensionsRotated = false;

		Quaternion arrowRotation;
		Vector3 backgroundShift;

		switch (currentTooltip.side)
		{
			// backgroundShift points from the tooltip's centre toward the anchor, so Top places
			// the tooltip above it with the arrow on its lower side.
			case Side.Top:
			{
				backgroundShift = -Vector3.up;
				arrowRotation = Quaternion.Euler(0, 0, 180);
				dimensionsRotated = false;
				break;
			}
			case Side.Bottom:
			{
				backgroundShift = Vector3.up;
				arrowRotation = Quaternion.identity;
				dimensionsRotated = false;
				break;
			}
			case Side.Left:
			{
				backgroundShift = Vector3.right;
				arrowRotation = Quaternion.Euler(0, 0, 270);
				dimensionsRotated = true;
				break;
			}
			case Side.Right:
			{
				backgroundShift = -Vector3.right;
				arrowRotation = Quaternion.Euler(0, 0, 90);
				dimensionsRotated = true;
				break;
			}
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentTooltip.side.GetType(), currentTooltip.side);
				return;
		}

		// Left and Right rotate the background a quarter turn, so width and height are swapped to
		// keep a label-sized box on screen. After this, height is always the extent along
		// backgroundShift, which the positioning below relies on.
		if (dimensionsRotated)
		{
			int temp = width;
			width = height;
			height = temp;
		}

		backgroundSprite.width = width;
		backgroundSprite.height = height;

		backgroundSprite.transform.localRotation = arrowRotation;

		//	Determine our target position
		if (currentTooltip.collider != null)
		{
			// A collider takes precedence over a widget; with neither, the worldPosition passed to
			// Show is used as given.
			BoxCollider collider = currentTooltip.collider;

			Vector3 endpointShift;

			switch (currentTooltip.side)
			{
				case Side.Top:
					// Centre of the collider's face on the chosen side, in the collider's local
					// space, transformed to world below.
					endpointShift = collider.center + 0.5f * collider.size.y * Vector3.up;
					break;
				case Side.Bottom:
					endpointShift = collider.center + 0.5f * collider.size.y * Vector3.down;
					break;
				case Side.Left:
					endpointShift = collider.center + 0.5f * collider.size.x * Vector3.left;
					break;
				case Side.Right:
					endpointShift = collider.center + 0.5f * collider.size.x * Vector3.right;
					break;
				default:
					PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentTooltip.side.GetType(), currentTooltip.side);
					return;
			}

			currentTooltip.worldPosition = collider.transform.TransformPoint(endpointShift);
		}
		else if (currentTooltip.widget != null)
		{
			//	The corners go from bottom left to bottom right in sequence
			Vector3[] corners = currentTooltip.widget.worldCorners;

			switch (currentTooltip.side)
			{
				// Each side takes the midpoint of its own edge, here top-left and top-right.
				case Side.Top:
					currentTooltip.worldPosition = 0.5f * (corners[1] + corners[2]);
					break;
				case Side.Bottom:
					currentTooltip.worldPosition = 0.5f * (corners[0] + corners[3]);
					break;
				case Side.Left:
					currentTooltip.worldPosition = 0.5f * (corners[0] + corners[1]);
					break;
				case Side.Right:
					currentTooltip.worldPosition = 0.5f * (corners[2] + corners[3]);
					break;
				default:
					PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentTooltip.side.GetType(), currentTooltip.side);
					return;
			}
		}

		//	Final position is the right of the widget shifted half the area of the widget (so it's just on the outside) minus
		//	half the width of the arrow (so the points of the arrow touch both ends of the widget)
		transform.localPosition = transform.parent.InverseTransformPoint(currentTooltip.worldPosition)
			- (0.5f * height + arrowSprite.height - 2) * backgroundShift;

		//	Move the arrow sprite to the end of the background gameobject and set its rotation
		float arrowLocalOffsetDistance = 0.5f * height - 4;

		// The arrow sits 4 units inside the background's edge that faces the anchor.
		arrowSprite.transform.localPosition = arrowLocalOffsetDistance * backgroundShift;
		arrowSprite.transform.localRotation = arrowRotation;


		// Dropping listeners here keeps a pending HideComplete from hiding the new tooltip.
		fadeTweener.onFinished.Clear();
		fadeTweener.PlayForward();
		gameObject.SetActive(true);

		tweenClipping.cachedPanel.clipping = UIDrawCall.Clipping.SoftClip;
		tweenClipping.cachedPanel.clipSoftness = Vector2.zero;

		Vector4 tempClip = Vector4.zero;

		// Clip values are centre x, centre y, width and height. The reveal starts as an
		// arrow-height square at the edge facing the anchor and grows to the full box plus one
		// arrow height on each side, centred.
		int sideCornerX = arrowSprite.height;
		// Top and Right start the square on the negative side of the centre, and Bottom and Left
		// on the positive side, matching where each arrow sits.
		int direction = currentTooltip.side == Side.Top || currentTooltip.side == Side.Right ? -1 : 1;
		tempClip.x = (dimensionsRotated ? 0.5f * height : 0) * direction;
		tempClip.y = (dimensionsRotated ? 0 : 0.5f * height) * direction;
		tempClip.z = sideCornerX;
		tempClip.w = sideCornerX;
		tweenClipping.from = tempClip;

		tempClip.x = 0;
		tempClip.y = 0;
		// Taking height for the rotated sides turns the swapped values back into on-screen width
		// and height.
		tempClip.z = (dimensionsRotated ? height : width) + (2 * sideCornerX);
		tempClip.w = (dimensionsRotated ? width : height) + (2 * sideCornerX);
		tweenClipping.to = tempClip;

		tweenClipping.ResetToBeginning();
		tweenClipping.PlayForward();
	}

	/// <summary>
	/// Runs once, before the first request, and seeds currentTooltip from the authored position and
	/// label so the first RequiresRedraw has something to compare against.
	/// </summary>
	private void Initialize()
	{
		if (isInitialized)
		{
			return;
		}

		isInitialized = true;

		backgroundSizeOffset = backgroundSprite.localSize - label.localSize;

		currentTooltip.worldPosition = transform.position;
		currentTooltip.primaryText = label.text;
		currentTooltip.side = Side.Top;

		currentTooltip.collider = null;
		currentTooltip.widget = null;
	}

	private bool RequiresRedraw(TooltipState newTooltip)
	{
		bool requiresRedraw = newTooltip.collider != currentTooltip.collider
			|| newTooltip.widget != currentTooltip.widget
			|| newTooltip.primaryText != currentTooltip.primaryText
			|| newTooltip.side != currentTooltip.side;

		// Raw positions also redraw when moved by a squared distance of 0.05 or more (about 0.22
		// units); anchored requests compare only the anchor, since ActualShow recomputes their
		// position.
		requiresRedraw = requiresRedraw
			|| (newTooltip.collider == null && newTooltip.widget == null
					&& ((newTooltip.worldPosition - currentTooltip.worldPosition).sqrMagnitude >= 0.05f));

		return requiresRedraw;
	}

	private void HideComplete()
	{
		//	We want Reset() to actually happen, so we do that first no matter what
		Reset();

		// The object is inactive now, so the queued request is shown at once, or waits again if a
		// transition is running.
		if (queuedTooltip != null)
		{
			ProcessShowRequest(queuedTooltip.Value);
		}
	}
}
