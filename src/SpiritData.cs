/// <summary>
/// A spirit (elf) bound to an actor.
/// </summary>
public class SpiritData
{
    public int id;
    public int typeID;
    public int level;
}
