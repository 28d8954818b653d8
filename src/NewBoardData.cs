/// <summary>
/// One owned or placed board; KeyID names the unit.
/// </summary>
public class NewBoardData
{
    public string KeyID;
    public int TypeID;
    public int Level;
    public int PosID;
    public int State;
    public double Value1;
    public double Value2;
    public double Value3;
}
