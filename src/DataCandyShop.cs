/// <summary>
/// Row type whose item_id TableCandyShop.HasHeadFrame resolves through TableItem.
/// </summary>
public class DataCandyShop
{
    public uint id;
    /// <summary>
    /// 表里是物品id，但是注意，前端的itemID统一取itemGroupID
    /// </summary>
    public int item_id;
    public int price;
}
