/*
 * Runs a jpeg-sequence cutscene with audio inside a popup. Show pushes an input layer and opens
 * the popup; half a second after it finishes showing, the movie starts and the video and overlay
 * widgets fade in, with fade-outs timed to end with the movie. A done click fades out early. When
 * both alphas reach zero after a fade-out, the movie stops, the input layer is popped and the
 * popup hides. With the debug skip flag set, the popup hides as soon as it has shown.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the opening cutscene from a jpeg sequence with audio, fading the video and its overlay in and out.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class OpeningCutscene : GUIMenu
{
	#region Serialized Fields
	[SerializeField]
	private JpegViewer openingCutsceneMovie;
	
	[SerializeField]
	private AudioSource audioSource;
	
	[SerializeField]
	private UIWidget overlayAnimator;
	
	[SerializeField]
	private UIWidget videoAnimator;
	#endregion
	
	#region Private Fields
	/// <summary>
	/// Set by either fade-out method; blocks a repeated early fade-out and gates the close
	/// condition.
	/// </summary>
	private bool fadingOut;
	#endregion
	
	#region Serialized Fade Times
	[SerializeField]
	private float videoFadeInTime = 5f;
	
	[SerializeField]
	private float overlayFadeInTime = 6f;
	
	[SerializeField]
	private float videoFadeOutTime = 2f;
	
	[SerializeField]
	private float overlayFadeOutTime = 1f;
	#endregion
	
	#region Private Methods
	private void PlayOpeningCutscene()
	{
		if (audioSource != null)
		{
			audioSource = GetComponent<AudioSource>();
			audioSource.Play();
		}
		
		// Cleared before the fade-ins so the close condition cannot fire until a fade-out starts,
		// even if both widgets begin at zero alpha.
		fadingOut = false;
		openingCutsceneMovie.Play();
		
		TweenAlpha.Begin(videoAnimator.gameObject, videoFadeInTime, 1f);
		TweenAlpha.Begin(overlayAnimator.gameObject, overlayFadeInTime, 1f);
		
		// fade out shortly before the movie ends
		MonoBehaviourProxy.ExecuteAfterDelay(openingCutsceneMovie.Length - videoFadeOutTime, () => FadeOutVideo());
		// Length is frames divided by frame rate: 300 frames at 30 fps give 10 s, so the video
		// fade starts at 8 s and the overlay at 9 s, both ending at 10 s.
		MonoBehaviourProxy.ExecuteAfterDelay(openingCutsceneMovie.Length - overlayFadeOutTime, () => FadeOutOverlay());
		
		// once everything has faded out, close the cutscene
		MonoBehaviourProxy.ExecuteUponCondition(
			() => videoAnimator.alpha == 0f && overlayAnimator.alpha == 0f && fadingOut,
			() =>
			{
				openingCutsceneMovie.Stop();
				// Pops the selection layer pushed by Show.
				GUIInputManager.PopSelectionLayer();
				HideGUIPopup(false);
			});
	}
	
	private void FadeOut()
	{
		// Once a fade-out has begun, further done clicks do nothing.
		if (!fadingOut)
		{
			FadeOutVideo();
			FadeOutOverlay();
		}
	}
	
	private void FadeOutOverlay()
	{
		// Reuses the TweenAlpha left by TweenAlpha.Begin if one exists and plays it backwards over
		// the fade-out time with no delay.
		TweenAlpha tween = NGUITools.AddMissingComponent<TweenAlpha>(overlayAnimator.gameObject);
		tween.duration = overlayFadeOutTime;
		tween.delay = 0f;
		tween.PlayReverse();
		fadingOut = true;
	}
	
	private void FadeOutVideo()
	{
		TweenAlpha tween = NGUITools.AddMissingComponent<TweenAlpha>(videoAnimator.gameObject);
		tween.duration = videoFadeOutTime;
		tween.delay = 0f;
		tween.PlayReverse();
		fadingOut = true;
	}
	#endregion
	
	#region Public Methods
	public void Show(Action onHide)
	{
		GUIInputManager.PushSelectionLayer(this, GUIPopup.SystemInputOnly);
		ShowInternal(onHide, GUIPopup.SystemInputOnly, false);
	}
	
	public override void HideGUIPopup(bool fast = false)
	{
		// With the debug flag set, the movie and audio were never started, so only the base hide
		// runs.
		if (!RRDebug.DontShowCutscene)
		{
			if (audioSource != null)
			{
				audioSource.Stop();
			}
			openingCutsceneMovie.Stop();
		}
		
		base.HideGUIPopup(fast);
	}
	#endregion
	
	#region Protected Methods
	protected override void GUIPopupShowCompleted()
	{
		if (RRDebug.DontShowCutscene)
		{
			HideGUIPopup(false);
		}
		else
		{
			// Playback and the base completion wait half a second after the popup appears.
			MonoBehaviourProxy.ExecuteAfterDelay(0.5f, () =>
			{
				PlayOpeningCutscene();
				base.GUIPopupShowCompleted();
			});
		}
	}
	
	protected override void GUIPopupHideCompleted()
	{
		if (CurrentMenu != null)
		{
			base.GUIPopupHideCompleted();
		}
	}
	
	protected override void DoneClicked(int playerIndex)
	{
		// Begins an early fade-out; the popup closes once the condition set in PlayOpeningCutscene
		// sees both alphas at zero.
		FadeOut();
	}
	#endregion
}
