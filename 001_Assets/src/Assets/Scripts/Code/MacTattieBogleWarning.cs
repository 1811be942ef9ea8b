/*
 * Runs on macOS only. It waits frame by frame until the GUI manager exists and is initialized,
 * with no transition pending or active. It then shows the localized message unless the current
 * profile save already records it.
 */
using UnityEngine;
using System.Collections;
using BradaNo.Tools;

public class MacTattieBogleWarning : MonoBehaviour
{
	[SerializeField]
	LocalizedString messageText;

	IEnumerator Start()
	{
		if (!Application.platform.IsOSX())
			yield break;

		while (Manager<GUIManager>.Instance == null || !Manager<GUIManager>.Instance.IsRRInitializedForApplication || GUIManager.IsMainMenuTransitionPending || TransitionIntoView.IsTransitionActive)
			yield return null;

		var save = SavedDataManager.CurrentProfileSave;

		if (save.hasTattieBogleWarningBeenDisplayed)
			yield break;

		save.hasTattieBogleWarningBeenDisplayed = true;

		GUIManager.ConfirmationDialog.Show(4, messageText.Value);
	}
}
