/// <summary>
/// Plain row: four type ints, a rate and a score.
/// </summary>
public class DataCreatAIFormation_LiuPai
{
    public uint id;
    public int type1;
    public int type2;
    public int type3;
    public int type4;
    public int rate;
    public int score;
}
