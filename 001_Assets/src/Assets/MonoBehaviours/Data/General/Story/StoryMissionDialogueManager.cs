/*
 * Picks and starts story dialogue for one mission. The constructor splits segments into a
 * high-priority list (the set's own segments, or the first linked set's segments when it has none)
 * and a low-priority list gathered recursively from linked sets, and can drop segments whose first
 * speaker is the assassin. PlayDialogue filters by dialogue type, applies the Campaign Plus and
 * random skip rules, picks a least-played segment and hands it to a StoryMissionHelper on the
 * overseer's GameObject. storyHelper stays set until the helper's StorySegmentEndingAction fires
 * or StopAllDialogue runs, and while it is set further PlayDialogue calls do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using BradaNo.Tools;

public class StoryMissionDialogueManager
{
    /// <summary>
    /// Compared with the speaker ID of each segment's first subtitle when the mission sets
    /// excludeAssassinFromDialogue.
    /// </summary>
    private const int AssassinCharacterID = 5;

    private StoryDialogueSet DialogueSet { get; set; }
    private RRMission Mission { get; set; }

    /// <summary>
    /// Non-null while a segment is playing; PlayDialogue uses it as a busy flag.
    /// </summary>
    private StoryMissionHelper storyHelper;

    private List<StorySegment> highPriorityMissionSpecificSegements { get; set; }
    private List<StorySegment> lowPriorityOtherSegments { get; set; }

    /// <summary>
    /// Guards the recursion in GetAllOtherSegements so that cyclic or repeated links between
    /// dialogue sets are expanded only once for this manager.
    /// </summary>
    private HashSet<StoryDialogueSet> visitedDialogueSets = new HashSet<StoryDialogueSet>();

    /// <summary>
    /// The assert accepts a set that has its own segments or has linked sets, and formats the set
    /// itself into the message.
    /// </summary>
    public StoryMissionDialogueManager(StoryDialogueSet dialogueSet, RRMission mission)
    {
        PDAssert.IsTrue(
            dialogueSet.Segments != null && dialogueSet.Segments.Count > 0 || (dialogueSet.OtherDialogueSets != null && dialogueSet.OtherDialogueSets.Count > 0),
            string.Format("Dialgue Set {0} has no segments or Other Dialogue Sets", dialogueSet)
        );

        this.DialogueSet = dialogueSet;
        this.Mission = mission;

        // With no own segments, the first linked set stands in as the mission-specific list, so
        // its segments count as high priority.
        if (DialogueSet.Segments.Count == 0)
        {
            if (DialogueSet.OtherDialogueSets.Count > 0)
            {
                this.highPriorityMissionSpecificSegements = DialogueSet.OtherDialogueSets[0].Segments.ToList();
            }
        }
        else
        {
            this.highPriorityMissionSpecificSegements = DialogueSet.Segments.ToList();
        }

        // Must run after the high-priority list is assigned, because GetAllOtherSegements removes
        // every segment already in that list.
        this.lowPriorityOtherSegments = GetAllOtherSegements(this.DialogueSet);

        // Only the first subtitle's speaker is checked, so a segment where the assassin speaks
        // later is kept.
        if (mission.excludeAssassinFromDialogue)
        {
            this.highPriorityMissionSpecificSegements = this.highPriorityMissionSpecificSegements.Where(s => s.Subtitles[0].Speaker.ID != AssassinCharacterID).ToList();
            this.lowPriorityOtherSegments = this.lowPriorityOtherSegments.Where(s => s.Subtitles[0].Speaker.ID != AssassinCharacterID).ToList();
        }

        // The most recently constructed manager replaces any earlier one here.
        ActiveStoryDialogueManager = this;
    }
    
    public bool IsDialgouePlaying { get; set; }
    public static StoryMissionDialogueManager ActiveStoryDialogueManager { get; private set; }

    public void PlayDialogue(StorySegment.DialogueSetType dialogueType)
    {
        // Returns without effect while a segment is still playing or when there is no mission.
        if (storyHelper == null && Mission != null)
        {
            // Types not named in the switch keep 0, so they play unless the roll is 0.
            float chanceToSkipDialogue = 0.0f;
            bool isCampaignPlus = RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus;
            if (isCampaignPlus)
            {
                // Example with NumberOfLevels 10: beginning dialogue is dropped for level indices
                // 0 to 5, and ending dialogue for indices 0 to 6 unless the mission was restarted.
                bool isBeginningDialogueOfEarlyLevel = RRGameMode.Current.CurrentLevelIndex < (RRGameMode.Current.NumberOfLevels - 4)
                    && dialogueType == StorySegment.DialogueSetType.MissionBeginning;
                bool isEndingDialogueOfEarlyLevel = RRGameMode.Current.CurrentLevelIndex < (RRGameMode.Current.NumberOfLevels - 3)
                    && !RRGameMode.Current.IsRestartedMission
                    && (dialogueType == StorySegment.DialogueSetType.MissionEndingFail || dialogueType == StorySegment.DialogueSetType.MissionEndingWin);
                if (isBeginningDialogueOfEarlyLevel || isEndingDialogueOfEarlyLevel)
                {
                    return;
                }
            }

            switch (dialogueType)
            {
                case StorySegment.DialogueSetType.MissionBeginning:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipMissionBeginningDialogue;
                    break;
                case StorySegment.DialogueSetType.MissionEndingWin:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipMissionEndingDialogue;
                    break;
                case StorySegment.DialogueSetType.MissionEndingFail:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipMissionEndingDialogue;
                    break;
                case StorySegment.DialogueSetType.KillActor:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipKillActorOrCarDialgoue;
                    break;
                case StorySegment.DialogueSetType.KillAdvancedCar:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipKillActorOrCarDialgoue;
                    break;
                case StorySegment.DialogueSetType.KillParticipant:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipKillActorOrCarDialgoue;
                    break;
                case StorySegment.DialogueSetType.DamageBoss:
                    chanceToSkipDialogue = Manager<RROverseer>.Instance.StoryData.ChanceToSkipDamageBossDialgoue;
                    break;
                default:
                    break;
            }

            // Random.Range(0, 100) returns an integer from 0 to 99 and the dialogue plays only if
            // the chance is lower. Example: chance 30 plays on rolls 31 to 99, which is 69 of 100
            // rolls.
            if (chanceToSkipDialogue < UnityEngine.Random.Range(0, 100))
            {    
                var segment = GetDialogueSegment(dialogueType);
                if (segment != null)
                {
                    // The count is raised before playback starts, so GetDialogueSegment weighs
                    // this segment as played from now on.
                    segment.NumberOfTimesPlayed++;
                    storyHelper = Manager<RROverseer>.Instance.GetComponent<StoryMissionHelper>();
                    if (storyHelper == null)
                    {
                        storyHelper = Manager<RROverseer>.Instance.gameObject.AddComponent<StoryMissionHelper>();
                    }
                    IsDialgouePlaying = true;
                    // The delegate is declared first and then assigned so that the lambda can
                    // unsubscribe itself from the event.
                    Action endStorySegment = null;
                    endStorySegment = () =>
                    {
                        if (endStorySegment != null && storyHelper != null)
                        {
                            storyHelper.StorySegmentEndingAction -= endStorySegment;
                        }
                        IsDialgouePlaying = false;
                        // Clearing storyHelper lets the next PlayDialogue call start a new
                        // segment.
                        storyHelper = null;
                    };
                    storyHelper.StorySegmentEndingAction += endStorySegment;
                    storyHelper.InitializeNewSegment(segment, dialogueType);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Dialogue segment could not be played: " + segment);
                }
            }
        }
    }

    /// <summary>
    /// Stops the helper directly and does not raise StorySegmentEndingAction, so the busy state is
    /// reset here instead.
    /// </summary>
    public void StopAllDialogue()
    {
        if(storyHelper != null)
        {
            storyHelper.StopDialogue();
        }
        IsDialgouePlaying = false;
        storyHelper = null;
    }

    /// <summary>
    /// Looks for a segment of the given type by GUID string, trying the high-priority list before
    /// the linked sets.
    /// </summary>
    private StorySegment GetSpecificDialogueSegment(StorySegment.DialogueSetType dialogueType, string guid)
    {
        var myHighPrioritySegements = GetHighPriorityDialogueSegments(dialogueType);
        var otherSegments = GetOtherDialogueSegments(dialogueType);

        var foundSegment = myHighPrioritySegements.FirstOrDefault(s => s.GUID.ToString() == guid);
        if (foundSegment == null)
        {
            foundSegment = otherSegments.FirstOrDefault(s => s.GUID.ToString() == guid);
        }

        return foundSegment;
    }

    /// <summary>
    /// Chooses among the segments played the fewest times. Example: own counts {2, 3} and other
    /// counts {1, 4} give an own minimum of 2 and an other minimum of 1, so a count-1 other segment
    /// is picked. If both minimums were 2, the own list would win the tie. When the own list is
    /// empty, the other list is used.
    /// </summary>
    private StorySegment GetDialogueSegment(StorySegment.DialogueSetType dialogueType)
    {
        var myHighPrioritySegements = GetHighPriorityDialogueSegments(dialogueType);
        var otherSegments = GetOtherDialogueSegments(dialogueType);

        int minimumMySegments = myHighPrioritySegements == null || myHighPrioritySegements.Count == 0 ? 0 : myHighPrioritySegements.Min(d => d.NumberOfTimesPlayed);

        if (otherSegments != null && otherSegments.Count > 0)
        {
            int minimumPlayedOtherDialogue = otherSegments.Min(o => o.NumberOfTimesPlayed);

            if (myHighPrioritySegements == null || myHighPrioritySegements.Count == 0 || minimumPlayedOtherDialogue < minimumMySegments)
            {
                var possibleSegments = otherSegments.Where(s => s.NumberOfTimesPlayed == minimumPlayedOtherDialogue).ToList();
                return possibleSegments.Random();
            }
        }

        {
            var possibleSegments = myHighPrioritySegements.Where(s => s.NumberOfTimesPlayed == minimumMySegments).ToList();
            return possibleSegments.Random();
        }
    }

    private List<StorySegment> GetHighPriorityDialogueSegments(StorySegment.DialogueSetType dialogueType)
    {
        return GetSegmentFromList(dialogueType, this.highPriorityMissionSpecificSegements);
    }

    private List<StorySegment> GetOtherDialogueSegments(StorySegment.DialogueSetType dialogueType)
    {
        // Returns null rather than an empty list when there are no linked segments at all; callers
        // check for null.
        return this.lowPriorityOtherSegments.Count > 0 ? GetSegmentFromList(dialogueType, this.lowPriorityOtherSegments) : null;
    }

    /// <summary>
    /// A KillActor or KillAdvancedCar request also matches KillParticipant segments, while every
    /// other type needs an exact match.
    /// </summary>
    private List<StorySegment> GetSegmentFromList(StorySegment.DialogueSetType dialogueType, IEnumerable<StorySegment> storySegements)
    {
        if (dialogueType == StorySegment.DialogueSetType.KillActor)
        {
            return
                storySegements
                .Where(s => s.Type == StorySegment.DialogueSetType.KillActor || s.Type == StorySegment.DialogueSetType.KillParticipant)
                .ToList();
        }

        if (dialogueType == StorySegment.DialogueSetType.KillAdvancedCar)
        {
            return
                storySegements
                .Where(s => s.Type == StorySegment.DialogueSetType.KillAdvancedCar || s.Type == StorySegment.DialogueSetType.KillParticipant)
                .ToList();
        }

        return
            storySegements
            .Where(s => s.Type == dialogueType)
            .ToList();
    }

    /// <summary>
    /// Walks linked sets depth first, adding each set's segments and then those of the sets it
    /// links to. Distinct removes segments reached through more than one path.
    /// </summary>
    private List<StorySegment> GetAllOtherSegements(StoryDialogueSet dialogueSet)
    {
        List<StorySegment> otherSegments = new List<StorySegment>();
        if (dialogueSet.OtherDialogueSets.Count > 0)
        {
            foreach (var otherDialogueSet in dialogueSet.OtherDialogueSets)
            {
                if (!visitedDialogueSets.Add(otherDialogueSet))
                {
                    continue;
                }
                otherSegments.AddRange(otherDialogueSet.Segments);
                var otherSegmentsFromOther = GetAllOtherSegements(otherDialogueSet);
                if (otherSegmentsFromOther.Count > 0)
                {
                    otherSegments.AddRange(otherSegmentsFromOther);
                }
            }
        }

        return otherSegments.Distinct().Where(s => !this.highPriorityMissionSpecificSegements.Contains(s)).ToList();
    }
}
