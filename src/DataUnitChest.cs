/// <summary>
/// Row of times, multi, SR/SSR rates and banana award, each repeated with an _ABB suffix, plus cd.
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
    public int times_ABB;
    public int multi_ABB;
    public float SR_Rate_ABB;
    public float SSR_Rate_ABB;
    public int banana_base_award_ABB;
}
