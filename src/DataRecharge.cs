// 充值表: one row a store product; type 1 gives diamonds, 2 bananas, 0 anything else (packs, cards).
public class DataRecharge
{
    public uint id;
    public int type;
    public string type_str;
    public float cost;
    public int gain;
    public string icon;
}
