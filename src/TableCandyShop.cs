/*
 * Singleton candy-shop table whose one query maps a row's item_id through TableItem to a group id
 * and asks PlayerData whether the player has that head frame.
 */
using System.Collections.Generic;

// 糖果树商店.xlsx 
public class TableCandyShop : DataTableBase<DataCandyShop>
{
    public TableCandyShop()
    {
        _data_dummy = new Dictionary<uint, DataCandyShop>();
    }

    public static TableCandyShop Instance
    {
        get { return Singleton<TableCandyShop>.Instance; }
    }

    public bool HasHeadFrame(int id)
    {
        var data = Instance.GetData(id);
        int itemGroupID = 0;
        var item = TableItem.Instance.GetData(data.item_id);
        itemGroupID = item.itemId;
        
        return PlayerData.Instance.PlayerHasHeadFrame(itemGroupID);
    }
}
