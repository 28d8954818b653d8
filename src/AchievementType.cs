/// <summary>
/// Achievement analysis types, matched against DataAchievement.analysis_type.
/// </summary>
public enum AchievementType
{
    Null = 0,
}
