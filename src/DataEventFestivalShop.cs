/// <summary>
/// Plain shop row: name, icon, color, description, item array, fee and a per-day count.
/// </summary>
public class DataEventFestivalShop
{
    public uint id;
    public string itemName;
    public string icon;
    public int color;
    public string des;
    public int[] itemDetail;
    public int fee;
    public int everyDayNumber;//每天可购买数量

}
