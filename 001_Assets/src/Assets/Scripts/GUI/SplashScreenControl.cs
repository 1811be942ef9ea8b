/*
 * Runs a splash sequence in which each panel fades in, is held for ScreenDisplayDuration, and
 * fades out before the next one is shown. After the last panel the main menu appears and the
 * background is hidden. The timer field gates the hold, so it counts only between a finished
 * fade-in and the start of the fade-out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

using BradaNo.Tools;

public class SplashScreenControl : MonoBehaviour
{
	[SerializeField] private List<UIPanel> SplashScreens;
	[SerializeField] private UIPanel OpeningSplashScreen;
	[SerializeField] private UISprite Background;
	[SerializeField] private float ScreenDisplayDuration;
	[SerializeField] private float FadeDuration;

	private int currentlyDisplayedIndex;


	// -1 indicates that we shouldn't be doing the timer code yet.
	private float timer = -1;


	private GUIInputManager.SelectionLayer mainMenuLayer;


	public void Awake()
	{
		// Outside the opening splash scene, the component disables itself and its object.
		if(!RRScene.OpeningSplash.IsCurrent())
		{
			this.enabled = false;
			this.gameObject.SetActive(false);
		}
	}

	public void Initialize()
	{
		for (int i = 0; i < SplashScreens.Count; i++) {
			SplashScreens[i].gameObject.SetActive(false);
		}

		Background.enabled = true;
	}

	public void DisplayOpeningSplash()
	{
		OpeningSplashScreen.gameObject.SetActive(true);

		GUIManager.FadeIn(FadeDuration, () =>
		                  {
			// go to main menu when fade circle closes.
			Manager<RROverseer>.Instance.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.NoLoadingScreen, false, null);
		});
	}

	public void BeginSplashDisplayMainMenu()
	{
		currentlyDisplayedIndex = 0;
		OpeningSplashScreen.gameObject.SetActive(false);

		// Requires at least one panel in SplashScreens.
		SplashScreens[0].gameObject.SetActive(true);

		GUIManager.FadeIn(FadeDuration, () => 
		                  {
			// do this after fade delay
			timer = 0;
		});
	}

	void Update()
	{
		// only do this if timer is in the appropriate state
		if(timer != -1)
			timer += Time.fixedDeltaTime;

		if(timer > ScreenDisplayDuration)
		{
			// Reset before fading out so the next Update does not start a second fade; the fade-in
			// callback restarts counting from zero.
			timer = -1;

			GUIManager.FadeOut(FadeDuration, ChangeState);
		}
	}

	void ChangeState()
	{
		SplashScreens[currentlyDisplayedIndex].gameObject.SetActive(false);
		currentlyDisplayedIndex++;

		// Past the last panel, the sequence ends instead of wrapping around.
		if(currentlyDisplayedIndex >= SplashScreens.Count)
		{
			//we're done, proceed to menu
			this.gameObject.SetActive(false);

			GUIManager.MainMenu.Show(false);
			timer = -1;

			Background.enabled = false;
		}
		else
		{
			SplashScreens[currentlyDisplayedIndex].gameObject.SetActive(true);

			GUIManager.FadeIn(FadeDuration, () =>
			{
				timer = 0;
			});
		}
	}
}
