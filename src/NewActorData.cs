using System.Collections.Generic;

/// <summary>
/// One owned or placed actor (animal); KeyID names the unit.
/// </summary>
public class NewActorData
{
    public string KeyID;
    public int TypeID;
    public int Level;
    public int PosID;
    public int State;
    public List<SpiritData> Spirite = new List<SpiritData>();
    public double value1;
    public double value2;
    public double value3;
}
