/// <summary>
/// Chest definition with rare drop rates, banana reward and cooldown.
/// </summary>
public class DataUnitChest
{
    public uint id;
    public int name_id;
    public int des_id;
    public string icon;
    public int times;
    public int multi;
    public float SR_Rate;
    public float SSR_Rate;
    public int banana_base_award ;
    public int cd;
}
