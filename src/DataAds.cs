// 广告表.xlsx 
public class DataAds 
{
    /// <summary>
    /// Row key; same unsigned type as the keys of TableAds's dictionary.
    /// </summary>
    public uint id;
    public int auto_display;
    public string icon;
    public string littleIcon;
    public string littleDes;
    public string url;
}
