/// <summary>
/// Row whose score range TablePVPAI matches and whose formation JSON it parses.
/// </summary>
public class DataPvPAI 
{
    public uint id;
    public int times;
    public string formation;
    public int minScore;
    public int maxScore;
}
