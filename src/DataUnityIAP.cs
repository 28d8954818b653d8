/// <summary>
/// Purchase row: title, product and IAP ids, price text, tier and contents.
/// </summary>
public class DataUnityIAP
{
    public uint id;
    public string title;
    public string product_id;
    public string price_str;
    public int apple_tier;
    public string iap_id;
    public string pack_content;
}
