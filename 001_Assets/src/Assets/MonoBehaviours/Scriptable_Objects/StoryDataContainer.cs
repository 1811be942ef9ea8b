/*
 * Holds the story's characters, chapters and dialogue sets and the chances of skipping each
 * dialogue category. OnEnable builds the read-only views and the character lookup table and calls
 * OnEnable on each chapter and dialogue set, so the lookups depend on it having run first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;

using BradaNo.Tools;

/// <summary>
/// Represents the story data: characters, chapters and dialogue sets.
/// </summary>
public class StoryDataContainer : ScriptableObject
{
    [SerializeField]
    private List<StoryCharacter> characters;
    /// <summary>
    /// Built in OnEnable and not serialized. With duplicate IDs, the last character in the list
    /// wins.
    /// </summary>
    private Dictionary<int, StoryCharacter> characterDict;

    [SerializeField]
    private List<StoryChapter> chapters;

    [SerializeField]
    private List<StoryDialogueSet> dialogueSets;

    /// <summary>
    /// Percent values that StoryMissionDialogueManager compares against a roll from 0 to 99; 100 or
    /// more skips every time.
    /// </summary>
    public float ChanceToSkipMissionBeginningDialogue;
    public float ChanceToSkipMissionEndingDialogue;
    public float ChanceToSkipKillActorOrCarDialgoue;
    public float ChanceToSkipDamageBossDialgoue;

    public ReadOnlyCollection<StoryCharacter> Characters
    {
        get;
        private set;
    }

    /// <summary>
    /// Unknown IDs return StoryCharacter.UnknownCharacter instead of null.
    /// </summary>
    public StoryCharacter GetCharacter(int characterID)
    {
        StoryCharacter character;
        if (!characterDict.TryGetValue(characterID, out character))
        {
            character = StoryCharacter.UnknownCharacter;
        }
        return character;
    }

    public ReadOnlyCollection<StoryChapter> Chapters
    {
        get;
        private set;
    }

    /// <summary>
    /// Linear search that logs a warning and returns null when no chapter matches.
    /// </summary>
    public StoryChapter GetChapter(int chapterID)
    {
        var chapter = chapters.Find(c => c.ChapterID == chapterID);
        if (chapter != null)
        {
            return chapter;
        }

        Debug.LogWarning(chapterID + " is not a valid chapter ID! Returning null!");
        return null;
    }

    public ReadOnlyCollection<StoryDialogueSet> DialogueSets
    {
        get;
        private set;
    }

    /// <summary>
    /// Linear search by SetID that returns null, with a warning, when nothing matches.
    /// </summary>
    public StoryDialogueSet GetDialogueSet(string setID)
    {
        var dialogueSet = dialogueSets.Find(c => c.SetID == setID);
        if (dialogueSet != null)
        {
            return dialogueSet;
        }

        Debug.LogWarning(setID + " is not a valid chapter ID! Returning null!");
        return null;
    }

    private void OnEnable()
    {
        // Null lists are replaced with empty ones before the read-only views are built.
        if (characters == null)
        {
            characters = new List<StoryCharacter>();
        }
        this.Characters = characters.AsReadOnly();
        characterDict = new Dictionary<int, StoryCharacter>();
        for (int i = 0; i < characters.Count; ++i)
        {
            characterDict[characters[i].ID] = characters[i];
        }

        if (chapters == null)
        {
            chapters = new List<StoryChapter>();
        }
        this.Chapters = chapters.AsReadOnly();
        for (int i = 0; i < this.Chapters.Count; ++i)
        {
            this.Chapters[i].OnEnable();
        }

        if (dialogueSets == null)
        {
            dialogueSets = new List<StoryDialogueSet>();
        }
        this.DialogueSets = dialogueSets.AsReadOnly();
        for (int i = 0; i < this.DialogueSets.Count; ++i)
        {
            this.DialogueSets[i].OnEnable();
        }
    }
}
