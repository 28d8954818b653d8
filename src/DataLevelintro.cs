//通关说明表
public class DataLevelintro
{
    /// <summary>
    /// Row key, matching the uint keys of TableLevelintro's dictionary.
    /// </summary>
    public uint id;
    public int des_id;
}
