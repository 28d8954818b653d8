/// <summary>
/// Plain row: an icon string, two text ids and an UnlockArr array.
/// </summary>
public class DataEmotion
{
    public uint id;
    public string icon;
    public int emotionName_id;
    public int des_id;
    public int[] UnlockArr;

}
