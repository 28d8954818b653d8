/*
 * Drives login and NetManager requests through the game's own client against TestGame.Server, then
 * compares PlayerData with the fields of the matching server Account. Each test first logs in (or
 * reaches the register screen) and then polls with TestGame.Await, because replies arrive
 * asynchronously. Several tests send two requests before waiting, so each wait condition covers
 * both replies. Baselines are read from the account before acting, because the account carries
 * over from earlier tests.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Login and the actions' decoding, through NetManager, stubs/Net and the server stand-in in this process.</summary>
public class NetTests
{
    /// <summary>
    /// Looked up anew on each read, so it follows whatever ID PlayerData holds at that moment,
    /// including after a relogin.
    /// </summary>
    static GameServer.Account Me { get { return TestGame.Server.ById(PlayerData.Instance.ID); } }

    [Fact]
    public void GuestLoginReachesTheMainSceneWithTheServersPlayerData()
    {
        TestGame.LogIn();
        GameServer.Account a = TestGame.Server.ById(PlayerData.Instance.ID);
        Assert.NotNull(a);
        // The guest id kept in PlayerPrefs under "guest_user_id" is the server account's id.
        Assert.Equal(PlayerPrefs.GetInt("guest_user_id"), a.Id);
        Assert.Equal(a.S("name"), PlayerData.Instance.Name);
        Assert.Equal(a.I("money"), PlayerData.Instance.Money);
        Assert.Equal(a.I("diamond"), PlayerData.Instance.Diamond);
    }

    [Fact]
    public void AccountLoginRefusesAWrongPasswordWithTheGamesMessageThenEnters()
    {
        // The register screen comes first; Start then returns the Player, whose "type" and "tap"
        // commands act on UI objects by path.
        TestGame.ToRegisterScreen();
        Player player = TestGame.Start();
        player.Run("type UIRoot/UIL_Level0/UI_Register/lb_pid tester@example.com");
        player.Run("type UIRoot/UIL_Level0/UI_Register/lb_pwd wrong");
        player.Run("tap UIRoot/UIL_Level0/UI_Register/bt_User");
        // Language entry 20004 is the refusal text; the test waits for a floating FloatWordItem
        // label showing it, and the register panel must still be on top.
        string message = Util.GetLanguageStr(20004);
        Assert.True(TestGame.Await(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<FloatWordItem>(), w => w.GetComponent<UILabel>().text == message)));
        Assert.IsType<UI_Register>(SystemBasis<UIFactory>.Instance.GetTopPanel());
        player.Run("type UIRoot/UIL_Level0/UI_Register/lb_pwd secret1");
        player.Run("tap UIRoot/UIL_Level0/UI_Register/bt_User");
        // The same fields are then typed with the right password; waiting on both the main scene
        // and a nonzero ID avoids passing before the login reply is applied.
        Assert.True(TestGame.Await(() => TestGame.InMainScene && PlayerData.Instance.ID != 0));
        Assert.Equal(("Tester", 10001, 5000), (PlayerData.Instance.Name, PlayerData.Instance.ID, PlayerData.Instance.Money));
    }

    [Fact]
    public void ALaterStartLogsInAgainAsTheSameGuest()
    {
        TestGame.LogIn();
        int id = PlayerData.Instance.ID;
        // The wait for leaving the main scene comes first, so the next wait cannot pass on the
        // scene from before the relogin.
        NetManager.Instance.RequestRelogin();
        Assert.True(TestGame.Await(() => !TestGame.InMainScene));
        Assert.True(TestGame.Await(() => TestGame.InMainScene && PlayerData.Instance.ID != 0));
        // An equal ID shows the stored guest id was used again rather than a new guest being made.
        Assert.Equal(id, PlayerData.Instance.ID);
    }

    [Fact]
    public void MailIsListedReadAndDeleted()
    {
        TestGame.LogIn();
        // The GM command puts a mail titled "Welcome" on the account, and the list request then
        // brings it into PlayerData.mailList.
        NetManager.Instance.RequstGM("mail Welcome");
        NetManager.Instance.RequestMailList();
        Assert.True(TestGame.Await(() => PlayerData.Instance.mailList.Exists(m => m.mailTitle == "Welcome")));
        PlayerData.MailData mail = PlayerData.Instance.mailList.Find(m => m.mailTitle == "Welcome");
        Assert.Equal(("GM", false), (mail.mailFrom, mail.mailReaded));
        NetManager.Instance.RequestReadedMail(mail.mailID);
        // The MailData found earlier is polled, so the read reply must update that same entry in
        // place.
        Assert.True(TestGame.Await(() => mail.mailReaded));
        NetManager.Instance.RequestDeleteMail(mail.mailID);
        Assert.True(TestGame.Await(() => !PlayerData.Instance.mailList.Exists(m => m.mailID == mail.mailID)));
        // The server-side list is also empty, so the delete reached the account and not only the
        // client.
        Assert.Empty(Me.List("mail"));
    }

    [Fact]
    public void BattleAndStageResultsSetWealthAndRecordFromTheReply()
    {
        TestGame.LogIn();
        int wins = Me.I("win_times");
        ActionResult battle = null, stage = null;
        // A match against the AI: the server's match push (1001) gives the battle key the result is sent under.
        string earlier = Me.S("battle_key");
        NetManager.Instance.RequestSearchForRobot(1);
        // Both the server's stored key and the client's GameConfige.BattleKey must be the new one
        // before the result is sent under it.
        Assert.True(TestGame.Await(() => Me.S("battle_key") != earlier && GameConfige.BattleKey == Me.S("battle_key")));
        NetManager.Instance.SendBattleResult(true, 30, 0, string.Empty, string.Empty, 10, r => battle = r);
        // SumWin must rise by exactly one over the account's win count read before the match.
        Assert.True(TestGame.Await(() => battle != null && PlayerData.Instance.SumWin == wins + 1));
        Assert.Equal((Me.I("money"), Me.I("exp")), (PlayerData.Instance.Money, PlayerData.Instance.Exp));
        int money = Me.I("money");
        // Money is read after the battle settled, so the expected rise of 20 comes from the
        // stage-end reply alone.
        NetManager.Instance.RequestStageEnd(1, 300, 5, 20, r => stage = r);
        Assert.True(TestGame.Await(() => stage != null));
        Assert.Equal(money + 20, PlayerData.Instance.Money);
        Assert.Equal(Me.I("exp"), PlayerData.Instance.Exp);
    }

    [Fact]
    public void RenameAndIconChangeComeBackFromTheServer()
    {
        TestGame.LogIn();
        string shown = null;
        ActionResult renamed = null;
        // Rename and icon change go out together; the wait needs the rename callback and the new
        // icon.
        NetManager.Instance.RequestRename("Acorn", ref shown, r => renamed = r);
        NetManager.Instance.RequestChangeIcon("7", 1002);
        Assert.True(TestGame.Await(() => renamed != null && PlayerData.Instance.Icon == "7"));
        // The head frame 1002 passed with the icon comes back too, and the name is also checked on
        // the server account.
        Assert.Equal(("Acorn", 1002), (PlayerData.Instance.Name, PlayerData.Instance.Headframe_ID));
        Assert.Equal("Acorn", Me.S("name"));
    }

    [Fact]
    public void PrivateChatIsKeptAsTheServerEchoesIt()
    {
        TestGame.LogIn();
        NetManager.Instance.SendPrivateChat(10001, "hello");
        // The echo is filed under the player's own ID in privateTalkDic, not under the
        // recipient's, and is marked isSelf.
        Assert.True(TestGame.Await(() => PlayerData.Instance.privateTalkDic.ContainsKey(PlayerData.Instance.ID)));
        PrivateTalkInfo said = PlayerData.Instance.privateTalkDic[PlayerData.Instance.ID].Find(t => t.content == "hello");
        Assert.True(said.isSelf);
        Assert.Equal(PlayerData.Instance.Name, said.name);
    }

    [Fact]
    public void SignInAndMissionAwardsAreCountedByTheServer()
    {
        TestGame.LogIn();
        int days = Me.I("signin_days");
        int awards = PlayerData.Instance.MissionAwardCount;
        NetManager.Instance.Signin(1);
        NetManager.Instance.RequestSignInInfo();
        // Progress for mission 3 is sent twice, with 10 and then 0; only the rise of
        // MissionAwardCount and the shown reward panel are awaited.
        NetManager.Instance.RequestUpdateMissionProgress(3, 10);
        NetManager.Instance.RequestUpdateMissionProgress(3, 0);
        Assert.True(TestGame.Await(() => PlayerData.Instance.MissionAwardCount > awards && SystemBasis<UIFactory>.Instance.RewardPanel.activeSelf));
        // The claim's award pop-up is closed.
        UICamera.Tap(SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().bt_Okay.gameObject);
        // Checked after the pop-up is closed; sign-in days rise by one over the account's count
        // before the sign-in.
        Assert.True(PlayerData.Instance.IsSignInToday);
        Assert.Equal((days + 1, Me.I("signin_total")), (PlayerData.Instance.SignInDays, PlayerData.Instance.CumulativeSigninDays));
        Assert.Equal((Me.I("mission_award_count"), Me.S("mission_award")), (PlayerData.Instance.MissionAwardCount, PlayerData.Instance.MissionAwardStr));
    }

    [Fact]
    public void ShopPurchaseAndGiftChoiceAreAnswered()
    {
        TestGame.LogIn();
        ActionResult bought = null;
        // The purchase and the gift choice are both in flight before the wait, which needs the
        // purchase reply and the chosen gift ID.
        NetManager.Instance.BuyShopItem(201, 10, 100, 0, r => bought = r);
        NetManager.Instance.ChooseGift(2);
        Assert.True(TestGame.Await(() => bought != null && PlayerData.Instance.CurrtenGiftID == 2));
        Assert.Equal((1, 201), (bought.Get<int>("result"), bought.Get<int>("id")));
        // The server's gift_time string must match the client's stored time rendered with
        // ToString.
        Assert.Equal(Me.S("gift_time"), PlayerData.Instance.LastChooseGiftTimedate.ToString());
    }
}
