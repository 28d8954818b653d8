/*
 * Checks the shop screen after login: labels come from the tables and the player's state, and
 * purchases change PlayerData, the server account and the reward pop-up. UI objects are found by
 * path under UIRoot and tapped through UICamera, and Logged captures the console so a test can see
 * which requests were sent. State that a test changes, such as the tutorial flag in PlayerPrefs or
 * the chest card days, is set back in finally. Dispose returns the game to the register screen
 * after each test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The shop and its pop-ups from the logged-in main scene, against the server stand-in.</summary>
public class ShopTests : IDisposable
{
    /// <summary>
    /// Path prefix of the shop panel, which sits under UI layer 0; the pop-ups it opens are looked
    /// up under UIL_Level1.
    /// </summary>
    const string Shop = "UIRoot/UIL_Level0/UI_ShopNewB/";

    /// <summary>Back at the register screen, where the other tests expect the game.</summary>
    public void Dispose()
    {
        // xUnit makes a new instance for each test and disposes it afterwards, so this runs after
        // every test.
        TestGame.ToRegisterScreen();
    }

    static UI_ShopNewB OpenShop()
    {
        TestGame.LogIn();
        // Login alone is not enough; the shop reads LevelEventList, so the test waits until it
        // holds seven entries.
        Assert.True(TestGame.Await(() => PlayerData.Instance.LevelEventList.Count == 7), "no shop state after login");
        // Popped before the push, so the panel returned below is pushed anew even if a shop was
        // already shown.
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_ShopNew);
        return (UI_ShopNewB)SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ShopNew);
    }

    static string Label(string path)
    {
        // Start is called for the Player it returns, whose Find resolves a full UI path.
        return TestGame.Start().Find(path).GetComponent<UILabel>().text;
    }

    static GameObject Tap(string path)
    {
        GameObject go = TestGame.Start().Find(path);
        // A wrong path fails here as an assertion rather than inside the tap.
        Assert.NotNull(go);
        UICamera.Tap(go);
        return go;
    }

    /// <summary>The lines the game logged while the action ran (the requests it sent among them).</summary>
    static string Logged(Action action)
    {
        // The old writer is restored in finally, so a throwing action does not leave Console
        // redirected into this log.
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    [Fact]
    public void ShopShowsTheTablesAndThePlayersState()
    {
        OpenShop();
        // The Gold grade of the guest's 1000 points prices the silver chest (second slot) at 260.
        Assert.Equal("260", Label(Shop + "_tGrid/FR_Chests/FR_ChestPerfab_2/BT_Buy/LB_Price"));
        Assert.Equal("Gold", Label(Shop + "_tGrid/FR_Chests/FR_ChestPerfab_2/FR_Rank/LB_GroupName"));
        Assert.Equal("Daily Coins", Label(Shop + "_tGrid/FR_Unit/FR_UnitPerfab_Free/FR_Able/LB_Name"));
        Assert.Equal("Level 5 pack", Label(Shop + "_tGrid/Others/FR_LevelPackPerfab_1/LB_Name"));
        Assert.Equal("$2.99", Label(Shop + "_tGrid/Others/FR_LevelPackPerfab_1/FR_Discount/LB_Price"));
        Assert.Equal("Reach level 10 to unlock", Label(Shop + "_tGrid/Others/FR_LevelPackPerfab_2/FR_Locked/LB_Rule"));
        Assert.Equal("Monkey x5", Label(Shop + "_tGoodsParent/0/FR_Open/LB_Name"));
        Assert.Equal("100", Label(Shop + "_tGrid/Others/FR_BananaPerfab_1/LB_Num"));
        // Experience toward the next level is shown as current over needed, here 0 of 300.
        Assert.Equal("0 / 300", Label(Shop + "_tEXP/LB_EXP"));
    }

    [Fact]
    public void BuyingAChestPaysForItAndQueuesItsRewards()
    {
        UI_ShopNewB shop = OpenShop();
        int diamonds = PlayerData.Instance.RmbDiamond;
        // The chest costs 260 diamonds; a guest with fewer would fail the purchase and the wait
        // below.
        Assert.True(diamonds >= 260, "the guest starts with too few diamonds");
        int bananas = PlayerData.Instance.Seed;
        Tap(Shop + "_tGrid/FR_Chests/FR_ChestPerfab_2");
        GameObject reward = SystemBasis<UIFactory>.Instance.RewardPanel;
        // The true argument includes inactive children, so the bar is found even if hidden; the
        // next line then requires it to be shown.
        UILabel shown = shop.GetComponentsInChildren<PlayerWealthBar>(true)[0].Label_RMBDiamond;
        Assert.True(shown.gameObject.activeInHierarchy, "the wealth bar is hidden");
        // The wait needs the shown diamond count, the reward pop-up and the banana rise all at
        // once, since the reply and the display update separately.
        Assert.True(TestGame.Await(() => shown.text == (diamonds - 260).ToString() && reward.activeSelf && PlayerData.Instance.Seed > bananas));
        Assert.Equal(diamonds - 260, (int)PlayerData.Instance.RmbDiamond);
        // The silver chest's row: its two units drawn by its rates show first, then its 100 bananas times the grade's multiplier (1 or 2).
        int got = PlayerData.Instance.Seed - bananas;
        Assert.True(got == 100 || got == 200, "bananas " + got);
        // The queue holds one or two rewards still to show, depending on how many of the chest's
        // rewards are left behind the one on screen.
        Assert.InRange(PlayerData.Instance.rewardQueue.Count, 1, 2);
        while (PlayerData.Instance.rewardQueue.Count > 0) UICamera.Tap(reward.GetComponent<UI_Get>().bt_Okay.gameObject);
        Assert.Equal("x" + got, reward.GetComponent<UI_Get>().lb_num.text);
        // One more tap closes the pop-up once nothing is queued.
        UICamera.Tap(reward.GetComponent<UI_Get>().bt_Okay.gameObject);
        Assert.False(reward.activeSelf);
    }

    [Fact]
    public void SixChestsFromTheDetailsPopUpPayTheSixPrice()
    {
        OpenShop();
        // Past the tutorial (NewbeeGuidePanel marks it so), a chest opens its details instead of buying one at once.
        PlayerPrefs.SetInt("NEWBEE_IS_DONE", 1);
        try
        {
            int diamonds = PlayerData.Instance.RmbDiamond;
            // Six chests cost 660 diamonds, checked as the detail price below.
            Assert.True(diamonds >= 660, "the guest starts with too few diamonds");
            Tap(Shop + "_tGrid/FR_Chests/FR_ChestPerfab_2");
            Assert.Equal("660", Label(Shop + "_tDetails/_tChestBuyParent/BT_Buy_2/LB_Price"));
            int bananas = PlayerData.Instance.Seed;
            Tap(Shop + "_tDetails/_tChestBuyParent/BT_Buy_2/SP_Button");
            UI_Get reward = SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>();
            Assert.True(TestGame.Await(() => PlayerData.Instance.RmbDiamond == diamonds - 660 && reward.gameObject.activeSelf && PlayerData.Instance.Seed > bananas));
            // Six chests at 100 bananas each give 600, or 1200 with the grade's multiplier of 2.
            Assert.True(PlayerData.Instance.Seed - bananas == 600 || PlayerData.Instance.Seed - bananas == 1200);
            // At most 13 taps close the queued rewards, so a pop-up that never closes cannot loop
            // forever.
            for (int i = 0; i < 13 && reward.gameObject.activeSelf; i++) UICamera.Tap(reward.bt_Okay.gameObject);
        }
        finally
        {
            // The flag is set back to 0 so later tests keep buying a chest at once from the grid.
            PlayerPrefs.SetInt("NEWBEE_IS_DONE", 0);
        }
    }

    [Fact]
    public void GoodsDetailsHangTheUnitsPreview()
    {
        OpenShop();
        Tap(Shop + "_tGoodsParent/0");
        Assert.Equal("Monkey x5", Label(Shop + "_tDetails/FR_Bg/LB_Name"));
        // The preview is hung as a clone under the shop, and its AnimalFaces shows unit 10001, the
        // monkey of this goods row.
        Assert.Equal(10001, TestGame.Start().Find(Shop + "_tDisAnimal(Clone)").GetComponentInChildren<AnimalFaces>().animal_id);
    }

    [Fact]
    public void BuyingWithTooLittleShowsTheLackWindowAndSendsNothing()
    {
        OpenShop();
        UI_Tips tips = SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>();
        // Hidden first, so its being shown afterwards can only come from this tap.
        tips.tBananaLack.gameObject.SetActive(false);
        // The wooden chest (fourth slot) costs bananas; none on the client (the other tests' chests give some).
        PlayerData.Instance.Seed = 0;
        string log = Logged(() =>
        {
            Tap(Shop + "_tGrid/FR_Chests/FR_ChestPerfab_4");
            // The condition never holds, so this just runs the game for the given stretch, letting
            // any request be sent and logged.
            TestGame.RunUntil(() => false, 30);
        });
        Assert.True(tips.tBananaLack.gameObject.activeSelf);
        // No line for action 2133 was logged while the tap was handled.
        Assert.DoesNotContain("[Net] -> 2133", log);
    }

    /// <summary>The chest card's days, on the server and told to the client as at login.</summary>
    static void ChestCard(GameServer.Account me, int days)
    {
        // Code that also locks the server cannot run between the account change and its push.
        lock (TestGame.Server)
        {
            me.Set("chest_vip_days", days);
            // The push carries the "SyncMonthCard" name, the days and a 0, in the same form as at
            // login.
            TestGame.Server.Push(me, 5000, new GameServer.Body().S("SyncMonthCard").I(days).I(0));
        }
        // Waiting until IsChestVip matches also makes the reset in finally wait until the client
        // sees the card gone.
        Assert.True(TestGame.Await(() => PlayerData.Instance.IsChestVip() == days > 0));
    }

    [Fact]
    public void TheChestCardsGoodsCostWhatTheShopShows()
    {
        TestGame.LogIn();
        GameServer.Account me = TestGame.Server.ById(PlayerData.Instance.ID);
        ChestCard(me, 30);
        try
        {
            OpenShop();
            // The cat's 100 coins at the card's 0.8.
            Assert.Equal("80", Label(Shop + "_tGoodsParent/1/FR_Open/BT_Buy/LB_Price"));
            int money = PlayerData.Instance.Money;
            Tap(Shop + "_tGoodsParent/1");
            Tap(Shop + "_tDetails/_tBuyParent/SP_Button");
            // Both the client's and the server account's coins must drop by the shown 80, not by
            // the full 100.
            Assert.True(TestGame.Await(() => PlayerData.Instance.Money == money - 80 && me.I("money") == money - 80));
        }
        finally
        {
            ChestCard(me, 0);
        }
    }

    [Fact]
    public void ClaimingTheFreeGiftRewardsItsCoins()
    {
        OpenShop();
        int money = PlayerData.Instance.Money;
        // A positive CurrtenGiftID means an unclaimed gift; the claim sets it to -1.
        Assert.True(PlayerData.Instance.CurrtenGiftID > 0, "the gift was claimed already");
        Tap(Shop + "_tGrid/FR_Unit/FR_UnitPerfab_Free");
        Tap(Shop + "_tDetails/_tReceive/Receive/SP_Button");
        Assert.True(TestGame.Await(() => PlayerData.Instance.Money == money + 500));
        Assert.Equal(-1, PlayerData.Instance.CurrtenGiftID);
        // The reward pop-up shows the 500 coins, and the tap after it closes the pop-up.
        Assert.Equal("x500", SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().lb_num.text);
        UICamera.Tap(SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().bt_Okay.gameObject);
    }

    [Fact]
    public void MonthCardFromTheShopEndsUnpaid()
    {
        OpenShop();
        int diamonds = PlayerData.Instance.RmbDiamond;
        Tap(Shop + "_tGrid/FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy/BT_BuyFirst");
        Assert.IsType<UI_MonthCard>(SystemBasis<UIFactory>.Instance.GetTopPanel());
        // The tip is set empty first: an earlier one may have shown the same text.
        UILabel tip = SystemBasis<UIFactory>.Instance.TipPanel.transform.Find("AN_CENTER/FR_Msg/LB_Content").GetComponent<UILabel>();
        tip.text = string.Empty;
        Tap("UIRoot/UIL_Level1/UI_MonthCard/_tFrcard/FR_CardPerfab_30tobuy/FR_Able/BT_Buy");
        // Language entry 440077 is the text shown when the purchase does not go through; the tip
        // must also be visible.
        Assert.True(TestGame.Await(() => tip.gameObject.activeInHierarchy && tip.text == Util.GetLanguageStr(440077)));
        // Diamonds are unchanged, so nothing was granted for the purchase that did not go through.
        Assert.Equal(diamonds, (int)PlayerData.Instance.RmbDiamond);
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().CloseMsgPanel();
        // Both the tip and the month card panel are closed, leaving the shop on top for later
        // steps.
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_MonthCard);
    }

    [Fact]
    public void GiftPopUpsShowTheServersOffers()
    {
        OpenShop();
        Tap(Shop + "_tGrid/FR_Specials/FR_GiftGroup/FR_Buy/BT_Buy");
        // The group gift pop-up shows the server's offer text and its third item's name.
        Assert.Equal("Pick one reward (bonus: 100 bananas)", Label("UIRoot/UIL_Level1/UI_GroupGift/_tBuyParent/_tChooseLabel"));
        Assert.Equal("Rabbit", Label("UIRoot/UIL_Level1/UI_GroupGift/_tBuyParent/_tItemParent/FR_Item_3/LB_Name"));
        // Gift 101: its hundreds digit picks the first title.
        Transform title = TestGame.Start().Find("UIRoot/UIL_Level1/UI_GroupGift/_tTitle").transform;
        // Only the first title child is active; the second stays hidden.
        Assert.True(title.GetChild(0).gameObject.activeSelf && !title.GetChild(1).gameObject.activeSelf);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_GroupGift);
        Tap(Shop + "_tGrid/FR_Specials/FR_GiftLevel/FR_Buy/BT_Buy");
        // Below level 5 the level gift pop-up shows its requirement along with the price.
        Assert.Equal("Reach level 5 to buy", Label("UIRoot/UIL_Level1/UI_LevelGift/_tGroupGift/LB_Choose"));
        Assert.Equal("$2.99", Label("UIRoot/UIL_Level1/UI_LevelGift/_tGroupGift/BT_Buy/LB_Price"));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_LevelGift);
    }

    [Fact]
    public void SilverShopShowsThisWeeksRow()
    {
        TestGame.LogIn();
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MissionShop);
        Assert.Equal("Silver Shop", Label("UIRoot/UIL_Level0/UI_MissionShop/tShop/SPS_Bg/LB_Title"));
        // The shown silver count is the client's SilverOutSea as a plain number.
        Assert.Equal(PlayerData.Instance.SilverOutSea.ToString(), Label("UIRoot/UIL_Level0/UI_MissionShop/tShop/FR_MoneyNum/LB_Money"));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_MissionShop);
    }
}
