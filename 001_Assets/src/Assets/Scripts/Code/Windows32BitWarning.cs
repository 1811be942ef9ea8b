/*
 * Runs on 32-bit Windows only. It waits for the initialized GUI manager and for transitions to
 * finish, then shows the localized warning once per profile-save flag, with a fixed string filled
 * in as format argument zero.
 */
using UnityEngine;
using System.Collections;
using BradaNo.Tools;

public class Windows32BitWarning : MonoBehaviour
{
	[SerializeField]
	LocalizedString warningText;

	IEnumerator Start()
	{
		if (!Application.platform.IsWindows32())
			yield break;

		while (!Manager<GUIManager>.Instance.IsRRInitializedForApplication || GUIManager.IsMainMenuTransitionPending || TransitionIntoView.IsTransitionActive)
			yield return null;

		var save = SavedDataManager.CurrentProfileSave;

		if (save.has32bitOSWarningBeenDisplayed)
			yield break;

		// The flag is set before the dialog opens, whatever the dialog's outcome.
		save.has32bitOSWarningBeenDisplayed = true;

		string text = string.Format(warningText.Value, "pr@studio.example");
		GUIManager.ConfirmationDialog.Show(4, text);
	}
}
