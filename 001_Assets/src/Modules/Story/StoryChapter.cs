/*
 * Serializable story chapter holding an ID, a title, play rules and a list of segments kept sorted
 * by the segments' own ordering. Segments is a read-only view over that list and is set up in
 * OnEnable. The constructor calls OnEnable so a new chapter has the view too. Chapters order by
 * ascending ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

[Serializable]
public class StoryChapter : IComparable<StoryChapter>
{
    public enum PlayCountType
    {
        Once,
        Many
    }

    public enum PlayPriorityType
    {
        PickFirst,
        PickRandomly
    }

    [SerializeField] private int chapterID = 0;
    [SerializeField] private string title = "";
    [SerializeField] private PlayPriorityType playPriority;
    [SerializeField] private PlayCountType playCount;
    [SerializeField] private List<StorySegment> segments;

    public int ChapterID { get { return chapterID; } }
	public string Title { get { return title; } }
    public PlayPriorityType PlayPriority { get { return playPriority; } }
    public PlayCountType PlayCount { get { return playCount; } }
    /// <summary>
    /// Wraps the private list, so it reflects adds and removes, but it stays null until OnEnable
    /// runs.
    /// </summary>
    public ReadOnlyCollection<StorySegment> Segments { get; protected set; }
    
	public StoryChapter(int id)
	{
		chapterID = id;
        title = "New Chapter";
        playCount = PlayCountType.Once;
        playPriority = PlayPriorityType.PickFirst;
        segments = new List<StorySegment>();
        // Sets up the Segments view and sorting for a chapter built in code rather than
        // deserialized.
        OnEnable();
	}

    public void AddSegment(StorySegment segment)
    {
        // Uses the segment's Equals; a duplicate only logs a warning and leaves the list as it
        // was.
        if (segments.Contains(segment))
        {
            PDLogger.LogWarningFormat("Chapter {0} already contains segment guid {1}.", chapterID.ToString(), segment.GUID);
            return;
        }
        // The list is re-sorted after each add, so its order holds without calling SortSegments.
        segments.Add(segment);
        segments.Sort();
    }

    public void RemoveSegment(StorySegment segment)
    {
        // A segment that is not in the chapter only logs a warning.
        if (segments.Remove(segment) == false)
        {
            PDLogger.LogWarning("Segment id " + segment.GUID + " is not in Chapter " + chapterID);
            return;
        }
    }

    public void SortSegments()
    {
        segments.Sort();
    }

    public void ClearSegments()
    {
        segments.Clear();
    }

    public int GetMaxTrackIndex()
    {
        // Starting at -1 means an empty chapter returns -1; track indexes 0, 2 and 1 give 2.
        int maxTrackIndex = -1;
        for(int i = 0; i < segments.Count; ++i)
        {
            maxTrackIndex = Mathf.Max(segments[i].TrackIndex, maxTrackIndex);
        }
        return maxTrackIndex;
    }

    public void OnEnable()
    {
        // Recursively OnEnable
        for (int i = 0; i < segments.Count; ++i )
        {
            segments[i].OnEnable();
        }

        // Sort it!
        segments.Sort();

        // Set the ro collection
        Segments = segments.AsReadOnly();
    }

    #region IComparable
    /// <summary>
    /// A null chapter sorts after any chapter; IDs 3 against 5 return -1, so lower IDs come first.
    /// </summary>
    public int CompareTo(StoryChapter other)
    {
        if (other == null)
        {
            return -1;
        }

        if(other.ChapterID == ChapterID)
        {
            return 0;
        }
        else if(other.ChapterID > ChapterID)
        {
            return -1;
        }
        return 1;
    }
    #endregion
}
