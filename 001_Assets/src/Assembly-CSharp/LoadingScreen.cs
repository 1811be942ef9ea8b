/*
 * Drives the loading overlay, which can show a localized hint, the mission stats, a keyboard or
 * joystick controls layout, or just a fade. Show picks the content, empties the nav bar, blurs the
 * game view and stores one-shot show and hide callbacks, which fire once when the panel fade
 * completes. For mission stats, Hide does not fade out. It waits for a continue press, restoring
 * the nav bar and input layer, and ContinueClicked then hides it. Layout anchors are refreshed at
 * init and whenever the display configuration changes, until the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using UnityEngine;
using RR = UnityEngine.RectTransform;
using IEnumerator = System.Collections.IEnumerator;

public class LoadingScreen : GUIMenu
{
	#region Nested Classes

	[Serializable]
	public struct HintData
	{
		public SpriteReference iconSprite;
		public LocalizedString title;
		public LocalizedString text;
	}

	#endregion

	#region Fields

	public enum HintType
	{
		FadeOnly,
		Random,
		MissionStats,
		KeyboardControls,
		JoystickControls,
		Campaign,
		Multiplayer,
		FadeToBlack,
		NoLoadingScreen,
	}

	[PDHeader("Mission Stats")]
	[SerializeField]
	private GUIMissionStats missionStats;
	[SerializeField]
	private GUIAnimator loadingTextAnimator;
	[SerializeField]
	private float delayAfterTitle;
	[SerializeField]
	private float delayBetweenStats;

	[PDHeader("Hint Layout")]
	[SerializeField]
	private GameObject hintParent;
	[SerializeField]
	private UISprite hintIcon;
	[SerializeField]
	private UILabel hintTitle;
	[SerializeField]
	private UILabel hintText;

	[PDHeader("Other Layouts")]
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private GUIReadonlyBindingDisplay keyboardControlsDisplay;
	[SerializeField]
	private GameObject joystickControlsParent;
	[SerializeField]
	private UIPanel fullBlackScreen;

	[PDHeader("Debugging")]
	[SerializeField]
	private bool forceKeyboardControlsLayout;

	/// <summary>
	/// Holds the hint type passed to Show after the debug override. A Random pick that lands on the
	/// keyboard or joystick layout is not written back here, so it stays Random.
	/// </summary>
	private HintType currentHint;

	private Action onShowCompleteAction;
	private Action onHideCompleteAction;

	private GUINavBar.ButtonData[] originalNavButtonData;
	/// <summary>
	/// Shared empty array set as navButtonData while loading, so no nav buttons appear.
	/// </summary>
	private GUINavBar.ButtonData[] emptyNavButtonData = new GUINavBar.ButtonData[0];

	public bool isLoading;

	#endregion

    #region Properties
    public bool IsWaitingForUserInput { get; private set; }
    public HintType CurrentHint { get { return currentHint; } }

    public bool isShowing;
	#endregion

    #region Initialization

    /// <summary>
    /// Runs the base setup first, then stores the configured nav buttons in originalNavButtonData
    /// so Hide can restore them after Show clears them.
    /// </summary>
    protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();

		missionStats.Initialize();

		keyboardControlsDisplay.Initialize();
		DeactivateAllContent();

		originalNavButtonData = this.navButtonData;

		ScreenResizeHandler();
		// Paired with the unsubscribe in OnDestroy, so a destroyed screen is no longer called on
		// display changes.
		DisplayUtility.DisplayConfigurationChanged += ScreenResizeHandler;
	}

	private void OnDestroy()
	{
		DisplayUtility.DisplayConfigurationChanged -= ScreenResizeHandler;
	}

	private void DeactivateAllContent()
	{
		root.SetActive(false);
		missionStats.gameObject.SetActive(false);
		hintParent.SetActive(false);
		keyboardControlsDisplay.gameObject.SetActive(false);
		joystickControlsParent.SetActive(false);
	}

	#endregion

	#region Callbacks

	public void Show(HintType hintType = HintType.Random, float fadeDuration = 0.5f, Action onShowComplete = null)
	{
		// Calling Show again while the screen is already the current menu does nothing, including
		// ignoring the new callback.
		if (CurrentMenu == this)
		{
			return;
		}

		if (RRDebug.IsEditorOrDebugBuild && forceKeyboardControlsLayout)
		{
			PDLogger.LogWarning(this, "Forcing keyboard controls layout on loading screen due to debug setting.");
			hintType = HintType.KeyboardControls;
		}

		if (hintType == HintType.MissionStats)
		{
			// Mission stats fade in at half the requested duration, for example 0.25 s instead of
			// 0.5 s.
			fadeDuration *= 0.5f;
		}

		this.panelAlpha.Duration = fadeDuration;
		this.onShowCompleteAction = onShowComplete;
		this.onHideCompleteAction = null;

		navButtonData = emptyNavButtonData;
		ShowInternal(null, GUIPopup.NoInput);

		if (GUIManager.GUICamera.CurrentState != GUICamera.State.Blurred)
		{
			GUIManager.GUICamera.StartBlurringGameView(fadeDuration);
		}

		currentHint = hintType;

		ReadOnlyCollection<HintData> hints = Manager<RROverseer>.Instance.GeneralData.LoadingScreenHints;

		if (hintType == HintType.Random)
		{
			// Range's upper bound is exclusive, so there are hints.Count + 2 outcomes. With 5
			// hints, 0 to 4 keep Random and show a random hint, 5 shows the keyboard layout and 6
			// shows the joystick layout.
			int randomSelection = UnityEngine.Random.Range(0, hints.Count + 2);

			if (randomSelection == hints.Count)
			{
				hintType = HintType.KeyboardControls;
			}
			else if (randomSelection == hints.Count + 1)
			{
				hintType = HintType.JoystickControls;
			}
		}

		// The full black panel is made opaque and all content is reset before exactly one layout
		// is switched on below.
		fullBlackScreen.alpha = 1f;
		DeactivateAllContent();
		root.SetActive(true);
		loadingTextAnimator.GoToState(GUIAnimator.State.Show, true, true, 0f);
		
		switch (hintType)
		{
			case HintType.FadeOnly:
				break;
			case HintType.FadeToBlack:
				break;
			case HintType.Random:
				HintData hint = hints.Random();
				DisplayHint(hint);
				break;
			case HintType.Multiplayer:
				hint = Manager<RROverseer>.Instance.GeneralData.MultiplayerLoadingScreenHints.Random();
				DisplayHint(hint);
				break;
			case HintType.Campaign:
				hint = Manager<RROverseer>.Instance.GeneralData.CampaignLoadingScreenHint;
				DisplayHint(hint);
				break;
			case HintType.MissionStats:
				missionStats.gameObject.SetActive(true);
				StartMissionStatAnimation();
				break;
			case HintType.KeyboardControls:
				keyboardControlsDisplay.gameObject.SetActive(true);
				break;
			case HintType.JoystickControls:
				joystickControlsParent.SetActive(true);
				break;
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", hintType.GetType(), hintType);
				break;
		}

		CursorUtility.SetVisibility(false);
        isShowing = true;
	}

	private void DisplayHint(HintData hint)
	{
		hintTitle.text = hint.title.Value;
		hintText.text = hint.text.Value;
		hintIcon.atlas = hint.iconSprite.atlas;
		hintIcon.spriteName = hint.iconSprite.name;
		hintIcon.MakePixelPerfect();
		hintParent.SetActive(true);
	}

	public void Hide(float fadeDuration = 0.5f, Action onHideComplete = null)
	{
		this.onShowCompleteAction = null;
		this.onHideCompleteAction = onHideComplete;
		panelAlpha.Duration = fadeDuration;

		// Mission stats stay visible until the player presses continue. The loading text hides,
		// the cursor and original nav buttons return, and the input layer is swapped so this
		// screen receives system input.
		if (currentHint == HintType.MissionStats)
		{
			IsWaitingForUserInput = true;
			loadingTextAnimator.GoToState(GUIAnimator.State.Hide, true, false, 0f);
			CursorUtility.SetVisibility(true);
			navButtonData = originalNavButtonData;
			GUIManager.NavBar.Show(navButtonData, GUIPopup.SystemInputOnly);
			GUIInputManager.PopSelectionLayer();
			GUIInputManager.PushSelectionLayer(this, GUIPopup.SystemInputOnly);
		}
		else
		{
			base.HideGUIPopup(false);
		}
	}

	protected override void GUIPopupShowCompleted()
	{
		base.GUIPopupShowCompleted();
		if (onShowCompleteAction != null)
		{
			// The callback is cleared before it is invoked, so a callback that calls Show or Hide
			// again can store a new action without having it wiped afterwards.
			var temp = onShowCompleteAction;
			onShowCompleteAction = null;
			temp();
		}
	}

	protected override void GUIPopupHideCompleted()
	{
		base.GUIPopupHideCompleted();
		DeactivateAllContent();
		if (onHideCompleteAction != null)
		{
			var temp = onHideCompleteAction;
			onHideCompleteAction = null;
			temp();
		}
		// After a FadeToBlack load, tells the first player's HUD to turn its last-mission fade
		// off.
		if (currentHint == HintType.FadeToBlack)
		{
			RRGameMode.Current.Players[0].rrHUD.ToggleFadeToBlackOnLastMission(false);
		}
		isShowing = false;
	}

	private void ScreenResizeHandler()
	{
		// Inactive children are included, so layouts hidden at the moment are corrected too.
		// Stretching is updated before anchors.
		UIStretch[] stretches = GetComponentsInChildren<UIStretch>(true);

		for (int i = 0; i < stretches.Length; i++)
		{
			stretches[i].UpdateStretching();
		}

		UIRect[] rects = GetComponentsInChildren<UIRect>(true);
		
		for (int i = 0; i < rects.Length; i++)
		{
			rects[i].UpdateAnchors();
		}
	}

	protected override void ContinueClicked(int playerIndex)
	{
		// Continue only closes the screen while Hide is waiting for it, which happens only for
		// mission stats. Otherwise the press is ignored.
		if (this.IsWaitingForUserInput)
		{
			this.IsWaitingForUserInput = false;
			base.HideGUIPopup(false);
		}
	}

	public void CallContinueClicked()
	{
		ContinueClicked(0);
	}

	#endregion

	#region Mission Stat Animations

	private void StartMissionStatAnimation()
	{
		MonoBehaviourProxy.Instance.StartCoroutine(MissionStatAnimations());
	}

	/// <summary>
	/// isLoading stays true for the whole reveal. The coroutine waits 0.3 s, then delayAfterTitle,
	/// then shows each stat row followed by delayBetweenStats, then waits 0.5 s more, all in
	/// RealTime. For example, 4 stats with a 1 s title delay and 0.2 s between stats take about 0.3
	/// + 1 + 0.8 + 0.5 = 2.6 s.
	/// </summary>
	private IEnumerator MissionStatAnimations()
	{
		isLoading = true;
		float timer = 0;

		while (timer < 0.3f)
		{
			yield return null;
			timer += RealTime.deltaTime;
		}

		timer = 0;
		while (timer < delayAfterTitle)
		{
			yield return null;
			timer += RealTime.deltaTime;
		}

		for (int i = 0; i < missionStats.Stats.Count; i++)
		{
			missionStats.Stats[i].listItem.gameObject.SetActive(true);
			timer = 0;
			while (timer < delayBetweenStats)
			{
				yield return null;
				timer += RealTime.deltaTime;
			}
		}

		timer = 0;

		while (timer < 0.5f)
		{
			yield return null;
			timer += RealTime.deltaTime;
		}

		isLoading = false;
	}

	#endregion
}
