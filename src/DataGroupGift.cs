/// <summary>
/// Plain row: GropeNeed, two prices, a banana award and five int item arrays.
/// </summary>
public class DataGroupGift
{
    public uint id;
    public int GropeNeed;
    public int price;
    public int price_iap;
    public int awardBanana;
    public int[] item1;
    public int[] item2;
    public int[] item3;
    public int[] item4;
    public int[] item5;

}
