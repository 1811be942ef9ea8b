/*
 * Shows and hides a message telling the player how much health a failed mission costs. Awake
 * leaves the text object active but invisible and disabled. The display method fades it in using a
 * localized format, and the hide method fades it out and also disables the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class RRPostMissionHUD : MonoBehaviour
{
    public RRActor AssociatedActor { get; set; }
    [Tooltip("The actual canvas")]
    public Canvas postMissionSupplementCanvas;
    [Tooltip("The piece of text that appears on the screen informing the player of his mission fail punishment")]
    public Text punishmentText;
    public LocalizedString punishmentTerm;

    private void Awake()
    {
        ActivateAndDisablePunishmentText();
    }

    public void DisplayMissionFailedPunishmentMessage(float healthPercentToSubtract)
    {
        // A value of 0.25 becomes "25", which fills the {0} slot of the localized term.
        string text = (healthPercentToSubtract * 100).ToString();
        punishmentText.enabled = true;
        punishmentText.CrossFadeAlpha(1.0f, 1.0f, true);
        punishmentText.text = string.Format(punishmentTerm.Value, text);
    }

    public void HideMissionFailHUDMessageAndCanvas()
    {
        punishmentText.CrossFadeAlpha(0.0f, 0.0f, true);
        punishmentText.enabled = false;
        postMissionSupplementCanvas.enabled = false;
    }

    #region Helper Methods

    private void ActivateAndDisablePunishmentText()
    {
        // Keeping the GameObject active means showing the text later only needs the component
        // enabled.
        punishmentText.gameObject.SetActive(true);
        punishmentText.CrossFadeAlpha(0.0f, 0.0f, true);
        punishmentText.enabled = false;
    }

    #endregion
}
