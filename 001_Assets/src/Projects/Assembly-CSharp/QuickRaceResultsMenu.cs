using UnityEngine;

/// <summary>
/// Adapts the results menu to handle Quick Race results. This menu will
/// display a list of the race ranking at the finish of a race mission
/// </summary>
public class QuickRaceResultsMenu : GUIMenu
{
    [SerializeField]
    private GUIQuickRaceResultsEntry resultEntryTemplate;
    [SerializeField]
    private UIGrid grid;
    private BradaNo.Tools.GameObjectPool<GUIQuickRaceResultsEntry> entryPool;

    [Range(3, 12)]
    [SerializeField]
    private int numPositionsToDisplay = 5;

    protected override void AttemptInitializeGUIPopup()
    {
        // The grid shift must happen before the base initialization, which moves the anchors.
        Vector3 gridLoc = grid.transform.localPosition;
        // Shift grid by half its cell height to compensate for the shift in
        // anchors done in GUIMenu.AttemptInitializeGUIPopup
        gridLoc.y -= 0.5f * grid.cellHeight;
        grid.transform.localPosition = gridLoc;

        entryPool = new BradaNo.Tools.GameObjectPool<GUIQuickRaceResultsEntry>(
           resultEntryTemplate, 20);

        base.AttemptInitializeGUIPopup();
    }

    public void Show(System.Action onHide)
    {
        ShowInternal(onHide, SystemInputOnly, false);

        RaceMission race = RRGameMode.Current.CurrentMission as RaceMission;
        if(race == null)
        {
            BradaNo.Tools.Logging.PDLogger.LogErrorFormat(this, "The current mission is not a {0}. {1} will not function", typeof(RaceMission), GetType());
            // If the mission is not a RaceMission, the popup stays shown with no entries.
            return;
        }

        var results = race.Results;
        int numEntries = Mathf.Min(numPositionsToDisplay, results.Count);

        var players = RRGameMode.Current.Players;
        int numPlayersDisplayed = 0;
        int numEntriesDisplayed = 0;
        int index = 0;

        // Get & display results, until we have more results than positions to
        // display.
        // Display 'numPositionsToDisplay' entries, and make sure that the
        // player is displayed.
        while (numEntriesDisplayed < numEntries)
        {
            //  numEntries - numEntriesDisplayed - **num players left**
            int numEntriesLeft = numEntries - numEntriesDisplayed - players.Count
                + numPlayersDisplayed;
            bool displayEntry = numEntriesLeft > 0;
            bool isPlayerResult = false;
            if (results[index].participant.IsPlayer)
            {
                ++numPlayersDisplayed;
                isPlayerResult = true;
            }

            if (isPlayerResult || displayEntry)
            {
                ++numEntriesDisplayed;
                var item = entryPool.GetFree();
                item.name = "Race Result - Position " + results[index].finishPosition.ToString("D2");
                item.Initialize(results[index]);
            }

            ++index;
        }

        grid.Reposition();

        // The debug flag retries immediately, skipping the results screen.
        if (RRDebug.AutoRetryQuickRaceMissions)
        {
            RetryClicked(0);
        }
    }

    protected override void GUIPopupHideCompleted()
    {
        base.GUIPopupHideCompleted();
        // Entries are recycled so the next Show starts with an empty grid.
        entryPool.RecycleAll();
    }

    protected override void DoneClicked(int playerIndex)
    {
        HideGUIPopup();
    }

    protected override void RetryClicked(int playerIndex)
    {
        if (RRGameMode.Current.GameType != RRGameMode.Type.QuickRace)
        {
            BradaNo.Tools.Logging.PDLogger.LogWarning("Retry button on Quick Race Results menu clicked without it being in Quick Race. What did you do?");
        }

        onHideCallback = null;
        HideGUIPopup();
        RRGameMode_QuickRace qr = RRGameMode.Current as RRGameMode_QuickRace;
        qr.RestartMission();
    }
}
