// 成就等级表
public class DataAchieveExp
{
    /// <summary>
    /// The row key, a uint as in every Data table here.
    /// </summary>
    public uint id;
    public string icon;
}
