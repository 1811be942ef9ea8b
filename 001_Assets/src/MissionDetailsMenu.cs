/*
 * Fills a popup with the current mission's type name, descriptions and cash reward, shows it with
 * system input only, and tracks whether it is showing. If a Steam invite has been received, it
 * hides itself as soon as it finishes appearing and quits the current game mode once hidden.
 */
using UnityEngine;

public class MissionDetailsMenu : GUIMenu {

    [SerializeField]
    private GUIWorldMap worldMap;

    [SerializeField]
    private UILabel menuTitleLabel;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private UILabel objectiveLabel;

    [SerializeField]
    private UILabel keyEnemiesLabel;

    [SerializeField]
    private UILabel keyWeaponsLabel;

    [SerializeField]
    private UILabel missionRewardLabel;

	public bool isShowing = false;

    public void Show(System.Action onHide) {
        // With the debug skip set, onHide is called directly and the popup never opens, so
        // isShowing stays unchanged.
        if (RRDebug.SkipMissionDetails) {
            Debug.LogWarning("Skipping Mission Details due to RRDebug setting.");
            onHide();
            return;
        }

        worldMap.RefreshDisplay();
        RRMission mission = RRGameMode.Current.CurrentMission;
        menuTitleLabel.text = RRMission.GetLocalizedTypeName(mission.MissionType);
        descriptionLabel.text = mission.DescriptionLong.Value;
        objectiveLabel.text = mission.DescriptionShort.Value;
        keyEnemiesLabel.text = "NOT YET IMPLEMENTED";
        keyWeaponsLabel.text = "NOT YET IMPLEMENTED";
        missionRewardLabel.text = string.Format(I2.Loc.ScriptLocalization.Misc.CashAmountFormat, mission.MoneyReward);

		this.ShowInternal(onHide, GUIPopup.SystemInputOnly);
		isShowing = true;
	}

	protected override void GUIPopupShowCompleted() {
		//If you've already accepted an invite, hide the mission details menu immediately
		if (MainMenuFindServerPopup.recievedSteamInvite) {
			HideGUIPopup();
		}
	}

	protected override void GUIPopupHideCompleted() {
		base.GUIPopupHideCompleted();
		isShowing = false;
		// Quitting waits until the hide has completed, which pairs with the early hide in
		// GUIPopupShowCompleted.
		if (MainMenuFindServerPopup.recievedSteamInvite) {
			RRGameMode.Current.PlayerQuit();
		}
	}

	protected override void ContinueClicked(int playerIndex) {
		//will unlock inputs
		HideGUIPopup();
	}
}
