/*
 * Holds rank shop rows keyed by uint, each with an item type and id, a count, a price and a rate,
 * with no helpers beyond the base table.
 */
using System.Collections.Generic;
public class DataRankShop
{
    public uint id;
    public int itemType;
    public int itemID;
    public int counts;
    public int price;
    public int rate;
}

public class TableRankShop : DataTableBase<DataRankShop>
{
    public TableRankShop()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataRankShop>();
    }

    // thread safe singleton
    public static TableRankShop Instance
    {
        get { return Singleton<TableRankShop>.Instance; }
    }
}
