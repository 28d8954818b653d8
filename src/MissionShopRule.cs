using System;

public class MissionShopRule
{
    public DateTime RuleStartTime;  //规则的开始时间 (活动的开始)
    public DateTime RuleEndTime;    //规则的结束时间 (活动的结束)
    public DateTime ShopStartTime;  //商店开启的时间（第一次开启）
    /// <summary>
    /// Nothing here checks that the day counts are positive.
    /// </summary>
    public int openDays;            //开启的天数
    public int closeDays;           //关闭的天数

    public MissionShopRule()
    {

    }
}
