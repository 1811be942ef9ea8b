/*
 * A level select menu for Quick Race that creates one pooled list item per quick race mission, in
 * mission order, when the popup initializes. Selecting an item updates the preview image, lock
 * icon and unlock hint. Clicking one remembers its index, sets it as the Quick Race mission
 * sequence and hides the menu. Show refreshes every item and, when a mission other than the first
 * was last played, scrolls to and selects it. Backing out clears the hide callback and the
 * remembered index before leaving.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles level selection widget for Quick Race game mode.
/// </summary>
public class QuickRaceLevelSelectMenu : GUIMenu
{
    [SerializeField]
    private GUIScrollView scrollView;
    [SerializeField]
    private GUIQuickRaceListItem listItemTemplate;
    [SerializeField]
    private UITexture scenePreviewTexture;
    [SerializeField]
    private UISprite lockSprite;
    [SerializeField]
    private UILabel missionDescriptionLabel;
    [SerializeField]
    private Color lockedSceneTint = Color.white;

    private BradaNo.Tools.GameObjectPool<GUIQuickRaceListItem> listItemPool;
    private List<GUIQuickRaceListItem> activeListItems = new List<GUIQuickRaceListItem>();

    private int lastPlayedMissionIndex = 0;
    public bool isShowing = false;

    protected override void AttemptInitializeGUIPopup()
    {
        base.AttemptInitializeGUIPopup();

        var missions = RROverseer.Instance.GeneralData.QuickRaceMissions;
        int count = missions.Count;

        // The pool's starting and maximum size both equal the mission count, since exactly one
        // item per mission is taken.
        listItemPool = new BradaNo.Tools.GameObjectPool<GUIQuickRaceListItem>(
            listItemTemplate, count, maxPoolSize: count);

        for (int i = 0; i < count; ++i)
        {
            GUIQuickRaceListItem item = listItemPool.GetFree();
            // The zero-padded index keeps names in order; mission 3 becomes "03 - " followed by
            // its name.
            item.name = string.Format("{0:D2} - {1}", i, missions[i].Name);
            item.Initialize(missions[i],false, QuickRaceListItemSelected, QuickRaceListItemClicked);
            activeListItems.Add(item);
        }
        ButtonLayoutChanged();
    }

    public void Show(System.Action onHide)
    {
        ShowInternal(onHide, SystemInputOnly, false);


        for (int i = 0; i < activeListItems.Count; ++i)
        {
            activeListItems[i].RefreshState();
        }

        scrollView.Initialize();

        // Index 0 means either the first mission or nothing remembered, so neither case scrolls or
        // changes the selection.
        if (lastPlayedMissionIndex != 0)
        {
            scrollView.ScrollToItem(lastPlayedMissionIndex);

            // activeListItems was filled in mission order, so the mission index also indexes its
            // item.
            var sel = activeListItems[lastPlayedMissionIndex].MissionButton;
            GUIInputManager.SystemSelection.SetSelection(sel);
        }

        isShowing = true;
    }

    protected override void GUIPopupHideCompleted()
    {
        base.GUIPopupHideCompleted();

        isShowing = false;
    }

    private void QuickRaceListItemSelected(MissionReference missionReference)
    {
        // A mission without a lock condition counts as unlocked.
        bool isLocked = (missionReference.LockCondition != null) && missionReference.LockCondition.IsLocked;
        // This item has been selected
        // Update preview section
        if (isLocked)
        {
            lockSprite.enabled = true;
            scenePreviewTexture.mainTexture = missionReference.LevelPreviewScreen;
            missionDescriptionLabel.text = missionReference.LockCondition.UnlockHint;
            // Locked missions still show their preview, tinted, with the unlock hint as the
            // description.
            scenePreviewTexture.color = lockedSceneTint;
        }
        else
        {
            lockSprite.enabled = false;
            scenePreviewTexture.color = Color.white;
            scenePreviewTexture.mainTexture = missionReference.LevelPreviewScreen;
            missionDescriptionLabel.text = string.Empty;
        }
    }

    private void QuickRaceListItemClicked(MissionReference missionReference)
    {
        var missions = RROverseer.Instance.GeneralData.QuickRaceMissions;

        // Missions are compared with ==; if none matches, the previously remembered index is kept.
        for (int i = 0; i < missions.Count; ++i)
        {
            if (missions[i] == missionReference)
            {
                lastPlayedMissionIndex = i;
                break;
            }
        }

        RRGameMode_QuickRace qrGameMode = RRGameMode.Current as RRGameMode_QuickRace;
        qrGameMode.SetMissionSequence(new MissionReference[] { missionReference });

        HideGUIPopup();
    }

    protected override void BackClicked(int playerIndex)
    {
        // Clearing the callback first means the onHide passed to Show won't run when backing out.
        onHideCallback = null;
        HideGUIPopup();
        lastPlayedMissionIndex = 0;

        // With no game mode, the game returns to the main menu; a mode other than QuickRace is
        // logged and paused on before quitting anyway.
        if (RRGameMode.Current == null)
        {
            RROverseer.Instance.GoToSceneSync(RRScene.MainMenu);
        }
        else if(RRGameMode.Current.GameType == RRGameMode.Type.QuickRace)
        {
            RRGameMode.Current.PlayerQuit();
        }
        else
        {
            BradaNo.Tools.Logging.PDLogger.LogError(this, "The Quick Race Menu is attempting to quit, but the current game mode is not QuickRace. Something bad happened.");
            RRUtility.ErrorPause();
            RRGameMode.Current.PlayerQuit();
        }
    }
}
