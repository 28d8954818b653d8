/*
 * Stores client configuration as rows of a uint id and a string value; any parsing of those
 * strings is left to callers.
 */
using System.Collections.Generic;
public class DataClientConfig
{
    public uint id;
    public string value;
}

public class TableClientConfig : DataTableBase<DataClientConfig>
{
    public TableClientConfig()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataClientConfig>();
    }
    // thread safe singleton
    public static TableClientConfig Instance
    {
        get {
            return Singleton<TableClientConfig>.Instance;
        }
    }
}
