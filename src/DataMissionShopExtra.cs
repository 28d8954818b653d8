/// <summary>
/// Plain row: an event name id, an animal id, an icon and five int items.
/// </summary>
public class DataMissionShopExtra
{
    public uint id;
    public int event_name_id;
    public int event_animal_id;
    public string icon;
    public int item1;
    public int item2;
    public int item3;
    public int item4;
    public int item5;
}
