using System;
using UnityEngine;

/// <summary>
/// Credits screen whose text scrolls once the fade-in finishes, and which returns to its initial
/// local position on every Show.
/// </summary>
public class CreditsMenu : GUIMenu 
{
	[SerializeField]
	private UISprite obfuscator;

	[SerializeField]
	private UILabel creditsText;

	[SerializeField]
	private float autoscrollSpeed;

	private Vector3 startingCreditsPosition;

	private bool rollCredits;

	/// <summary>
	/// Show the CreditsScreen.
	/// </summary>
	/// <param name="onHide">Called when the screen on hide.</param>
	public void Show(Action onHide)
	{
		// reset to start screen position when opened
		creditsText.transform.localPosition = startingCreditsPosition;

		// show ourselves
		ShowInternal(onHide, GUIPopup.SystemInputOnly, false);
	}

	/// <summary>
	/// Automatically called to initialize the ui popup the first time it is opened.
	/// </summary>
	protected override void AttemptInitializeGUIPopup()
	{
		// save our starting location
		startingCreditsPosition = creditsText.transform.localPosition;

		rollCredits = false;

		// call the default behavior first.
		base.AttemptInitializeGUIPopup();
	}

	protected override void Update()
	{
		base.Update();

		if(rollCredits)
		{
			// scroll the credits
			creditsText.transform.Translate(0f, autoscrollSpeed * Time.fixedDeltaTime, 0f);
		}
	}

	/// <summary>
	/// Called when the GUIPopup has completed the show transition.
	/// </summary>
	protected override void GUIPopupShowCompleted()
	{
		// we want to fade the GUIMenu in along with the background.
		GUIManager.FadeIn(0.5f, () =>
		{
			rollCredits = true;

			// call the base method.
			base.GUIPopupShowCompleted();

		} );
	}

	/// <summary>
	/// Called when the GUIPopup has completed the hide transition.
	/// </summary>
	protected override void GUIPopupHideCompleted()
	{
		// the fade back in only happens while another menu is current.
		if(GUIMenu.CurrentMenu != null)
		{
			// We also want the fade to complete before we actually show the main menu again.
			GUIManager.FadeIn(0.5f, () => 
			{
				// call the base method.
				base.GUIPopupHideCompleted();
			} );
		}
	}

	/// <summary>
	/// Automatically called when the back button is clicked.
	/// </summary>
	/// <param name="playerIndex">The player index that initiated the action.</param>
	protected override void BackClicked(int playerIndex)
	{
		// Fades out before hiding. GUIPopupHideCompleted then fades back in, so the screen change
		// happens while the view is dark.
		GUIManager.FadeOut(0.5f, () => 
		{
			// Hide our selves.
			HideGUIPopup(false);
		} );
	}
}
