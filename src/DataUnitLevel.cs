/// <summary>
/// Per-level row; TableUnitLevel uses the suffix 1 to 3 fields for qualities 1 to 3 and the suffix
/// 4 fields for any other quality.
/// </summary>
public class DataUnitLevel
{
    public uint id;
    public int[] unit_cost1;
    public int[] unit_return_1;
    public int[] unit_cost2;
    public int[] unit_return_2;
    public int[] unit_cost3;
    public int[] unit_return_3;
    public int[] unit_cost4;
    public int[] unit_return_4;
    public int banana_cost1;
    public int banana_cost2;
    public int banana_cost3;
    public int banana_cost4;
    public int expAward1;
    public int expAward2;
    public int expAward3;
    public int expAward4;

}
