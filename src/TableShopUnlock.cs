/*
 * Declares the DataShopRandom row type and TableShopRandom, a singleton table that keeps those
 * rows in a uint-keyed dictionary created by its constructor and adds no queries of its own.
 */
using System.Collections.Generic;


public class DataShopRandom
{
    public uint id;
    public string item_pic;
    public string item_pic_L;
    public int name_id;
    public string des;
    /// <summary>
    /// 展示内容，1攻速，2经验
    /// </summary>
    public int intor;
    public int type;
    public int[] include;
    public int price;
    public int priceType;
    public int rarity;
}
public class TableShopRandom : DataTableBase<DataShopRandom>
{
    public TableShopRandom()
    {
        _data_dummy = new Dictionary<uint, DataShopRandom>();
    }
    public static TableShopRandom Instance
    {
        get { return Singleton<TableShopRandom>.Instance; }
    }
}
