/*
 * Shows the end-of-match results screen for an online match and animates the local player's
 * experience gain. Show closes any open popup, and if online play and the local player are set up,
 * it ranks the trophy stats and starts DisplayCoroutine. That coroutine fills the stat labels and
 * then awards experience in stages: match time, finishing, winning, then the medal bonus. Each
 * stage is credited through OnlineExperienceGain and animated on the XP bar, while
 * ShowExpGainPopupsCoroutine spawns the matching floating labels alongside. When the bar finishes,
 * the unlock report menu opens.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine.Networking; 
using System; 
using BradaNo.Tools; 
using BradaNo.Tools.Audio; 
using BradaNo.Tools.Presentation; 
 
public class MultiplayerMatchResultsMenu : GUIMenu 
{ 
    [PDHeader("Top of Menu")] 
    [SerializeField] private UILabel mapNameLabel;
	[SerializeField] private UILabel matchTimeLabel;
    [SerializeField] private UILabel countdownLabel; 
    [SerializeField] private UILabel victoryOrDefeatLabel;
	
	[PDHeader("Upper Stats")] 
	[SerializeField] private LabelCounter meleeAccuracyLabel; 
	[SerializeField] private LabelCounter gunAccuracyLabel; 
	[SerializeField] private LabelCounter killStreakLabel; 
	[SerializeField] private LabelCounter timeLabel; 
	[SerializeField] private LabelCounter closeCallsLabel; 
	
	[SerializeField][PDHeader("Trophy Stats")] 
	private TrophyDisplay avgPositionLabel;
	[SerializeField] private TrophyDisplay playerKillsLabel; 
	[SerializeField] private TrophyDisplay copKillsLabel; 
	[SerializeField] private TrophyDisplay damageDoneLabel; 
	[SerializeField] private TrophyDisplay raceTimeLabel; 
	[SerializeField] private LabelCounter deathsLabel; 
	[SerializeField] private GameObject risingLabel; 
	
	[PDHeader("XP Bar")] 
	[SerializeField] private UILabel xpBarLabel;
	[SerializeField] private UILabel currentLevelLabel;
	[SerializeField] private UIProgressBar xpBar; 
	[SerializeField] private Animator animator; 
	[SerializeField] private GameObject stats; 
	[SerializeField] private GameObject trophies; 
	
	[System.Serializable] 
	public class TrophyDisplay 
	{ 
		public LabelCounter counter; 
		public UISprite trophySprite; 
		/// <summary>
		/// Number of same-team players who beat the local player in this stat. 0 means gold, 1
		/// silver and 2 bronze. 3 or more keeps the disabled icon, and 4 is forced when the local
		/// player has no value for the stat.
		/// </summary>
		public int rank; 
	} 
	
	/// <summary>
	/// Built once in AttemptInitializeGUIPopup. GetTrophyStats and DisplayCoroutine both iterate
	/// it, so that method must have run before Show reaches them. The list order is the order in
	/// which trophies are revealed.
	/// </summary>
	private List<TrophyDisplay> allTrophyDisplays; 
	
	[SerializeField][PDHeader("Sounds")] 
	private AudioClip topStatsEnter; 
    [SerializeField] private AudioClip trophyStatEnters; 
    [SerializeField] private AudioClip trophyAppears; 
    [SerializeField] private AudioClip xpBarTick; 

    private RRPlayer localPlayer; 
    private MultiplayerActorController localActor; 

    /// <summary>
    /// Set true only after Show gets past its online checks and starts the display. Cleared only by
    /// HideMatchResultsMenu; BackClicked does not clear it.
    /// </summary>
    public bool isShowing = false; 

    /// <summary>
    /// Gold takes precedence over silver, and silver over bronze. ShowExpGainPopupsCoroutine also
    /// picks its medal text by comparing against these values, so the three must stay distinct.
    /// </summary>
    private int goldMedalBonusXP = 150; 
    private int silverMedalBonusXP = 100; 
    private int bronzeMedalBonusXP = 50; 

    public void PlayTopStatEnterSound() 
    { 
        GUIManager.PlayGUISound(topStatsEnter, 1.0F, 1.0F); 
    } 

    public void PlayTrophyStatEntersSound() 
    { 
        GUIManager.PlayGUISound(trophyStatEnters, 1.0F, 1.0F); 
    } 

    public void PlayTrophyAppearsSound() 
    { 
        GUIManager.PlayGUISound(trophyAppears, 1.0F, 1.0F); 
    } 

    public void PlayXpBarTickSound() 
    { 
        GUIManager.PlayGUISound(xpBarTick, 1.0F, 1.0F); 
    } 

    protected override void Update() 
    { 
        // Polls the synced server timer every frame, so any text set through SetCountdownLabelText
        // is replaced on the next Update.
        countdownLabel.text = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncServerTimer.ToString(); 
    } 

    protected override void AttemptInitializeGUIPopup() 
    { 
        base.AttemptInitializeGUIPopup(); 

        // Recreated on each initialization so that it holds exactly these five displays, in this
        // order.
        allTrophyDisplays = new List<TrophyDisplay>(); 
		
		allTrophyDisplays.Add(avgPositionLabel); 
		allTrophyDisplays.Add(playerKillsLabel); 
		allTrophyDisplays.Add(copKillsLabel); 
		allTrophyDisplays.Add(damageDoneLabel); 
		allTrophyDisplays.Add(raceTimeLabel); 
    } 

    public void Show(Action onHide, OnlineMultiplayerController.MultiplayerTeam teamThatWon) 
    { 
        // A confirmation dialog is dismissed, while any other popup is hidden, so the results
        // screen is not opened underneath another popup.
        if (GUIPopup.CurrentPopup != null) 
        { 
            if(GUIPopup.CurrentPopup is ConfirmationDialog) 
                (GUIPopup.CurrentPopup as ConfirmationDialog).Dismiss();  
            else 
                (GUIPopup.CurrentPopup).HideGUIPopup(true); 
        } 

        // The menu is made visible first. If either check below returns early, it stays up with
        // empty stats, no animation, and isShowing left false.
        ShowInternal(onHide, GUIPopup.SystemInputOnly, false); 

        if (!OnlineMultiplayerController.onlineModeOn) 
            return; 

        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp) 
            return; 

        // Must run before the coroutine starts, because DisplayCoroutine reads the ranks that
        // GetTrophyStats computes.
        GetTrophyStats(); 
        // Puts the animator back into its starting state before the coroutine fires the "Anim"
        // trigger one second later.
        animator.SetTrigger("Reset");
		
		StartCoroutine(DisplayCoroutine(teamThatWon)); 
		isShowing = true; 
    } 
 
    IEnumerator DisplayCoroutine(OnlineMultiplayerController.MultiplayerTeam teamThatWon) 
    { 
        // FillInStats writes only labels and does not change any ranks.
        FillInStats(); 

        //Get the players current experience progress 
        int experienceToGainPerLevel = OnlineMultiplayerController.Instance.myOnlineExperienceGainScript.ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel); 
        int playerExperience = SavedDataManager.CurrentProfileSettings.onlinePlayerExperience; 
        xpBarLabel.text = playerExperience.ToString() + "/" + experienceToGainPerLevel.ToString(); 
        // Fraction of the current level that is already earned. For example, 600 of 1000 gives
        // 0.6.
        xpBar.value = ((float)playerExperience / (float)experienceToGainPerLevel); 
        int playerLevel = SavedDataManager.CurrentProfileSettings.onlinePlayerLevel; 
        currentLevelLabel.text = playerLevel.ToString(); 
        mapNameLabel.text = RRSceneExtensions.GetCurrentName(); 
		
		int matchTime = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncMatchTime; 
		// Whole minutes, then seconds padded to two digits. For example, a 125-second match
		// displays as "2:05".
		string minSecLapTime = string.Format ("{0}:{1:00}", matchTime / 60, matchTime % 60); 
        matchTimeLabel.text = minSecLapTime.ToString(); 

        // Leaves the reset pose visible for a second, then waits 1.5 seconds more for the "Anim"
        // transition before any experience is counted.
        yield return new WaitForSeconds(1.0F); 
        animator.ResetTrigger("Reset"); 
        animator.SetTrigger("Anim"); 
        yield return new WaitForSeconds(1.5F); 

        //Figure out how much XP to award 
        float bonusExpPerSecondSpentInMatch = 4.01F; 
        int maxExpGainedFromMatchTime = 5000; 
        int bonusExpForFinishingMatch = 250; 
        int bonusExpForWinningMatch = 500; 
        int bonusExpForWinningTrophy = 0; 

        // 4.01 XP per second, floored and capped at 5000. For example, a 300-second match gives
        // floor(1203.0) = 1203. The cap takes over from 1247 seconds onward, since floor(1247 ×
        // 4.01) = 5000.
        int expGainedForMatchTime = (Mathf.FloorToInt((matchTime) * bonusExpPerSecondSpentInMatch)); 
        if (expGainedForMatchTime > maxExpGainedFromMatchTime) 
            expGainedForMatchTime = maxExpGainedFromMatchTime; 

        // The win bonus is zeroed for a losing team. The zero also suppresses the "Round Win
        // Bonus" popup.
        if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam != teamThatWon) 
            bonusExpForWinningMatch = 0; 

        //Figure out if the player gets a trophy 
        bool recievedGoldMedal = false; 
        bool recievedSilverMedal = false; 
        bool recievedBronzeMedal = false; 

        // Only the best medal across all five stats counts. One gold anywhere gives the gold
        // bonus, however many other medals were earned.
        for (int i = 0; i < allTrophyDisplays.Count; i++) 
        { 
            switch (allTrophyDisplays[i].rank) 
            { 
                case 0: 
                    recievedGoldMedal = true; 
                    break; 
                case 1: 
                    recievedSilverMedal = true; 
                    break; 
                case 2: 
                    recievedBronzeMedal = true; 
                    break; 
            } 
        } 

        if (recievedGoldMedal) 
            bonusExpForWinningTrophy = goldMedalBonusXP; 
        else if (recievedSilverMedal) 
            bonusExpForWinningTrophy = silverMedalBonusXP; 
        else if (recievedBronzeMedal) 
            bonusExpForWinningTrophy = bronzeMedalBonusXP; 

        //Fill the XP Bar 
        StartCoroutine(ShowExpGainPopupsCoroutine(expGainedForMatchTime, bonusExpForFinishingMatch, bonusExpForWinningMatch, bonusExpForWinningTrophy)); 

        OnlineExperienceGain expGainScript = OnlineMultiplayerController.Instance.myOnlineExperienceGainScript; 

        // Local display copies only. The saved profile values are changed through
        // AddExperienceToPlayer, not through these variables.
        float xpCounter = playerExperience; 
        int nextLvl = expGainScript.ExperienceToGainPerLevel(playerLevel); 

        // The award is credited before the bar moves, so the saved experience does not depend on
        // the animation finishing.
        expGainScript.AddExperienceToPlayer(expGainedForMatchTime); 
        int targetXP = playerExperience + expGainedForMatchTime; 

        float barSpeed = 0.0F; 
        // Moves xpCounter toward targetXP at BarSpeedEquation's rate per unscaled second, clamped
        // so it never passes the target. The bar and its label are redrawn once per frame.
        while (xpCounter < targetXP) 
        { 
            barSpeed = BarSpeedEquation(targetXP, xpCounter); 

            xpCounter += (Time.unscaledDeltaTime * barSpeed); 

            if (xpCounter > targetXP) 
            { 
                xpCounter = targetXP; 
            } 

            xpBar.value = (xpCounter / expGainScript.ExperienceToGainPerLevel(playerLevel)); 
            xpBarLabel.text = xpCounter.ToString("N0") + " / " + expGainScript.ExperienceToGainPerLevel(playerLevel); 

            // Handles a level-up. For example, with 900 XP, 1000 needed per level and a 300 gain,
            // the target is 1200. When the counter reaches 1000, it restarts at 0, the target
            // drops to 200, and the level label increments.
            if (xpCounter >= nextLvl) 
            { 
                xpCounter = 0.0F; 
                targetXP -= nextLvl; 
                playerLevel += 1; 
                currentLevelLabel.text = playerLevel.ToString(); 
                nextLvl = expGainScript.ExperienceToGainPerLevel(playerLevel); 
            } 

            yield return new WaitForEndOfFrame(); 
        } 

        // Keeps the remainder after any level-ups, so the next stage continues from where the bar
        // stopped.
        playerExperience = targetXP; 

        //Add next bonus 
        expGainScript.AddExperienceToPlayer(bonusExpForFinishingMatch); 
        // Finishing bonus stage. It uses the same animation as the time stage and keeps the same
        // level tracking.
        targetXP = playerExperience + bonusExpForFinishingMatch; 

        //Animate bar 
        while (xpCounter < targetXP) 
        { 
            barSpeed = BarSpeedEquation(targetXP, xpCounter); 

            xpCounter += (Time.unscaledDeltaTime * barSpeed); 

            if (xpCounter > targetXP) 
            { 
                xpCounter = targetXP; 
            } 

            xpBar.value = (xpCounter / expGainScript.ExperienceToGainPerLevel(playerLevel)); 
            xpBarLabel.text = xpCounter.ToString("N0") + " / " + expGainScript.ExperienceToGainPerLevel(playerLevel); 

            if (xpCounter >= nextLvl) 
            { 
                xpCounter = 0.0F; 
                targetXP -= nextLvl; 
                playerLevel += 1; 
                currentLevelLabel.text = playerLevel.ToString(); 
                nextLvl = expGainScript.ExperienceToGainPerLevel(playerLevel); 
            } 

            yield return new WaitForEndOfFrame(); 
        } 

        playerExperience = targetXP; 

        //Add next bonus 
        expGainScript.AddExperienceToPlayer(bonusExpForWinningMatch); 
        // Win bonus stage. When the bonus is zero, the target is unchanged, so the bar normally
        // does not move.
        targetXP = playerExperience + bonusExpForWinningMatch; 

        //Animate bar 
        while (xpCounter < targetXP) 
        { 
            barSpeed = BarSpeedEquation(targetXP, xpCounter); 

            xpCounter += (Time.unscaledDeltaTime * barSpeed); 

            if (xpCounter > targetXP) 
            { 
                xpCounter = targetXP; 
            } 

            xpBar.value = (xpCounter / expGainScript.ExperienceToGainPerLevel(playerLevel)); 
            xpBarLabel.text = xpCounter.ToString("N0") + " / " + expGainScript.ExperienceToGainPerLevel(playerLevel); 

            if (xpCounter >= nextLvl) 
            { 
                xpCounter = 0.0F; 
                targetXP -= nextLvl; 
                playerLevel += 1; 
                currentLevelLabel.text = playerLevel.ToString(); 
                nextLvl = expGainScript.ExperienceToGainPerLevel(playerLevel); 
            } 

            yield return new WaitForEndOfFrame(); 
        } 

        playerExperience = targetXP; 

        yield return new WaitForSeconds(1.0F); 

        //Add Trophy Stats 
        for(int i = 0; i < allTrophyDisplays.Count; i++) 
        { 
            // Ranks 0 to 2 get their large medal sprite. Any other rank keeps the disabled icon
            // from GetTrophyStats, but the reveal sound and the 0.25-second pause still happen for
            // every display.
            switch (allTrophyDisplays[i].rank) 
            { 
                case 0: 
                    allTrophyDisplays[i].trophySprite.spriteName = "icon_trophy_1st_large"; 
                    break; 
                case 1: 
                    allTrophyDisplays[i].trophySprite.spriteName = "icon_trophy_2nd_large"; 
                    break; 
                case 2: 
                    allTrophyDisplays[i].trophySprite.spriteName = "icon_trophy_3rd_large"; 
                    break; 
            } 
            PlayTrophyAppearsSound(); 
            yield return new WaitForSeconds(0.25F); 
        } 

        //Add next bonus 
        expGainScript.AddExperienceToPlayer(bonusExpForWinningTrophy); 
        targetXP = playerExperience + bonusExpForWinningTrophy; 

        //Animate bar 
        while (xpCounter < targetXP) 
        { 
            barSpeed = BarSpeedEquation(targetXP, xpCounter); 

            xpCounter += (Time.unscaledDeltaTime * barSpeed); 

            if (xpCounter > targetXP) 
            { 
                xpCounter = targetXP; 
            } 

            xpBar.value = (xpCounter / expGainScript.ExperienceToGainPerLevel(playerLevel)); 
            xpBarLabel.text = xpCounter.ToString("N0") + " / " + expGainScript.ExperienceToGainPerLevel(playerLevel); 

            if (xpCounter >= nextLvl) 
            { 
                xpCounter = 0.0F; 
                targetXP -= nextLvl; 
                playerLevel += 1; 
                currentLevelLabel.text = playerLevel.ToString(); 
                nextLvl = expGainScript.ExperienceToGainPerLevel(playerLevel); 
            } 

            yield return new WaitForEndOfFrame(); 
        } 

        yield return new WaitForSeconds(1.0F); 

        // The recently-unlocked list is cleared and rebuilt before the unlock report opens. When
        // that report closes, its callback restores this menu's nav bar with system-only input.
        Manager<RROverseer>.Instance.UnlockablesTracker.ClearRecentlyUnlocked();
        Manager<RROverseer>.Instance.UnlockablesTracker.UpdateRecentlyUnlocked();
        GUIManager.UnlockReportMenu.Show(()=> {
            GUIManager.MultiplayerMatchResultsMenu.RefreshNavBar(GUIPopup.SystemInputOnly);
        }, false); 
    } 

    /// <summary>
    /// Runs in parallel with DisplayCoroutine on a fixed 1.5-second spacing, so the popups are not
    /// tied to when each bar stage actually finishes.
    /// </summary>
    IEnumerator ShowExpGainPopupsCoroutine(int expGainedForMatchTime, int bonusExpForFinishingMatch, int bonusExpForWinningMatch, int bonusExpForWinningTrophy) 
    { 
        SpawnRisingLabel(xpBar.gameObject, ("+" + expGainedForMatchTime + " Time Bonus")); 
        yield return new WaitForSeconds(1.5F); 

        SpawnRisingLabel(xpBar.gameObject, ("+" + bonusExpForFinishingMatch + " Round Finish Bonus")); 
        yield return new WaitForSeconds(1.5F); 

        // The finishing popup always appears, but the win popup appears only for a non-zero win
        // bonus.
        if (bonusExpForWinningMatch != 0) 
        { 
            SpawnRisingLabel(xpBar.gameObject, ("+" + bonusExpForWinningMatch + " Round Win Bonus")); 
            yield return new WaitForSeconds(1.5F); 
        } 

        // The medal text is chosen by matching the bonus amount. A zero bonus matches none of the
        // medal values, so no medal popup spawns.
        if (bonusExpForWinningTrophy == goldMedalBonusXP) 
        { 
            SpawnRisingLabel(xpBar.gameObject, ("+" + bonusExpForWinningTrophy + " Gold Medal Bonus")); 
        } 
        else if (bonusExpForWinningTrophy == silverMedalBonusXP) 
        { 
            SpawnRisingLabel(xpBar.gameObject, ("+" + bonusExpForWinningTrophy + " Silver Medal Bonus")); 
        } 
        else if (bonusExpForWinningTrophy == bronzeMedalBonusXP) 
        { 
            SpawnRisingLabel(xpBar.gameObject, ("+" + bonusExpForWinningTrophy + " Bronze Medal Bonus")); 
        } 
    } 

    /// <summary>
    /// XP per second: the target minus half the current counter, with a floor of 400. For example,
    /// target 1000 and counter 200 give 900. Target 300 and counter 250 give 175, which is raised
    /// to 400, so small gains still finish quickly.
    /// </summary>
    float BarSpeedEquation(float targetXP, float xpCounter) 
    { 
        float barSpeed = (targetXP - (xpCounter / 2.0F)); 

        if (barSpeed < 400.0F) 
        { 
            barSpeed = 400.0F; 
        } 

        return barSpeed; 
    } 

    void SpawnRisingLabel(GameObject dad, string labelText) 
    { 
        // Clones the risingLabel template, parents it under the given object, and resets its local
        // position, rotation and scale so it starts at the parent's origin.
        GameObject onPopup_Instance = Instantiate(risingLabel, Vector3.zero, Quaternion.identity) as GameObject; 
        onPopup_Instance.transform.SetParent(dad.transform, true); 
        onPopup_Instance.transform.localPosition = Vector3.zero; 
        onPopup_Instance.transform.localRotation = Quaternion.identity; 
        onPopup_Instance.transform.localScale = Vector3.one; 

        // The template is expected to carry a PopupNumber, which receives the text after the clone
        // is activated.
        PopupNumber thisPopup = onPopup_Instance.GetComponent<PopupNumber>(); 

        onPopup_Instance.SetActive(true); 
        thisPopup.Initialize(labelText); 
    } 
	
	private void GetTrophyStats () 
	{ 
        // Every trophy starts as the disabled icon. Only the reveal loop in DisplayCoroutine swaps
        // in medal sprites.
        for (int i = 0; i < allTrophyDisplays.Count; i++) 
        { 
            allTrophyDisplays[i].trophySprite.spriteName = "icon_trophy_small_disabled"; 
        } 

        // Ranks start at 0, which is gold, and rise by one for each teammate who beats the local
        // player in a stat.
        avgPositionLabel.rank = 0; 
        playerKillsLabel.rank = 0; 
        copKillsLabel.rank = 0; 
        raceTimeLabel.rank = 0; 
        damageDoneLabel.rank = 0; 

        OnlineStats localStats = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats; 

        // Only other players on the local player's team are compared. Entries without a
        // controller, the local player, and opposing-team players are skipped.
        foreach (KeyValuePair<NetworkInstanceId, RRActor> playerPair in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs) 
        { 
            MultiplayerActorController val = playerPair.Value.myMultiplayerActorControllerScript; 

            if (val == null) 
            { 
                continue; 
            } 

            if (val.isLocalPlayer) 
            { 
                continue; 
            } 

            if (val.myTeam != OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam) 
            { 
                continue; 
            } 

            // A lower average race position is better, so only a strictly lower one pushes the
            // local rank down.
            if (val.localPlayerOnlineStats.averageRacePosition < localStats.averageRacePosition) 
            { 
                avgPositionLabel.rank += 1;
            }
			//if no trophy to count
			if (localStats.averageRacePosition == 99)
			{
				// 99 marks that the local player has no average position, so rank 4 guarantees no
				// trophy.
				avgPositionLabel.rank = 4;
			}
			
            // Kills come from the actor's cumulative counter rather than from OnlineStats. Ties do
            // not change the rank.
            if (val.syncCumulativeNumberOfKills > OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncCumulativeNumberOfKills) 
            { 
                playerKillsLabel.rank += 1; 
            } 

            if (val.localPlayerOnlineStats.syncNumberOfCopKills > localStats.syncNumberOfCopKills) 
            { 
                copKillsLabel.rank += 1; 
            } 

            // A shorter best race time is better. Teammates with a time of 0 have no time and are
            // ignored.
            if (val.localPlayerOnlineStats.syncBestRaceTime < localStats.syncBestRaceTime && val.localPlayerOnlineStats.syncBestRaceTime != 0) 
            { 
                raceTimeLabel.rank += 1; 
            }
			//if no trophy to count
			if (localStats.syncBestRaceTime == 0)
			{
				// A best race time of 0 means the local player has none, so rank 4 guarantees no
				// trophy.
				raceTimeLabel.rank = 4;
			}

            if (val.localPlayerOnlineStats.syncDamageDone > localStats.syncDamageDone) 
            { 
                damageDoneLabel.rank += 1; 
            } 
        } 
    } 
	
	private void FillInStats () 
	{ 
		OnlineStats localStats = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats; 

        // -1 marks that no accuracy was recorded, and it is shown as "--".
        if (localStats.meleeAccuracy == -1.0F) 
            meleeAccuracyLabel.Label.text = "--"; 
        else 
        { 
            // The cast truncates toward zero, so 87.9 displays as "87%".
            int meleeAccuracyAsInt = (int)localStats.meleeAccuracy; 
            meleeAccuracyLabel.Label.text = meleeAccuracyAsInt.ToString() + "%"; 
        } 

        if (localStats.gunAccuracy == -1.0F) 
            gunAccuracyLabel.Label.text = "--"; 
        else 
        { 
            int gunAccuracyAsInt = (int)localStats.gunAccuracy; 
            gunAccuracyLabel.Label.text = gunAccuracyAsInt.ToString() + "%"; 
        } 

        killStreakLabel.Label.text = localStats.syncBestKillStreak.ToString(); 

		// timeLabel displays the best race position. 99 marks that there is none.
		if (localStats.bestRacePosition == 99) 
        	timeLabel.Label.text = ("--"); 
		else 
        	timeLabel.Label.text = (localStats.bestRacePosition.ToString()); 

        closeCallsLabel.Label.text = localStats.syncCloseCarPasses.ToString(); 

        // The average position is rounded with Math.Round's default to-even rule, so 2.5 shows as
        // 2 and 3.5 shows as 4.
        if (localStats.averageRacePosition == 99) 
            avgPositionLabel.counter.Label.text = "--"; 
        else 
            avgPositionLabel.counter.Label.text = Math.Round(localStats.averageRacePosition).ToString() + "";  

        // This reads the same kill counter that GetTrophyStats uses for the kills rank.
        playerKillsLabel.counter.Label.text = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncCumulativeNumberOfKills.ToString(); 
        copKillsLabel.counter.Label.text = localStats.syncNumberOfCopKills.ToString(); 
        damageDoneLabel.counter.Label.text = localStats.syncDamageDone.ToString(); 

        // Seconds are formatted as minutes and two-digit seconds, so 95.7 becomes "1:35", with the
        // fraction dropped. 0 means no recorded race time.
        if (localStats.syncBestRaceTime == 0) 
            raceTimeLabel.counter.Label.text = "--:--"; 
        else 
        { 
            string minSecRaceTime = string.Format("{0}:{1:00}", (int)localStats.syncBestRaceTime / 60, (int)localStats.syncBestRaceTime % 60); 
            raceTimeLabel.counter.Label.text = minSecRaceTime;
        } 

        deathsLabel.Label.text = localStats.syncNumberOfDeaths.ToString(); 
	} 

    public void SetVictoryOrDefeatLabel(bool teamWon) 
    { 
        if(teamWon) 
            victoryOrDefeatLabel.text = "VICTORY"; 
        else 
            victoryOrDefeatLabel.text = "DEFEAT"; 
    } 

    public void HideMatchResultsMenu() 
    { 
        HideGUIPopup(false); 
        isShowing = false; 
    } 

    /// <summary>
    /// Update rewrites this same label from the server timer every frame it runs.
    /// </summary>
    public void SetCountdownLabelText(string text) 
    { 
        countdownLabel.text = text; 
    } 

    protected override void BackClicked(int playerIndex) 
    { 
        // Quitting needs a confirmed choice. Only an affirmative response hides the menu and
        // disconnects, and any other response leaves it open.
        GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, I2.Loc.ScriptLocalization.GUI.QuitPlaythroughConfirmation, null, null, null, (ConfirmationDialog.Response response) => 
        { 
            if (response == ConfirmationDialog.Response.Affirmative) 
            { 
                HideGUIPopup(false); 

                // The intentional flag is set before the disconnect call, so it is already true
                // when the disconnect takes effect.
                OnlineMultiplayerController.playerWasDisconnectedIntentionally = true; 
                OnlineMultiplayerController.Instance.DisconnectFromServer(); 
            } 
        }); 
    } 

} 
