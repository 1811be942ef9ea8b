using System;
using UnityEngine;

/// <summary>
/// Names a state of an Animator, so a GUIAnimator can play it by hash.
/// </summary>
[Serializable]
public class AnimatorStateReference
{
    public string name;

    public int nameHash
    {
        get { return string.IsNullOrEmpty(name) ? 0 : Animator.StringToHash(name); }
    }
}
