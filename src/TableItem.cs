/*
 * Describes item rows with a type, an id, a color, name and description ids and two icons, plus
 * whether the item is a package whose contents are listed in packageIDs; the table adds no helpers
 * of its own.
 */
using System.Collections.Generic;
public class DataItem
{
    public uint id;
    public int itemtype;
    public int itemId;
    public int itemColor;
    public bool isPackage;
    public string[,] packageIDs;
    public int itemName_id;
    public string icon;
    public string icon_little;
    public int des_id;
}

public class TableItem : DataTableBase<DataItem>
{
    public TableItem()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataItem>();
    }

    // thread safe singleton
    public static TableItem Instance
    {
        get { return Singleton<TableItem>.Instance; }
    }
}
