using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Friends, chat, red packets, missions, the ladder and the formation editor, each through its screen, NetManager and the
/// server stand-in.</summary>
public class SocialTests
{
    /// <summary>
    /// Path prefix of the friends screen under the level-0 UI layer. Tests append child names to it
    /// to reach its buttons and grids.
    /// </summary>
    const string Friends = "UIRoot/UIL_Level0/UI_Friends/";


    /// <summary>Reads or changes the server stand-in's state under its lock, as its connections do.</summary>
    static T OnServer<T>(System.Func<T> f)
    {
        // The lambda runs inside the lock, so reading several fields sees one consistent state.
        // Callers that only write return a throwaway true or 0, because the helper needs a T.
        lock (TestGame.Server) return f();
    }

    /// <summary>
    /// Exact text match over every UILabel found, so a label whose text only contains the given
    /// text does not count.
    /// </summary>
    static bool Shows(string text)
    {
        return Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);
    }

    [Fact]
    public void AddingAFriendRequestsARecommendedPlayerAndAnAcceptedOneShowsInTheList()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Friends);
        // BT_Change asks the server for recommended players. Grid rows are named by player id, so
        // the row for 9001 can be found by path.
        player.Run("tap " + Friends + "tAddFriendParent/FR_Functions/FR_AddBySearch/FR_List/BT_Change");
        string grid = Friends + "tAddFriendParent/FR_Functions/FR_AddBySearch/FR_Grid/";
        // Awaited rather than asserted, since the grid fills only after the server's reply is
        // handled over later frames.
        Assert.True(TestGame.Await(() => player.Find(grid + "9001") != null));
        player.Run("tap " + grid + "9001/BT_Send");
        // The server keeps pending requests as a comma-separated id list. Splitting it makes id 12
        // not match an entry of 112.
        Assert.True(TestGame.Await(() => OnServer(() => TestGame.Server.ById(9001).S("friend_requests")).Split(',').Contains(PlayerData.Instance.ID.ToString())));

        // Kiwi's side accepts: the row's BT_Yes calls AddFriend (2011).
        NetManager.Instance.AddFriend(9001);
        // The friend's row shows up in the main grid only after the server's answer to AddFriend
        // reaches the client.
        Assert.True(TestGame.Await(() => player.Find(Friends + "tGrid/9001") != null));
        Assert.Equal("Kiwi", player.Find(Friends + "tGrid/9001/SP_GroupIcon/LB_Name").GetComponent<UILabel>().text);
        // The friendship is checked on the friend's own record, not just on the client.
        Assert.Contains(PlayerData.Instance.ID.ToString(), OnServer(() => TestGame.Server.ById(9001).S("friends")).Split(','));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Friends);
    }

    [Fact]
    public void AddingAFriendPastTheLimitGetsTheGamesMessageAndSendsNothing()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        int had = PlayerData.Instance.server_friends.Count;
        // Fills the client's list up to MAX_FRIEND_COUNTS with made-up ids from 100000 up. For
        // example, with 1 friend already and a limit of 50, it adds ids 100001 to 100049.
        for (int i = had; i < GameDefines.MAX_FRIEND_COUNTS; i++) PlayerData.Instance.AddFriend(100000 + i, "F" + i, 1, 0, 0, 0, false, 1, 0);
        NetManager.Instance.AddFriend(9002);
        // Checked without waiting: the message is expected as soon as AddFriend returns.
        Assert.True(Shows(Util.GetLanguageStr(20111)));
        // The condition is never true, so this runs exactly 30 frames, giving any request that was
        // sent time to reach the server before the check below.
        TestGame.RunUntil(() => false, 30);
        Assert.DoesNotContain("9002", OnServer(() => TestGame.Server.ById(PlayerData.Instance.ID).S("friends")).Split(','));
        // Removes only the made-up entries, leaving the account's real friends.
        PlayerData.Instance.server_friends.RemoveAll(f => f.id >= 100000);
    }

    [Fact]
    public void ARefusedRequestBefriendsNoOneAndAnAcceptedOneKeepsTheServersLimit()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        int me = PlayerData.Instance.ID;
        string rows = Friends + "tAddFriendParent/FR_Functions/FR_Request/FR_Grid/";
        // A second connection, disposed when the block ends, through which another account sends
        // raw messages to the server.
        using (PvpTests.Wire other = new PvpTests.Wire("friend-request"))
        {
            // The other account sends message 2075 naming this player as its target, with add_type
            // 2.
            other.Game.Send(2075, "target_role_id", me.ToString(), "add_type", "2");
            // The request has to reach the client's request list before the Requests tab can show
            // a row for it.
            Assert.True(TestGame.Await(() => PlayerData.Instance._requestAddFriendList.Any(x => x.id == other.Id)));
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Friends);
            player.Run("tap " + Friends + "tBtAdd");
            // The Requests tab lists incoming requests in FR_Grid, one row per requester id.
            player.Run("tap " + Friends + "tAddFriendParent/FR_Buttons/BT_Requests");
            player.Run("tap " + rows + other.Id + "/BT_No");
            // Refusing clears the server's pending list for this account.
            Assert.True(TestGame.Await(() => OnServer(() => TestGame.Server.ById(me).S("friend_requests")) == string.Empty));
            Assert.DoesNotContain(other.Id.ToString(), OnServer(() => TestGame.Server.ById(me).S("friends")).Split(','));

            // A full list on the server (50) takes no one more, whatever the client counts.
            string full = string.Join(",", Enumerable.Range(200000, GameDefines.MAX_FRIEND_COUNTS));
            // Enumerable.Range(200000, MAX_FRIEND_COUNTS) makes that many ids, so the server's
            // list is full while the client's may not be.
            OnServer(() => { TestGame.Server.ById(me).Set("friends", full); return true; });
            other.Game.Send(2075, "target_role_id", me.ToString(), "add_type", "2");
            // Waits for both the row and the server's new pending entry, so the tap below acts on
            // this second request and not on a stale row.
            Assert.True(TestGame.Await(() => player.Find(rows + other.Id + "/BT_Yes") != null && OnServer(() => TestGame.Server.ById(me).S("friend_requests")) != string.Empty));
            player.Run("tap " + rows + other.Id + "/BT_Yes");
            Assert.True(TestGame.Await(() => OnServer(() => TestGame.Server.ById(me).S("friend_requests")) == string.Empty));
            // Exact equality shows that accepting cleared the request but added no one past the
            // full list.
            Assert.Equal(full, OnServer(() => TestGame.Server.ById(me).S("friends")));
            // Empties the friends field so later tests start without the fake full list.
            OnServer(() => { TestGame.Server.ById(me).Set("friends", string.Empty); return true; });
        }
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Friends);
    }

    [Fact]
    public void AFriendComingOnlineIsAnnounced()
    {
        TestGame.LogIn();
        // The server pushes message 2113 to this account's connection, with a body of the int 1
        // and the name.
        OnServer(() => { TestGame.Server.Push(TestGame.Server.ById(PlayerData.Instance.ID), 2113, new GameServer.Body().I(1).S("Mango")); return true; });
        // The announcement is language string 20117 formatted with the friend's name.
        Assert.True(TestGame.Await(() => Shows(string.Format(Util.GetLanguageStr(20117), "Mango"))));
    }

    [Fact]
    public void AChatLineToAFriendGoesFromTheTalkBoxToTheServer()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        UI_Tips tips = SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>();
        // On success, the callback opens the tips panel's chat box for that player.
        NetManager.Instance.RequestPrivateTalk(9003, 0, r =>
        {
            if (r.Get<int>("isSuccess") > 0) tips.OnClickAt(9003, "Pepper");
        });
        string chat = "UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Chat/";
        Assert.True(TestGame.Await(() => player.Find(chat + "LB_Name") != null));
        // The chat box shows the target's name with an "@" in front.
        Assert.Equal("@Pepper", player.Find(chat + "LB_Name").GetComponent<UILabel>().text);
        // Sets the input's value directly instead of typing it.
        player.Find(chat + "IP_Input").GetComponent<UIInput>().value = "hello";
        player.Run("tap " + chat + "BT_Send");
        // Checked right after the tap: sending closes the chat box without waiting for the server.
        Assert.Null(player.Find(chat + "LB_Name"));
        // The server stores the line in the recipient's talks list, matched here by its msg field.
        Assert.True(TestGame.Await(() => OnServer(() => TestGame.Server.ById(9003).List("talks").Any(t => t["msg"] == "hello"))));
    }

    /// <summary>Gives the account 60 RMB diamonds, as a purchase would, and spends them on a red packet from its screen.</summary>
    static string BuyRedPacket(Player player)
    {
        int rmb = PlayerData.Instance.RmbDiamond;
        // Server and client balances are raised together, so the client's check and the server's
        // charge see the same 60 extra.
        OnServer(() => { TestGame.Server.ById(PlayerData.Instance.ID).Set("rmb_diamond", rmb + 60); return true; });
        PlayerData.Instance.RmbDiamond = rmb + 60;
        int had = PlayerData.Instance.redPacketList.Count;
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_RedpacketList);
        player.Run("tap UIRoot/UIL_Level0/UI_Redpacket/bt_get_redpacket");
        // The packet is bought once the list grows by one and the balance is back at its starting
        // value, so the purchase cost 60.
        Assert.True(TestGame.Await(() => PlayerData.Instance.redPacketList.Count == had + 1 && PlayerData.Instance.RmbDiamond == rmb));
        // The new packet sits at index had, the old count, and its id names its row.
        return "UIRoot/UIL_Level0/UI_Redpacket/t_packets_scrollview_parent/" + PlayerData.Instance.redPacketList[had].id + "/";
    }

    [Fact]
    public void ARedPacketSharedToWorldChatIsGrabbedAndItsScreenListsTheShare()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string row = BuyRedPacket(player);
        // The packet just bought is the list's last one.
        int id = PlayerData.Instance.redPacketList.Last().id;
        Assert.True(TestGame.Await(() => player.Find(row + "BT_share") != null));
        player.Run("tap " + row + "BT_share");
        // Sharing takes the packet out of the player's own list.
        Assert.True(TestGame.Await(() => PlayerData.Instance.GetRedPacket(id) == null));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_RedpacketList);

        // The world chat's packet line grabs it and opens its screen.
        NetManager.Instance.RequestGetRedPacket(id, r => SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_RedpacketGet));
        // The grab screen lists one row per grabber, keyed by player id.
        string me = "UIRoot/UIL_Level1/UI_GetRedpacket/t_scrollview_parent/" + PlayerData.Instance.ID + "/";
        Assert.True(TestGame.Await(() => player.Find(me + "Label_num") != null));
        // The grabbed amount the server hands this player.
        Assert.Equal("12", player.Find(me + "Label_num").GetComponent<UILabel>().text);
        // The details line is language string 10173 formatted with 1 and 5.
        Assert.Equal(string.Format(Util.GetLanguageStr(10173), 1, 5), player.Find("UIRoot/UIL_Level1/UI_GetRedpacket/t_details/LB_totalnum").GetComponent<UILabel>().text);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_RedpacketGet);
    }

    [Fact]
    public void ClaimingAFinishedMissionRemovesItAndCountsAChestStep()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string mission = "UIRoot/UIL_Level0/UI_Mission/";
        // The screen is opened only after the mission data with mission 1 has arrived.
        Assert.True(TestGame.Await(() => SystemBasis<MissionManager>.Instance.missionDic.ContainsKey(1)));
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Mission);
        // Mission 1 is complete (3/3), so its row has bt_able. Mission 2 is not complete and shows
        // bt_unable.
        Assert.Equal("3/3", player.Find(mission + "_tMissionsParent/1/progress/Label").GetComponent<UILabel>().text);
        Assert.NotNull(player.Find(mission + "_tMissionsParent/2/bt_unable"));
        int claimed = PlayerData.Instance.MissionAwardCount;
        int rmb = PlayerData.Instance.RmbDiamond;
        player.Run("tap " + mission + "_tMissionsParent/1/bt_able");
        // Claiming removes the row and adds the row's 20 diamonds.
        Assert.True(TestGame.Await(() => player.Find(mission + "_tMissionsParent/1") == null && PlayerData.Instance.RmbDiamond == rmb + 20));
        // Its award (the row's 20 diamonds) in the reward pop-up.
        Assert.Equal("x20", SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().lb_num.text);
        // Closing the reward pop-up comes before the checks, so no later reward is queued behind
        // it.
        UICamera.Tap(SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().bt_Okay.gameObject);
        Assert.False(SystemBasis<MissionManager>.Instance.missionDic.ContainsKey(1));
        // The chest title is language string 20479 with claimed + 1 of 6.
        Assert.Equal(string.Format(Util.GetLanguageStr(20479), claimed + 1, 6), player.Find(mission + "_tGiftParent/FR_Progress/SP_LabelBg/LB_Title").GetComponent<UILabel>().text);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Mission);
    }

    [Fact]
    public void RefreshingAMissionCountsTodaysRefreshes()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string mission = "UIRoot/UIL_Level0/UI_Mission/";
        GameServer.Account me = TestGame.Server.ById(PlayerData.Instance.ID);
        // Mission 2 gives way to another; the other tests' missions are put back after.
        string[] keys = { "mission_ids", "mission_progress", "mission_states", "mission_targets" };
        // Snapshot of the four mission fields, taken under the lock, for the finally block to
        // write back.
        string[] missions = OnServer(() => keys.Select(k => me.S(k)).ToArray());
        Assert.True(TestGame.Await(() => SystemBasis<MissionManager>.Instance.missionDic.ContainsKey(2)));
        int refreshes = PlayerData.Instance.TodayRefreshMissionTimes;
        try
        {
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Mission);
            player.Run("tap " + mission + "_tMissionsParent/2/BT_Cancel/bg");
            // The confirmation text is two language strings joined.
            Assert.Equal(Util.GetLanguageStr(20392) + Util.GetLanguageStr(20389), player.Find("UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Msg/LB_Content").GetComponent<UILabel>().text);
            player.Run("tap UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Msg/BT_Okay");
            // Refreshes left show as Level − refreshes − 1 of Level. For example, at level 10 with
            // 2 earlier refreshes it reads 7 of 10.
            string rest = string.Format(Util.GetLanguageStr(20394), PlayerData.Instance.Level - refreshes - 1, PlayerData.Instance.Level);
            Assert.True(TestGame.Await(() => PlayerData.Instance.TodayRefreshMissionTimes == refreshes + 1 && player.Find(mission + "_tRestLabel").GetComponent<UILabel>().text == rest));
        }
        finally
        {
            SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Mission);
            // Restores the saved fields even when an assertion above failed.
            OnServer(() => { for (int i = 0; i < keys.Length; i++) me.Set(keys[i], missions[i]); return 0; });
            // Asks for mission data again, so the client's missionDic matches the restored server.
            NetManager.Instance.RequestGetMissionData();
            Assert.True(TestGame.Await(() => SystemBasis<MissionManager>.Instance.missionDic.ContainsKey(2)));
        }
    }

    [Fact]
    public void TheLadderShowsThePlayersGradeAndTheTicketsTheServerKeeps()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string rank = "UIRoot/UIL_Level0/UI_RankMode/";
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_RankMode);
        // The server's ticket reply reaches the screen just opened (a count kept from an earlier opening is no sign of it).
        GameObject tickets = null;
        // The label is captured inside the lambda so it can be read after the wait.
        Assert.True(TestGame.Await(() => (tickets = player.Find(rank + "_tFRChallengeTicket/FR_Item/LB_Num")) != null));
        Assert.Equal("5/5", tickets.GetComponent<UILabel>().text);
        // The expected cup icon comes from the grade table row for the player's normal score.
        DataChampionConfig grade = TableChampionConfig.Instance.GetGradeByScore(PlayerData.Instance.Score_normal);
        Assert.Equal(grade.grade_cup_icon, player.Find(rank + "tRight/SP_Group").GetComponent<UISprite>().spriteName);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_RankMode);
    }

    [Fact]
    public void TicketsCostingMoreDiamondsThanTheBalanceAreRefusedAndAPurchaseSyncsTheBalance()
    {
        TestGame.LogIn();
        GameServer.Account me = TestGame.Server.ById(PlayerData.Instance.ID);
        ChallengeService service = new ChallengeService();
        // Used directly, with no screen, so the service's reply handling is tested on its own.
        service.RefreshVouchers();
        // The server has replied once its ticket count is above zero.
        Assert.True(TestGame.Await(() => OnServer(() => me.I("tickets")) > 0));
        int rmb = PlayerData.Instance.RmbDiamond;
        // Sets a known state: 10 diamonds and 4 tickets.
        OnServer(() => { me.Set("rmb_diamond", 10); me.Set("tickets", 4); return true; });
        // With 99 the balance of 10 cannot cover it, so this call must change nothing.
        service.BuyVouchorsResult(1, 99);
        service.BuyVouchorsResult(1, 4);
        // Only the second call goes through: 10 − 4 = 6 diamonds and 4 + 1 = 5 tickets.
        Assert.True(TestGame.Await(() => ChallengeManager.Instance.TicketsCount == 5 && (int)PlayerData.Instance.RmbDiamond == 6));
        Assert.Equal(5, OnServer(() => me.I("tickets")));
        // Puts back the balance saved before the test, on the server and the client.
        OnServer(() => { me.Set("rmb_diamond", rmb); return true; });
        PlayerData.Instance.RmbDiamond = rmb;
    }

    [Fact]
    public void TheLadderListsTheFloorsStandingsFromTheServerBestFirst()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string rank = "UIRoot/UIL_Level0/UI_RankMode/";
        NetManager.Instance.GetLeagueAward();
        // The standings have arrived once the player's own row is in LeagueInfoList.
        Assert.True(TestGame.Await(() => PlayerData.Instance.LeagueInfoList.Any(t => t.id == PlayerData.Instance.ID)));
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_RankMode);
        Assert.Equal("Kiwi", player.Find(rank + "tGrid/9001/LB_Name").GetComponent<UILabel>().text);
        Assert.Equal("60", player.Find(rank + "tGrid/9001/FR_Score/LB_Score").GetComponent<UILabel>().text);
        // The best-scoring player, Kiwi with 60, comes first.
        Assert.Equal(9001, PlayerData.Instance.LeagueInfoList[0].id);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_RankMode);

        // On a floor above the first the best row shows the floor's whole banana award.
        GameServer.Account me = TestGame.Server.ById(PlayerData.Instance.ID), kiwi = TestGame.Server.ById(9001);
        // Saves this account's floor and moves both accounts to floor 2 within one lock, so the
        // server never sees them apart.
        int floor = OnServer(() => { int f = me.I("league_floor"); me.Set("league_floor", 2); kiwi.Set("league_floor", 2); return f; });
        try
        {
            NetManager.Instance.GetLeagueAward();
            // Both accounts now share floor 2, so exactly two rows are expected.
            Assert.True(TestGame.Await(() => PlayerData.Instance.LeagueFloor == 2 && PlayerData.Instance.LeagueInfoList.Count == 2));
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_RankMode);
            Assert.Equal("400", player.Find(rank + "tGrid/" + PlayerData.Instance.LeagueInfoList[0].id + "/FR_Award/SP_Banana/LB_Num").GetComponent<UILabel>().text);
            SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_RankMode);
        }
        finally
        {
            // Kiwi goes back to floor 1 and this account to its saved floor.
            OnServer(() => { me.Set("league_floor", floor); kiwi.Set("league_floor", 1); return 0; });
            NetManager.Instance.GetLeagueAward();
            // Not asserted: it only waits for the client to catch up before the next test.
            TestGame.Await(() => PlayerData.Instance.LeagueFloor == floor);
        }
    }

    [Fact]
    public void AWorldTalkSentGoesThroughTheServerIntoTheWorldChatList()
    {
        TestGame.LogIn();
        TestGame.RunUntil(() => false, 70);
        // SendWorldTalk reports whether it sent the line.
        Assert.True(NetManager.Instance.SendWorldTalk("hello world", string.Empty, 2, PlayerData.Instance.TalkBgIcon));
        // The line counts as delivered once it is back in the world chat list with this player's
        // id.
        Assert.True(TestGame.Await(() => PlayerData.Instance._worldTalkList.Any(t => t.content == "hello world" && t.id == PlayerData.Instance.ID)));
    }

    [Fact]
    public void AchievementProgressReachingItsCountOpensTheAchievementPopUp()
    {
        TestGame.LogIn();
        // Sets achievement 1's progress to 1.
        NetManager.Instance.RequestUpdateAchievemnetProgress(new System.Collections.Generic.Dictionary<int, int> { { 1, 1 } });
        Assert.True(TestGame.Await(() => SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_ReachAchieve) != null));
        // Achievement 1 has reached its count, while achievement 2 has not finished.
        Assert.True(SystemBasis<AchievementManager>.Instance.GetCanAchievementGetAward(1));
        Assert.False(SystemBasis<AchievementManager>.Instance.GetIsAchievementFinish(2));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_ReachAchieve);
    }

    [Fact]
    public void TheFormationEditorCountsTheCollectionOfTheTabPicked()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string room = "UIRoot/UIL_Level0/UI_MyroomNew/";
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MyRoomNew);
        int boards = PlayerData.Instance._newBoardDic.Count;
        int animals = PlayerData.Instance._newActorDic.Count;
        // The title shows owned animals plus boards over the two tables' totals. For example, 3
        // animals and 2 boards out of 40 and 20 reads 5 of 60.
        Assert.Equal(string.Format(Util.GetLanguageStr(440193), animals + boards, TableAnimals.Instance.GetMap().Count + TableBoards.Instance.GetMap().Count),
            player.Find(room + "_tTopLine/LB_Title").GetComponent<UILabel>().text);
        player.Run("tap " + room + "FR_Selects/4");
        // After the fourth tab is tapped, the title counts boards only: 2 of 20 in that example.
        Assert.Equal(string.Format(Util.GetLanguageStr(440193), boards, TableBoards.Instance.GetMap().Count), player.Find(room + "_tTopLine/LB_Title").GetComponent<UILabel>().text);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_MyRoomNew);
    }
}
