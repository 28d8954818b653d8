/// <summary>
/// Plain holder of two integers, posID and posNum, with no behavior.
/// </summary>
public class ChildInfo
{
    public int posID;
    public int posNum;
}
