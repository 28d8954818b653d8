// 功能解锁等级表
public class DataUnlockLevel
{
    /// <summary>
    /// The row key, paired with one int unlock_level; the class holds no logic.
    /// </summary>
    public uint id;
    public int unlock_level;
}
