/*
 * Drives a get-ready, numeric countdown and go sequence: Show sets the durations and enables
 * Update, which changes the animated text at whole-second boundaries, invokes the completion
 * callback at zero and hides after the go phase. While active, it pauses and resumes with gameplay
 * mode and hides on teardown.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class MissionCountdownOverlay : GUIOverlay {
	private const float defaultGetReadyDuration = 2f;
    private const int defaultCountdownDuration = 3;
	private const float defaultGoDuration = 3f;

	private const float durationMultiplier = 1f;

    [SerializeField]
    private LocalizedString getReadyText;
    [SerializeField]
    private LocalizedString goText;
	[SerializeField]
	private GUIAnimatedText countdownAnimator;

	private float getReadyDuration = defaultGetReadyDuration;
	private int countdownDuration = defaultCountdownDuration;
    private float goDuration = defaultGoDuration;
	private float timeRemaining;
	private int currentTimeStep;
	private bool isActive = false;

	private System.Action onCountdownComplete;

	void Update() {
		timeRemaining -= Time.deltaTime * durationMultiplier;
		// currentTimeStep starts at the ceiling of the total time and drops by at most one per
		// frame. With the defaults, timeRemaining starts at 5, so step 4 keeps the get-ready text,
		// then 3, 2 and 1 are shown before go at 0.
		if (timeRemaining <= currentTimeStep - 1) {
			--currentTimeStep;
			if (currentTimeStep > 0) {
				if (currentTimeStep <= countdownDuration) {
					countdownAnimator.SetText(currentTimeStep.ToString(), true);
				}
			}
			else if (currentTimeStep == 0) {
				countdownAnimator.SetText(goText.Value, true);
				// goDuration is not reset here because the hide check below still needs it.
				getReadyDuration = defaultGetReadyDuration;
				countdownDuration = defaultCountdownDuration;
				if (onCountdownComplete != null) {
					onCountdownComplete();
				}
			}
		}
		// Steps keep falling below zero after go but match no branch; the overlay hides once the
		// go phase has also run out.
		if (timeRemaining < -goDuration) {
			countdownAnimator.Hide();
			Hide();
		}
	}

	public void Show(float getReadyDuration, int countdownDuration, float goDuration, System.Action onCountdownComplete) {
		this.getReadyDuration = getReadyDuration;
		this.countdownDuration = countdownDuration;
		this.goDuration = goDuration;
		this.onCountdownComplete = onCountdownComplete;
		Show();
	}
	
	[ContextMenu("Show (Debug)")]
	public override void Show() {
		base.Show();
		countdownAnimator.SetText(getReadyText.Value, false);
		timeRemaining = countdownDuration + getReadyDuration;
		currentTimeStep = Mathf.CeilToInt(timeRemaining);
		this.enabled = true;
		isActive = true;
		RROverseer.GameplayModeStartingAction += GameplayModeStartingHandler;
		RROverseer.GameplayModeEndingAction += GameplayModeEndingHandler;
		RROverseer.TearingDownGameplayAction += TeardownGameplayHandler;
	}

	protected override void Hide() {
		base.Hide();
		getReadyDuration = defaultGetReadyDuration;
		countdownDuration = defaultCountdownDuration;
		goDuration = defaultGoDuration;
		this.enabled = false;
		onCountdownComplete = null;
		isActive = false;
	}

	/// <summary>
	/// This only unsubscribes when the overlay is not active; TeardownGameplayHandler calls Hide
	/// first, so isActive is already false by then.
	/// </summary>
	public override void Disable() {
		if (!isActive) {
			base.Disable();
			RROverseer.GameplayModeStartingAction -= GameplayModeStartingHandler;
			RROverseer.GameplayModeEndingAction -= GameplayModeEndingHandler;
			RROverseer.TearingDownGameplayAction -= TeardownGameplayHandler;
		}
	}

	private void GameplayModeStartingHandler() {
		if (isActive) {
			this.enabled = true;
		}
	}

	private void GameplayModeEndingHandler() {
		if (isActive) {
			this.enabled = false;
		}
	}

	private void TeardownGameplayHandler() {
		if (isActive) {
			Hide();
			Disable();
		}
	}
}
