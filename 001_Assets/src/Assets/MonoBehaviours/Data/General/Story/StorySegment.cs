using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Represents one spoken piece of story dialogue: its audio clip, the subtitles timed against it and when it's played.
/// </summary>
[Serializable]
public class StorySegment : IComparable<StorySegment>
{
    public enum DialogueSetType
    {
        MissionBeginning,
        MissionEndingWin,
        MissionEndingFail,
        KillActor,
        KillAdvancedCar,
        KillParticipant,
        DamageBoss,
        SecondToLastTakedownTargetKilled
    }

    [SerializeField]
    private string guid;
    [SerializeField]
    private string displayName;
    [SerializeField]
    private DialogueSetType type;
    [SerializeField]
    private AudioClip audio;
    [SerializeField]
    private float timeDelay;
    [SerializeField]
    private int trackIndex;
    [SerializeField]
    private List<StorySubtitle> subtitles;

    public StorySegment()
    {
        guid = Guid.NewGuid().ToString();
        displayName = "New Segment";
        subtitles = new List<StorySubtitle>();
        OnEnable();
    }

    public string GUID { get { return guid; } }
    public string DisplayName { get { return displayName; } }
    public DialogueSetType Type { get { return type; } }
    public AudioClip Audio { get { return audio; } }
    /// <summary>Seconds to wait after being triggered before the segment starts playing.</summary>
    public float TimeDelay { get { return timeDelay; } }
    public int TrackIndex { get { return trackIndex; } }
    public ReadOnlyCollection<StorySubtitle> Subtitles { get; protected set; }

    /// <summary>How often this segment was played, so the least played ones are picked first.</summary>
    [NonSerialized]
    public int NumberOfTimesPlayed;

    public void OnEnable()
    {
        if (subtitles == null)
        {
            subtitles = new List<StorySubtitle>();
        }
        subtitles.Sort((a, b) => a.StartTime.CompareTo(b.StartTime));
        Subtitles = subtitles.AsReadOnly();
    }

    public int CompareTo(StorySegment other)
    {
        if (other == null)
        {
            return -1;
        }

        if (trackIndex != other.trackIndex)
        {
            return trackIndex.CompareTo(other.trackIndex);
        }
        return string.Compare(displayName, other.displayName);
    }
}
