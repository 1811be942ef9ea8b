/// <summary>
/// A game service (Steam, the platform's social service) that is told about achievements being earned.
/// </summary>
public interface IAchievementUXHandler
{
    /// <summary>Reports the achievement as earned; returns false if the service couldn't take it.</summary>
    bool AchievementCompleted(RRAchievement achievement);

    void AchievementProgressing(RRAchievement achievement, float progress);
}
