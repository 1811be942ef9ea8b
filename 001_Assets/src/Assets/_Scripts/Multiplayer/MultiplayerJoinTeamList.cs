using System.Collections.Generic;
using BradaNo.Tools;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lists lobby players in red, blue and undecided grids and polls them every two seconds.
/// Initialize must run before StartRefreshing, because Refresh reads the pools and lists that
/// Initialize creates.
/// </summary>
public class MultiplayerJoinTeamList : MonoBehaviour
{
    [SerializeField]
    private UIGrid redTeamGrid;
    [SerializeField]
    private UIGrid blueTeamGrid;
    [SerializeField]
    private UIGrid undecidedGrid;

    [SerializeField]
    private ResettableUILabel redPlayerLabel;
    [SerializeField]
    private ResettableUILabel bluePlayerLabel;
    [SerializeField]
    private ResettableUILabel undecidedPlayerLabel;


    [SerializeField]
    private UILabel redTeamHeaderLabel;
    [SerializeField]
    private UILabel blueTeamHeaderLabel;
    [SerializeField]
    private UILabel undecidedteamHeaderLabel;


    [SerializeField]
    private LocalizedString blueTeamHeaderText;
    [SerializeField]
    private LocalizedString redTeamHeaderText;
    [SerializeField]
    private LocalizedString undecidedHeaderText;


    private GameObjectPool<ResettableUILabel> redPlayerPool;
    private GameObjectPool<ResettableUILabel> bluePlayerPool;
    private GameObjectPool<ResettableUILabel> undecidedPlayerPool;

    private List<string> redTeamPlayersList;
    private List<string> blueTeamPlayersList;
    private List<string> undecidedPlayersList;

    #region Properties

    public int RedTeamCount
    {
        get
        {
            return redTeamPlayersList.Count;
        }
    }

    public int BlueTeamCount
    {
        get
        {
            return blueTeamPlayersList.Count;
        }
    }

    #endregion

    public void Initialize()
    {
        redPlayerPool = new GameObjectPool<ResettableUILabel>(redPlayerLabel, 16, 32);
        bluePlayerPool = new GameObjectPool<ResettableUILabel>(bluePlayerLabel, 16, 32);
        undecidedPlayerPool = new GameObjectPool<ResettableUILabel>(undecidedPlayerLabel, 16, 32);

        // The template labels stay in the scene, so they are hidden here and only pooled copies
        // show names.
        redPlayerLabel.gameObject.SetActive(false);
        bluePlayerLabel.gameObject.SetActive(false);
        undecidedPlayerLabel.gameObject.SetActive(false);

        // The lists start empty, not null. With no players the first Refresh finds no change and
        // leaves the grids empty.
        redTeamPlayersList = new List<string>();
        blueTeamPlayersList = new List<string>();
        undecidedPlayersList = new List<string>();

        // Initialze header to include description
        redTeamHeaderLabel.text = string.Format(redTeamHeaderText.Value, 0, 0);
        blueTeamHeaderLabel.text = string.Format(blueTeamHeaderText.Value, 0, 0);
        undecidedteamHeaderLabel.text = string.Format(undecidedHeaderText.Value, 0, 0);
    }

    public void StartRefreshing()
    {
        // The coroutine's first refresh comes two seconds later, so the direct call fills the
        // lists at once.
        StartCoroutine(AutoRefresh());
        Refresh();
    }

    private System.Collections.IEnumerator AutoRefresh()
    {
        // Runs until the GameObject is deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
            Refresh();
        }
    }

    /// <summary>
    /// First remove destroyed players from the OnlineMultiplayerController dictionary, then group the players by their team and get the names to add (the text the player enters in the waiting lobby)
    /// Then compare to the team lists the menu has. If they are all the same don't do anything. If there is a difference update the team list.
    /// After that, get the players that haven't chosen a team yet from entered race. If they are different, update the undecided list.
    /// </summary>
    private void Refresh()
    {
        // This writes the pruned dictionary back to the shared controller, not to a local copy.
        OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value);

        var listOfPlayersInLobby = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values.ToList();

        // Players on neither RED_TEAM nor BLUE_TEAM appear in no team grid.
        List<string> redTeamMembers = listOfPlayersInLobby.Where(p => p.myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.RED_TEAM).Select(p => p.myMultiplayerActorControllerScript.syncSteamUsername).ToList();

        List<string> blueTeamMembers = listOfPlayersInLobby.Where(p => p.myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM).Select(p => p.myMultiplayerActorControllerScript.syncSteamUsername).ToList();

        // Removes nulls in place from the controller's own list.
        OnlineMultiplayerController.Instance.listOfPlayersWhoHaveNotEnteredRaceYet.RemoveAll(item => item == null);
        List<string> undecidedMembers = OnlineMultiplayerController.Instance.listOfPlayersWhoHaveNotEnteredRaceYet.Select(p => p.syncSteamUsername).ToList();

        if (!AreListsEqual(redTeamPlayersList, redTeamMembers))
        {
            RefreshGrid(redTeamMembers, redPlayerPool, redTeamGrid, redPlayerLabel);
        }

        // Team headers are rewritten on every refresh, e.g. 3 members with 4 per team gives
        // arguments 3 and 4.
        redTeamHeaderLabel.text = string.Format(redTeamHeaderText.Value, redTeamMembers.Count(), OnlineMultiplayerController.Instance.numberOfPlayersPerTeam);


        if (!AreListsEqual(blueTeamPlayersList, blueTeamMembers))
        {
            RefreshGrid(blueTeamMembers, bluePlayerPool, blueTeamGrid, bluePlayerLabel);
        }

        blueTeamHeaderLabel.text = string.Format(blueTeamHeaderText.Value, blueTeamMembers.Count(), OnlineMultiplayerController.Instance.numberOfPlayersPerTeam);

        if (!AreListsEqual(undecidedPlayersList, undecidedMembers))
        {
            RefreshGrid(undecidedMembers, undecidedPlayerPool, undecidedGrid, undecidedPlayerLabel);

            // Handle the capacity counter here because the undecided grid only shows players who haven't started the race
            int totalMembers = undecidedMembers.Count() + redTeamMembers.Count() + blueTeamMembers.Count();
            // For example, 2 undecided, 3 red and 1 blue gives arguments 2 and 6.
            undecidedteamHeaderLabel.text = string.Format(undecidedHeaderText.Value, undecidedMembers.Count(), totalMembers);
        }

        // These become the baseline for the next refresh, so they are stored only after every
        // comparison.
        redTeamPlayersList = redTeamMembers;
        blueTeamPlayersList = blueTeamMembers;
        undecidedPlayersList = undecidedMembers;
    }

    /// <summary>
    /// Returns true if either list is null or if both lists hold the same contents.
    /// False if the content is different
    /// </summary>
    /// <param name="previousPlayersList"></param>
    /// <param name="newPlayersList"></param>
    /// <returns></returns>
    private bool AreListsEqual(List<string> previousPlayersList, List<string> newPlayersList)
    {
        if (previousPlayersList == null || newPlayersList == null)
        {
            return true;
        }

        // Sorting makes order irrelevant but keeps duplicates, so ["a","a"] and ["a"] differ.
        return previousPlayersList.OrderBy(p => p).SequenceEqual(newPlayersList.OrderBy(p => p));
    }

    /// <summary>
    /// Generic solution to refresh the team lists. Return the labels back to the pool, get new labels from pool and reposition the grid
    /// </summary>
    /// <param name="playerNames"></param>
    /// <param name="labelPool"></param>
    /// <param name="grid"></param>
    /// <param name="playerLabel"></param>
    private void RefreshGrid(IEnumerable<string> playerNames, GameObjectPool<ResettableUILabel> labelPool, UIGrid grid, UILabel playerLabel)
    {
        // All labels go back before new ones are taken, so the grid holds only the current names.
        labelPool.RecycleAll();

        foreach (var player in playerNames)
        {
            var newLabel = labelPool.GetFree();
            newLabel.text = player;
            // Activated explicitly so a label that was hidden shows.
            newLabel.gameObject.SetActive(true);
            grid.AddChild(newLabel.transform);
        }

        // Laid out once after all children are added.
        grid.Reposition();
    }
}
