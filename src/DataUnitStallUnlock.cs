/// <summary>
/// Plain row: a next id, a needed level and UnlickPrice.
/// </summary>
public class DataUnitStallUnlock
{
    public uint id;
    public int nextID;
    public int needLevel;
    public int UnlickPrice;
}
