/// <summary>
/// Plain row with a score, four type ints and six int arrays named posarr with numeric suffixes.
/// </summary>
public class DataCreatAIFormation_DongWu
{
    public uint id;
    public int score;
    public int type1;
    public int type2;
    public int type3;
    public int type4;
    public int[] posarr_5;
    public int[] posarr_1;
    public int[] posarr_12;
    public int[] posarr_2;
    public int[] posarr_9;
    public int[] posarr_8;
}
