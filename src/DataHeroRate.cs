// 英雄升级概率表
public class DataHeroRate
{
    /// <summary>
    /// The row key, paired with a single float rate; nothing here limits its range.
    /// </summary>
    public uint id;
    public float rate;
}
