using System;
using UnityEngine;

using BradaNo.Tools;

/// <summary>
/// One subtitle line of a story segment, shown from StartTime to EndTime (seconds into the segment's audio; an EndTime of 0 shows it until the next one).
/// </summary>
[Serializable]
public class StorySubtitle
{
    [SerializeField]
    private int speakerID;
    [SerializeField]
    private float startTime;
    [SerializeField]
    private float endTime;

    public StorySubtitle(int speakerID, float startTime, float endTime)
    {
        this.speakerID = speakerID;
        this.startTime = startTime;
        this.endTime = endTime;
    }

    public float StartTime { get { return startTime; } }
    public float EndTime { get { return endTime; } }

    public StoryCharacter Speaker
    {
        get
        {
            if (Manager<RROverseer>.Instance == null || Manager<RROverseer>.Instance.StoryData == null)
            {
                return StoryCharacter.UnknownCharacter;
            }
            return Manager<RROverseer>.Instance.StoryData.GetCharacter(speakerID);
        }
    }
}
