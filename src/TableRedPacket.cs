/*
 * Holds red packet rows keyed by uint, each with a num, a total price and an item id, exposed
 * through a static Instance property.
 */
using System.Collections.Generic;
public class DataRedPacket
{
    public uint id;
    public int num;
    public int total_price;
    public int item_id;
}

public class TableRedPacket : DataTableBase<DataRedPacket>
{
    public TableRedPacket()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataRedPacket>();
    }
    // thread safe singleton
    public static TableRedPacket Instance
    {
        get {
            return Singleton<TableRedPacket>.Instance;
        }
    }
}
