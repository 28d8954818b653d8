/// <summary>
/// Level row; TableElfLevel scans its id, nextLevel and elfNeed fields.
/// </summary>
public class DataElfLevel
{
    public uint id;
    public int nextLevel;
    public int expNeed;
    public int stoneNeed;
    public int bananaNeed;
    public int elfNeed;
    public float value;
    public int restone;
    public int rebanana;
}
