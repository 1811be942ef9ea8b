using UnityEngine;

/// <summary>
/// The condition an unlockable item waits for. Each kind of lock checks its own saved progress.
/// </summary>
public abstract class LockCondition : ScriptableObject {
    public abstract bool IsLocked { get; }

    /// <summary>What the player has to do to unlock the item.</summary>
    public abstract string UnlockHint { get; }

    /// <summary>The message shown when the item got unlocked; formatted with the item's name.</summary>
    public abstract string UnlockedText { get; }
}
