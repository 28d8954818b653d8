// 商店表: icon and number list the goods of the item; pricetype is the currency's item id.
public class DataShopItem
{
    public uint id;
    public int type_id;
    public int item_id;
    public int name_id;
    public int des_id;
    public int details1_id;
    public int details2_id;
    public string[] icon;
    public int[] number;
    public int price;
    public int pricetype;
    public int unlock_level;
}
