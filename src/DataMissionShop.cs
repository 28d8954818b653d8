/// <summary>
/// Plain shop row; item_detail and item_number are kept as strings, not arrays.
/// </summary>
public class DataMissionShop 
{
    public uint id;
    public int item_name_id;
    public string item_icon;
    public int rarity;
    public int item_des_id;
    public string item_detail;
    public string item_number;
    public int buy_type;
    public int fee;
}
