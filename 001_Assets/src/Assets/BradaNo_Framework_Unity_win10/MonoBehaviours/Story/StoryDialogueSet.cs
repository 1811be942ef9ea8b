using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Represents a dialogue set consisting of story segments along with other dialogue sets it draws from.
/// </summary>
[Serializable]
public class StoryDialogueSet : IComparable<StoryDialogueSet>
{
    /// <summary>
    /// Private members.
    /// </summary>
    [SerializeField]
    private string setID;
    //  * Private string displayed title * //
    [SerializeField]
    private string title;
    //  * Private list of story segments * //
    [SerializeField]
    private List<StorySegment> segments;
    //  * Private list of other dialog sets * //
    [SerializeField]
    private List<string> otherDialogueSetGuids;

    /// <summary>
    /// Not serialized, so it starts null after loading and is filled from otherDialogueSetGuids on
    /// first read of OtherDialogueSets.
    /// </summary>
    [NonSerialized]
    private List<StoryDialogueSet> otherDialogSets;

    /// <summary>
    /// A new set gets a fresh GUID, and the default title includes it so untitled sets differ.
    /// OnEnable runs last so Segments is set for a set built in code.
    /// </summary>
    public StoryDialogueSet()
    {
        setID = Guid.NewGuid().ToString();
        title = "New Dialogue Set -" + setID;
        segments = new List<StorySegment>();
        otherDialogueSetGuids = new List<string>();
        OnEnable();
    }

    /// <summary>
    /// The unique dialogue set ID.
    /// </summary>
    public string SetID
    {
        get { return setID; }
    }

    /// <summary>
    /// The story dialog set title.
    /// </summary>
    public string Title
    {
        get { return title; }
    }

    /// <summary>
    /// The story segment dialog boxes to be displayed.
    /// </summary>
    public ReadOnlyCollection<StorySegment> Segments
    {
        get;
        protected set;
    }
    /// <summary>
    /// The other dialog set GUIDs.
    /// </summary>
    public List<string> OtherDialogueSetGuids
    {
        get
        {
            return otherDialogueSetGuids;
        }
    }

    /// <summary>
    /// Resolved once and then cached. Each GUID is matched against StoryData.DialogueSets; a GUID
    /// with no match adds nothing, and one matching several sets adds each. If read while no
    /// RROverseer exists, the cached list stays empty.
    /// </summary>
    public List<StoryDialogueSet> OtherDialogueSets
    {
        get
        {
            if (otherDialogSets == null)
            {
                otherDialogSets = new List<StoryDialogueSet>();
                if (Manager<RROverseer>.Instance != null)
                {
                    for (int i = 0, outerLength = OtherDialogueSetGuids.Count; i < outerLength; ++i)
                    {
                        var dialogueSets = Manager<RROverseer>.Instance.StoryData.DialogueSets;
                        for (int j = 0, innerLength = dialogueSets.Count; j < innerLength; ++j)
                        {
                            if (dialogueSets[j].SetID == OtherDialogueSetGuids[i])
                            {
                                otherDialogSets.Add(dialogueSets[j]);
                            }
                        }
                    }
                }
            }
            return otherDialogSets;
        }
    }

    /// <summary>
    /// Adds another dialogue set to this story dialogue setse list of dialogue sets.
    /// </summary>
    /// <param name="dialogueSetGuid"></param>
    public void AddOtherDialogueSet(string dialogueSetGuid)
    {
        // Kept sorted, and a repeated GUID is stored twice. This does not touch the cached
        // OtherDialogueSets list.
        otherDialogueSetGuids.Add(dialogueSetGuid);
        otherDialogueSetGuids.Sort();
    }

    /// <summary>
    /// Adds a story segment to this dialogue set.
    /// </summary>
    /// <param name="segment"></param>
    public void AddSegment(StorySegment segment)
    {
        // Segments wraps this same list, so readers see the new segment in sorted order.
        segments.Add(segment);
        segments.Sort();
    }

    /// <summary>
    /// Removes a story segment from this dialogue set.
    /// </summary>
    /// <param name="segment"></param>
    public void RemoveSegment(StorySegment segment)
    {
        // A segment not in the set only logs a warning. Removal keeps the remaining order, so no
        // re-sort is needed.
        if (!segments.Remove(segment))
        {
            PDLogger.LogWarning("Segment guid " + segment.GUID + " is not in Dialogue Set " + SetID);
        }
    }

    /// <summary>
    /// Forces a sort on the current segment list.
    /// </summary>
    public void SortSegments()
    {
        segments.Sort();
    }

    /// <summary>
    /// Removes all segments.
    /// </summary>
    public void ClearSegments()
    {
        segments.Clear();
    }

    /// <summary>
    /// Returns -1 when there are no segments; for example, track indices 0, 2 and 1 give 2.
    /// </summary>
    public int GetMaxTrackIndex()
    {
        int max = -1;
        for (int i = 0; i < segments.Count; ++i)
        {
            max = Mathf.Max(segments[i].TrackIndex, max);
        }

        return max;
    }

    /// <summary>
    /// Segments is a property and is not serialized, so it is rebuilt here to wrap the current
    /// segments list. Called from the constructor and from StoryDataContainer.OnEnable.
    /// </summary>
    public void OnEnable()
    {
        for (int i = 0; i < segments.Count; ++i)
        {
            segments[i].OnEnable();
        }
        segments.Sort();
        Segments = segments.AsReadOnly();
    }

    /// <summary>
    /// Uses a culture-sensitive comparison of titles. A null other sorts after this set.
    /// </summary>
    public int CompareTo(StoryDialogueSet other)
    {
        if (other == null)
        {
            return -1;
        }

        return string.Compare(Title, other.Title);
    }
}
