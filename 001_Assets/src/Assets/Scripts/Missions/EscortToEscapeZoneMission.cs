/*
 * Runs an escort mission in which listed friendlies must reach the finish line's end zone.
 * Initialization links the end zone back to this mission, puts an overhead indicator on each
 * non-null friendly, counts those friendlies, and registers the actor entries on a progress bar if
 * one is present. After actuation, a coroutine polls for dead friendlies every 0.8 s and fails the
 * mission 2 s after the survivors drop below the minimum. Each arrival of a listed friendly in the
 * end zone adds to a counter, and the mission is won once that counter reaches the same minimum.
 * Both outcomes restore the default overhead indicators before the base mission takes over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Presentation;
using BradaNo.Tools.Logging;

public class EscortToEscapeZoneMission : RRMission {


    [SerializeField]
    [PDHeader("Escort Mission")]
    [Tooltip("The message that displays if the mission is completed successfully")]
    LocalizedString WinText;

    [SerializeField]
    [Tooltip("The message that displays if the mission is failed")]
    LocalizedString LoseText;

    [Tooltip("The players must keep this number of friendlies alive to the escape zone, in order to win the mission.")]
    [SerializeField] int MinNumberToKeepAlive = 1;
    [Tooltip("The specific friendlies that the player can protect as they get to the escape zone. Depending on the other misison variables, the players may have to keep all or some alive.")]
    [SerializeField] List<RRParticipant> friendliesToProtect;
    [SerializeField]
    [Tooltip("The images that will serve as the number of friendlies to escort to the escape zone")]
    Texture2D[] numberTextures;

    [SerializeField]
    [Tooltip("This texture will appear over the heads of all of the actors and cars that the player is assigned to protect.")]
    Texture2D escort3DIndicatorTexture;

    float DurationBetweenDeathChecks = 0.8f;
    float WaitTimeTilDisplayFailMessage = 2.0f;
    /// <summary>
    /// Created at initialization; holds each dead friendly once, so repeated polls never count the
    /// same death twice.
    /// </summary>
    List<RRParticipant> FriendliesKilledSoFar;
    int friendliesMadeItToEscapeZone = 0;
    /// <summary>
    /// Counts only the non-null list entries. Deaths are subtracted from this number rather than
    /// from the list size, so empty slots are never treated as survivors.
    /// </summary>
    int numberOfActualFriendliesInFriendliesListAtMissionStart = 0;

    /// <summary>
    /// Running the finish-line check at edit time reports a missing finish line or end zone before
    /// play and links the end zone early.
    /// </summary>
    protected override void OnValidate() {
        base.OnValidate();
        InitializeFinishLine();
    }

    protected override bool AttemptRRInitializeMission() {
        if (!base.AttemptRRInitializeMission()) {
            return false;
        }

        InitializeFinishLine();
        // The death list must exist before actuation starts the polling coroutine, which reads it.
        FriendliesKilledSoFar = new List<RRParticipant>();
        SetupEscortTargetsWithIconsAndCheckArrayForNulls();

        MissionProgressBar progressBar = GetComponent<MissionProgressBar>();
        if (progressBar != null) {
            for (int i = 0; i < friendliesToProtect.Count; i++) {
                // The cast filters out null entries and any participant that is not an actor, so
                // only actors appear on the progress bar.
                RRActor actor = friendliesToProtect[i] as RRActor;
                if (actor != null) {
                    progressBar.AddParticipant(friendliesToProtect[i]);
                }
            }

            progressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);
        }


        // This only warns. Initialization still succeeds, and the survivor check below compares
        // against the full minimum.
        if (MinNumberToKeepAlive > friendliesToProtect.Count) {
            PDLogger.LogWarning(this, "Your escort mission requires more people to be protected than there are in the friendliesToProtect array!");
        }
        return true;
    }

    protected override bool AttemptRRActuateMission() {
        // The base result is ignored, and polling starts regardless.
        base.AttemptRRActuateMission();

        StartCoroutine(CheckForFriendlyDeaths());

        return true;
    }

    public override RRMission.TypeOfMission MissionType { get { return TypeOfMission.EscortToEscapePoint; } }

    /// <summary>
    /// Participants not in the list are ignored. Every call for a listed friendly adds one to the
    /// escaped count.
    /// </summary>
    public override void EndZoneReached(RRParticipant actorThatReachedEndzone) {
        if (friendliesToProtect.Contains(actorThatReachedEndzone)) {
            friendliesMadeItToEscapeZone++;

            // Warns when no texture exists for the new count, either because the count has reached
            // the array length or because that slot is unassigned.
            if (friendliesMadeItToEscapeZone < numberTextures.Length && numberTextures[friendliesMadeItToEscapeZone]) {
            }
            else {
                PDLogger.LogWarning("There aren't enough HUD number textures for the number of friendlies who escaped.");
            }

            CheckForMissionWin();

        }
    }


    /// <summary>
    /// Returns false and pauses when the finish line or its end zone is missing; otherwise it
    /// points the end zone at this mission. Callers here ignore the result.
    /// </summary>
    bool InitializeFinishLine() {
        if (finishLine == null) {
            PDLogger.LogWarningFormat(this, "Mission '{0}' doesn't have a finish line assigned. {1}s require finish lines.", name, GetType());
            RRUtility.ErrorPause();
            return false;
        }

        MissionEndZone endZone = finishLine.endZone;
        if (endZone == null) {
            PDLogger.LogWarningFormat(this, "The finish line on mission '{0}' doesn't have a {1} assigned. {2}s require end zones.", name, typeof(MissionEndZone), GetType());
            RRUtility.ErrorPause();
            return false;
        }

        endZone.CorrespondingMission = this;
        return true;
    }

    /// <summary>
    /// The texture check only warns; the loop still runs and passes the texture as it is. For
    /// example, a list of [A, null, B] marks A and B and leaves the counter at 2.
    /// </summary>
    void SetupEscortTargetsWithIconsAndCheckArrayForNulls() {
        if (escort3DIndicatorTexture == null) {
            PDLogger.LogWarning(this, "You forgot to assign the 3d indicator texture to this escort mission!");
            RRUtility.ErrorPause();
        }

        for (int i = 0; i < friendliesToProtect.Count; i++) {
            if (friendliesToProtect[i] == null) {
                continue;
            }

            friendliesToProtect[i].AttemptToSetOverheadIndicatorTexture(escort3DIndicatorTexture, MultiIndicator.TexturePriority.MISSION_BASED, true);
            numberOfActualFriendliesInFriendliesListAtMissionStart++;
        }


        if (numberOfActualFriendliesInFriendliesListAtMissionStart == 0) {
            PDLogger.LogWarning(this, "You forgot to fill up your list of friendlies in the current escort mission that's playing!");
            RRUtility.ErrorPause();
        }

    }


    IEnumerator CheckForFriendlyDeaths() {
        while (currentMissionStatus == MissionStatus.InProgress) {
            TakeFriendliesDeathCount();

            // Example: with 3 friendlies and a minimum of 2, the second death gives 3 - 2 = 1,
            // which is below 2, so the coroutine waits 2 s and then fails the mission.
            if ((numberOfActualFriendliesInFriendliesListAtMissionStart - FriendliesKilledSoFar.Count) < MinNumberToKeepAlive) {
                yield return new WaitForSeconds(WaitTimeTilDisplayFailMessage);
                MissionOver_Fail();
            }

            yield return new WaitForSeconds(DurationBetweenDeathChecks);
        }
    }

    protected override void MissionOver_Fail() {
        RestoreDefaultOverheadIndicators(friendliesToProtect);

        MissionCompletedText = LoseText.Value;
        base.MissionOver_Fail();
    }

    /// <summary>
    /// Only friendlies whose object is active and whose health reports dead are recorded; inactive
    /// objects are skipped even if they are dead.
    /// </summary>
    void TakeFriendliesDeathCount() {
        for (int i = 0; i < friendliesToProtect.Count; i++) {
            if (friendliesToProtect[i] != null &&
                friendliesToProtect[i].gameObject.activeSelf &&
                !friendliesToProtect[i].HealthTracker.isAlive &&
                !FriendliesKilledSoFar.Contains(friendliesToProtect[i])) {

                FriendliesKilledSoFar.Add(friendliesToProtect[i]);
            }
        }
    }

    void CheckForMissionWin() {
        // Example: with a minimum of 2, the second listed arrival wins, no matter how many
        // friendlies have died.
        if (friendliesMadeItToEscapeZone >= MinNumberToKeepAlive) {
            RestoreDefaultOverheadIndicators(friendliesToProtect);

            MissionCompletedText = WinText.Value;
            MissionOver_Win();
        }
    }
}
