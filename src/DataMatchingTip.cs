// 匹配提示表 (Config_MathcingTips): a language id shown while matching.
public class DataMatchingTip
{
    public uint id;
    public int tip_id;
}
