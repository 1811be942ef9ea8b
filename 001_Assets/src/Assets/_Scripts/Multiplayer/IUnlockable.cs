/// <summary>
/// An item (bike, rider, weapon, quick race mission) that stays locked until its LockCondition is met.
/// </summary>
public interface IUnlockable
{
    string ItemName { get; }

    SpriteReference Sprite { get; }

    LockCondition LockCondition { get; }
}
