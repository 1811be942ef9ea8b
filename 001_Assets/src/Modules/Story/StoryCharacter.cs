/*
 * Serializable story character with an ID, a display name and a portrait animator override;
 * UnknownCharacter uses ID -1.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryCharacter
{
    public static readonly StoryCharacter UnknownCharacter = new StoryCharacter(-1, "** UNKNOWN **");

    [HideInInspector]
    [SerializeField]
    private int id;
    [SerializeField]
    private string name;
    [SerializeField]
    private AnimatorOverrideController hudPortraitAnimatorController;
    
    public int ID { get { return id; } }
    public string Name { get { return name; } }
    public AnimatorOverrideController HudPortraitAnimatorController { get { return hudPortraitAnimatorController; } }

    public StoryCharacter(int id, string name = null)
    {
        this.id = id;
        this.name = name;
        // A null or empty name is replaced, so ID 4 gets the name New Character 4.
        if (String.IsNullOrEmpty(name))
        {
            this.name = "New Character " + ID;
        }
    }
}
