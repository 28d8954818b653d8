/*
 * Drives the game through a scripted Player against the test game server: the tutorial's first
 * steps, the spring event's CD keys, eggs and chests, the feedback form, the photo album and its
 * share, the chameleon offer, the Bella stages, a tutorial stage's talk, and registration and
 * login. Every test first logs in or goes to the register screen, and most then start a Player
 * that taps, types, waits, opens and pops panels by their UI paths. Tests then await client state
 * and read the account on the server through TestGame.Server. Where a test needs account state, it
 * writes the fields on the server and logs in again, so the client takes them from the login
 * reply.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventsTests : IDisposable
{
    // Other tests start at the register screen: each test here goes back there after it.
    public void Dispose()
    {
        TestGame.ToRegisterScreen();
    }

    /// <summary>
    /// Roots of the UI paths that the tests tap and type into: the guide panel sits directly under
    /// UIRoot, the event screens under the UIL_Level layers.
    /// </summary>
    const string Guide = "UIRoot/NewbeeGuidePanel";
    const string Spring = "UIRoot/UIL_Level0/UI_SpringEvent";
    const string Feedback = "UIRoot/UIL_Level1/UI_Feedback";
    const string Album = "UIRoot/UIL_Level0/UI_ChoosePhoto";

    /// <summary>
    /// Returns null rather than failing when the object is not there, so it can be polled inside
    /// Await before a panel or label exists.
    /// </summary>
    static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// True if any FloatWordItem now in the scene has a label with exactly this text; it looks only
    /// at words still present, so it is checked right after the action that shows them.
    /// </summary>
    static bool Shown(string message)
    {
        return Array.Exists(UnityEngine.Object.FindObjectsOfType<FloatWordItem>(), w => w.GetComponent<UILabel>().text == message);
    }

    [Fact]
    public void ANewAccountWalksTheTutorialsFirstSteps()
    {
        // From the login: a guide that an earlier login started stops there.
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        Player player = TestGame.Start();
        NewbeeGuide guide = SystemBasis<NewbeeGuide>.Instance;
        // The guide's first step, 10001, is a talk whose text carries the player's name.
        Assert.True(TestGame.Await(() => guide.CurIdx == 10001 && Text(Guide + "/_talkObject_left/Label_Content") == "Welcome, " + PlayerData.Instance.Name + "! I am Chicken, and I will show you around."));
        // The wait passes the talk's guard against early taps, so the tap on the op area moves the
        // guide to 10002.
        player.Run("wait 40");
        player.Run("tap " + Guide + "/_opArea");
        Assert.Equal(10002, guide.CurIdx);
        // A talk takes no tap in its first second.
        player.Run("wait 2");
        player.Run("tap " + Guide + "/_opArea");
        // Still 10002: the tap fell inside the new talk's guard period and was dropped.
        Assert.Equal(10002, guide.CurIdx);
        player.Run("wait 40");
        player.Run("tap " + Guide + "/_opArea");
        // Step 10003 is a click step, marked by the finger object.
        Assert.True(TestGame.Await(() => guide.CurIdx == 10003 && GameObject.Find(Guide + "/_fingerObject") != null));
        // A tap elsewhere does not end a click step.
        player.Run("tap " + Guide + "/_opArea");
        Assert.Equal(10003, guide.CurIdx);
        // The Mission button is the click step's target, so tapping it advances the guide to
        // 10004.
        player.Run("tap UIRoot/UIL_Level0/UI_Main/FR_Bottom/BT_Mission");
        Assert.Equal(10004, guide.CurIdx);
        player.Run("wait 40");
        player.Run("tap " + Guide + "/_opArea");
        // Tapping through the last talk ends the group: it is marked finished on the client and in
        // the server's newbee field, and the guide panel is gone.
        Assert.False(guide.IsGuiding);
        Assert.True(TestGame.Await(() => PlayerData.Instance.isNewbeeFinished(10000)));
        Assert.Contains("10000", TestGame.Server.ById(PlayerData.Instance.ID).S("newbee"));
        Assert.Null(GameObject.Find(Guide));
    }

    /// <summary>
    /// Opens the code input from the resource bar, types the code into its label and confirms; the
    /// reply comes back asynchronously, so callers await its effect.
    /// </summary>
    static void Redeem(Player player, string code)
    {
        player.Run("tap " + Spring + "/_tMain/FR_Resource/BT_Code");
        player.Run("type " + Spring + "/_tCodeInput/LB_Input " + code);
        player.Run("tap " + Spring + "/_tCodeInput/BT_OK");
    }

    [Fact]
    public void ACdKeyGivesSpringCoinsOnceAndItsReplyShows()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        player.Run("open UIID_SpringEvent");
        // The server keeps the coins; the login and each reply set the client's.
        int before = TestGame.Server.ById(PlayerData.Instance.ID).I("sprint_money");
        // The first of the server's CD keys (its cdkeys.txt), in lower case.
        var key = TestGame.Server.CdKeys.First();
        // The key is sent lower-cased, so the await below passes only if redemption ignores the
        // key's case.
        Redeem(player, key.Key.ToLowerInvariant());
        Assert.True(TestGame.Await(() => PlayerData.Instance.SprintMoney == before + key.Value));
        // The reward panel shows the amount with an x in front, e.g. "x50" for a key worth 50.
        Assert.Equal("x" + key.Value, Text("UIRoot/UIL_Level2/RewardPanel/lb_num"));
        // The reward's OK opens the buff screen, as the coins went up.
        player.Run("tap UIRoot/UIL_Level2/RewardPanel/bt_Okay");
        // The buff panel must appear within a short bounded run.
        Assert.True(TestGame.RunUntil(() => SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_Buff) != null, 5));
        // It counts down to the end of the double bonus that the server keeps for the account.
        Assert.Equal(new DateTime(long.Parse(TestGame.Server.ById(PlayerData.Instance.ID).S("double_bonus_end"))), PlayerData.Instance.DoubleBonusEndTime);
        player.Run("wait 1");
        // Remaining time in two-digit minutes and seconds, with each field under 60.
        Assert.Matches("^[0-5][0-9]:[0-5][0-9]$", Text("UIRoot/UIL_Level1/UI_Buff/_lTime"));
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Buff);

        // The spent key, now in its own case, and an unknown code each get their own message, and
        // neither changes the coins, as the assert after them checks.
        Redeem(player, key.Key);
        Assert.True(TestGame.Await(() => Shown(Util.GetLanguageStr(440705))));
        Redeem(player, "NO-SUCH-CODE");
        Assert.True(TestGame.Await(() => Shown(Util.GetLanguageStr(440704))));
        Assert.Equal(before + key.Value, (int)PlayerData.Instance.SprintMoney);
        player.Run("pop UIID_SpringEvent");
    }

    [Fact]
    public void ASpringEggOpensThroughTheServerAndTheCountOpensAChest()
    {
        TestGame.LogIn();
        GameServer.Account account = TestGame.Server.ById(PlayerData.Instance.ID);
        // One egg short of the first chest, not claimed yet.
        account.Set("sprint_count", GameDefines.SpringEventGetAwardRequestArr[0] - 1);
        account.Set("sprint_award", string.Empty);
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        Player player = TestGame.Start();
        player.Run("open UIID_SpringEvent");
        int egg = 0;
        while (PlayerData.Instance.EventSpring_OpenDic.ContainsKey(egg) || ("," + account.S("sprint_open")).Contains("," + egg + ":")) egg++;
        // Without coins an egg stays shut and says so.
        account.Set("sprint_money", 0);
        // Client and server are both zeroed, and the refusal is asserted without awaiting, so the
        // coin check happens on the client before any request.
        PlayerData.Instance.SprintMoney = 0;
        player.Run("tap " + Spring + "/_tMain/FR_EggList/FR_Normal/FR_Eggs/" + egg);
        Assert.True(Shown(Util.GetLanguageStr(440702)));
        // A different key from the CD key test's, whose key may already be spent on this account.
        var key = TestGame.Server.CdKeys.ElementAt(1);
        Redeem(player, key.Key);
        // The coins were zero, so after the reply they equal the key's value.
        Assert.True(TestGame.Await(() => PlayerData.Instance.SprintMoney == key.Value));
        player.Run("tap UIRoot/UIL_Level2/RewardPanel/bt_Okay");
        // The coins went up, so the reward's OK opened the buff panel; it is closed before the egg
        // is tapped.
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_Buff);
        // Snapshot taken before opening, so the deltas below are the egg's alone.
        int coins = PlayerData.Instance.SprintMoney;
        int count = account.I("sprint_count");
        int money = account.I("money") + account.I("diamond");
        player.Run("tap " + Spring + "/_tMain/FR_EggList/FR_Normal/FR_Eggs/" + egg);
        Assert.True(TestGame.Await(() => PlayerData.Instance.EventSpring_OpenDic.ContainsKey(egg)));
        // Opening costs SpringEventOpenCost coins and adds one to the open count.
        Assert.Equal(coins - GameDefines.SpringEventOpenCost, (int)PlayerData.Instance.SprintMoney);
        Assert.Equal(count + 1, PlayerData.Instance.EventSprint_OpenCount);
        // The award entry is picked by the index the server stored for this egg, and its second
        // comma field is the amount; comparing money plus diamond makes the check independent of
        // which of the two the entry credits.
        string[] award = GameDefines.SpringEventAwardPool[PlayerData.Instance.EventSpring_OpenDic[egg]].Split(',');
        Assert.Equal(money + int.Parse(award[1]), account.I("money") + account.I("diamond"));
        // The client's money catches up with the server's once the reply is applied.
        Assert.True(TestGame.Await(() => PlayerData.Instance.Money == account.I("money")));
        // The cover empties, then the reward shows.
        Assert.True(TestGame.RunUntil(() => Text("UIRoot/UIL_Level2/RewardPanel/lb_num") == "x" + award[1], 60));
        player.Run("tap UIRoot/UIL_Level2/RewardPanel/bt_Okay");
        // The fourth egg opens the first chest: its award goes to the account and shows, and the chest is drawn open.
        money = account.I("money");
        int diamond = account.I("diamond");
        UISprite chest = GameObject.Find(Spring + "/_tMain/FR_EggList/FR_Progress/BT_Chest_1/SP_Chest").GetComponent<UISprite>();
        // The chest's sprite changes to its open form, and the reward panel shows x500.
        Assert.True(TestGame.Await(() => chest.spriteName == "Chest10_open" && Text("UIRoot/UIL_Level2/RewardPanel/lb_num") == "x500"));
        // The first chest pays 500 money and 10 diamonds on the server.
        Assert.Equal(new[] { money + 500, diamond + 10 }, new[] { account.I("money"), account.I("diamond") });
        Assert.True(TestGame.Await(() => PlayerData.Instance.Money == money + 500));
        player.Run("tap UIRoot/UIL_Level2/RewardPanel/bt_Okay");
        player.Run("pop UIID_SpringEvent");
    }

    [Fact]
    public void TappingAReachedChestClaimsIt()
    {
        TestGame.LogIn();
        GameServer.Account account = TestGame.Server.ById(PlayerData.Instance.ID);
        // The count is exactly at the first threshold and no chest is claimed, so tapping the
        // chest claims it without opening an egg.
        account.Set("sprint_count", GameDefines.SpringEventGetAwardRequestArr[0]);
        account.Set("sprint_award", string.Empty);
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        Player player = TestGame.Start();
        player.Run("open UIID_SpringEvent");
        int money = account.I("money");
        player.Run("tap " + Spring + "/_tMain/FR_EggList/FR_Progress/BT_Chest_1");
        Assert.True(TestGame.Await(() => Text("UIRoot/UIL_Level2/RewardPanel/lb_num") == "x500"));
        // The claim is credited on the server, not only shown.
        Assert.Equal(money + 500, account.I("money"));
        player.Run("tap UIRoot/UIL_Level2/RewardPanel/bt_Okay");
        player.Run("pop UIID_SpringEvent");
    }

    [Fact]
    public void TheLoginBringsTheSpringEventAsTheServerKeepsIt()
    {
        TestGame.LogIn();
        GameServer.Account account = TestGame.Server.ById(PlayerData.Instance.ID);
        // The login reply carries these fields: "3:5,7:9" becomes two opened eggs, egg 3 holding 5
        // and egg 7 holding 9, and "0" becomes the claimed chest list [0].
        account.Set("sprint_money", 25);
        account.Set("sprint_count", 2);
        account.Set("sprint_open", "3:5,7:9");
        account.Set("sprint_award", "0");
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        Player player = TestGame.Start();
        player.Run("open UIID_SpringEvent");
        // The resource bar shows the server's coin count as text.
        Assert.Equal("25", Text(Spring + "/_tMain/FR_Resource/LB_Num"));
        Assert.Equal(2, PlayerData.Instance.EventSprint_OpenCount);
        Assert.Equal(9, PlayerData.Instance.EventSpring_OpenDic[7]);
        Assert.Equal(2, PlayerData.Instance.EventSpring_OpenDic.Count);
        Assert.Equal(new[] { 0 }, PlayerData.Instance.EventSpring_AwardList);
        player.Run("pop UIID_SpringEvent");
    }

    [Fact]
    public void TheFeedbackFormSendsItsTextAndABadFormGetsTheGamesMessage()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        // The form's text goes to a per-account file under persistent data; it is deleted first,
        // so the checks below see only this test's submission.
        string outbox = Path.Combine(Application.persistentDataPath, "Feedback", PlayerData.Instance.ID + ".txt");
        if (File.Exists(outbox)) File.Delete(outbox);
        player.Run("open UIID_Feedback");
        player.Run("type " + Feedback + "/inputStr The ropes break too easily.");
        player.Run("tap " + Feedback + "/bt_submit");
        // The text alone is refused with one message.
        Assert.True(Shown(Util.GetLanguageStr(440480)));
        player.Run("type " + Feedback + "/tName/LB_Input Ann");
        player.Run("type " + Feedback + "/tMail/LB_Input ann-at-example.com");
        player.Run("tap " + Feedback + "/bt_submit");
        // A mail address without an @ is refused with another message, and nothing is written.
        Assert.True(Shown(Util.GetLanguageStr(440481)));
        Assert.False(File.Exists(outbox));
        player.Run("type " + Feedback + "/tMail/LB_Input ann@example.com");
        player.Run("tap " + Feedback + "/bt_submit");
        // A valid form shows a third message, closes the panel, and writes the name and mail on
        // their own lines, followed by the text.
        Assert.True(Shown(Util.GetLanguageStr(440564)));
        Assert.Null(SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_Feedback));
        string sent = File.ReadAllText(outbox);
        Assert.Contains("Ann\nann@example.com\n", sent);
        Assert.Contains("The ropes break too easily.", sent);
    }

    [Fact]
    public void ThePhotoAlbumListsTheSavedScreenshots()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        string dir = Path.Combine(Application.persistentDataPath, "ScreenShot");
        // Only this test's two screenshots (a battle's kills save some too).
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "1.png"), new Texture2D(30, 20).EncodeToPNG());
        File.WriteAllBytes(Path.Combine(dir, "2.png"), new Texture2D(40, 20).EncodeToPNG());
        player.Run("open UIID_ChoosePhoto");
        Func<Texture> photo = () => GameObject.Find(Album + "/pic1/SP_Photo").GetComponent<UITexture>().mainTexture;
        // The album loads its pictures over several frames, so the test waits for the Next button
        // and a first photo.
        Assert.True(TestGame.RunUntil(() => GameObject.Find(Album + "/bt_Next") != null && photo() != null, 60));
        // The two widths tell the images apart: 1.png is 30 wide, 2.png is 40, and a second Next
        // wraps back to the first.
        Assert.Equal(30, photo().width);
        player.Run("tap " + Album + "/bt_Next");
        Assert.Equal(40, photo().width);
        player.Run("tap " + Album + "/bt_Next");
        Assert.Equal(30, photo().width);
        player.Run("pop UIID_ChoosePhoto");
    }

    [Fact]
    public void AShareFromTheAlbumIsCountedByTheServerAndShownBack()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        // The folder is not cleared here: the test needs only one picture to share.
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "ScreenShot"));
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "ScreenShot", "1.png"), new Texture2D(30, 20).EncodeToPNG());
        int shared = TestGame.Server.ById(PlayerData.Instance.ID).I("shared");
        player.Run("open UIID_ChoosePhoto");
        Assert.True(TestGame.RunUntil(() => GameObject.Find(Album + "/bt_Next") != null, 60));
        player.Run("tap " + Album + "/bt_Share");
        // The share button is hidden while the share request is pending.
        Assert.Null(GameObject.Find(Album + "/bt_Share"));
        // Share comes back once the server has counted the share.
        Assert.True(TestGame.Await(() => GameObject.Find(Album + "/bt_Share") != null));
        // The client's share count for today is the server's earlier count plus one.
        Assert.Equal(shared + 1, PlayerData.Instance._today_share_pic_times);
        player.Run("pop UIID_ChoosePhoto");
    }

    [Fact]
    public void TheChameleonIsClaimedFromTheOfferOfItsABGroup()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        const string C = "UIRoot/UIL_Level0/UI_ChameleonEvent";
        // The account's A/B group, from the login: "1" offers the chameleon 10097, "2" the 10098.
        string group = GameDefines.ABTestDic[ABTestStrings.chameleon_random_test];
        int offered = group == "1" ? 97 : 98;
        player.Run("open UIID_ChameleonEvent");
        player.Run("tap " + C + "/tGet");
        // 195 minus the offered suffix is the other group's: 195 - 97 = 98 and 195 - 98 = 97, so
        // the other group's offer is absent.
        Assert.Null(GameObject.Find(C + "/tGet" + (195 - offered)));
        player.Run("tap " + C + "/tGet" + offered + "/BT_Get");
        // The claim's reply (an earlier test's GM grant of every animal may have given the account one already).
        Assert.True(TestGame.Await(() => PlayerData.Instance.bGainChameleon && PlayerData.Instance.GetAnimalCount(10000 + offered) == 1));
        // The server stores the full animal id as text, e.g. "10097".
        Assert.Equal("100" + offered, TestGame.Server.ById(PlayerData.Instance.ID).S("chameleon"));
        // Claimed, and still after the next login: the screen offers to put it in the formation instead.
        player.Run("pop UIID_ChameleonEvent");
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        Assert.True(TestGame.Await(() => PlayerData.Instance.GetAnimalCount(10000 + offered) == 1));
        player.Run("open UIID_ChameleonEvent");
        // After the fresh login the claim still holds, so the get button is gone and the equip one
        // shows.
        Assert.Null(GameObject.Find(C + "/tGet"));
        Assert.NotNull(GameObject.Find(C + "/tEquip"));
        player.Run("pop UIID_ChameleonEvent");
    }

    [Fact]
    public void ABellaStageFieldsItsEnemyAndItsWinOpensTheNext()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        const string Stages = "UIRoot/UIL_Level0/UI_Bella/tEventParent/FR_Stages/";
        player.Run("open UIID_Bella");
        PlayerData.Instance.InitStages();
        player.Run("tap " + Stages + "Stage3");
        // Stage3 answers with a floating message and starts no battle, whereas Stage1 below does.
        Assert.True(Shown(Util.GetLanguageStr(440011)));
        player.Run("tap " + Stages + "Stage1");
        Assert.True(TestGame.Await(() => SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance != null
            && GameManager.Instance.GameState == GameState.WaitingForLeftInput));
        // The enemy is the stage's stage_tree row; the win goes to the server and the stages come back from it.
        Assert.Equal(Util.GetJosnToFormationData(TableStage_tree.Instance.GetData(501).right_formation).actorsDic.Count, GameManager.Instance._rightAnimalList.Count);
        // Ends the battle as a win without playing it; the result goes to the server and the game
        // goes back to the main scene.
        GameManager.Instance.OnVictory();
        Assert.True(TestGame.Await(() => TestGame.InMainScene && PlayerData.Instance.GetStage(501) != null && PlayerData.Instance.GetStage(501).stage_score > 0));
        player.Run("open UIID_Bella");
        player.Run("tap " + Stages + "Stage2");
        // Stage2 maps to 502, one past Stage1's 501.
        Assert.Equal(502, GameConfige.stageID);
        Assert.True(TestGame.Await(() => SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance.GameState == GameState.WaitingForLeftInput));
        // Ends this battle as a loss, only to get back to the main scene.
        GameManager.Instance.OnGameOver();
        Assert.True(TestGame.Await(() => TestGame.InMainScene));
    }

    [Fact]
    public void ATutorialStagesTalkShowsOnceUnderTheBattlePanel()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        const string Talk = "UIRoot/UIL_Level0/UI_BattleScene/TutorialTalk";
        int stage = GameConfige.stageID;
        // Start ID plus 2 is the third new stage, so the third stage's talk type matches it; the
        // old ID is put back at the end.
        GameConfige.stageID = GameDefines._newStageStartID + 2;
        player.Run("open UIID_BattleMain");
        // Sends the same event the battle sends when a talk's moment comes, without a real shot.
        Action<TutorialStageTalkType> hit = type => SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk { type = type });
        // The fourth stage's talk is not this stage's.
        hit(TutorialStageTalkType.第四关猫咪的第一次伤害击中棍子);
        player.Run("wait 2");
        Assert.Null(GameObject.Find(Talk));
        hit(TutorialStageTalkType.第三关猫咪的第一次伤害击中棍子);
        // The talk's label shows language string 39575 shortly after the matching hit.
        Assert.True(TestGame.RunUntil(() => Text(Talk + "/LB_Content") == Util.GetLanguageStr(39575), 5));
        // The talk removes itself after a while.
        Assert.True(TestGame.RunUntil(() => GameObject.Find(Talk) == null, 200));
        // Once a battle.
        hit(TutorialStageTalkType.第三关猫咪的第一次伤害击中棍子);
        player.Run("wait 2");
        Assert.Null(GameObject.Find(Talk));
        player.Run("pop UIID_BattleMain");
        GameConfige.stageID = stage;
    }

    const string Register = "UIRoot/UIL_Level0/UI_Register";

    [Fact]
    public void AnAccountIsRegisteredAndLogsIn()
    {
        TestGame.ToRegisterScreen();
        Player player = TestGame.Start();
        // Opens the registration form on the register screen.
        player.Run("tap " + Register + "/bt_OpenRegist");
        player.Run("type " + Register + "/lb_reg_pid new.player@example.com");
        player.Run("type " + Register + "/lb_reg_pwd secret9");
        player.Run("type " + Register + "/lb_reg_pwd_confirm secret8");
        player.Run("tap " + Register + "/bt_Regist");
        // The password and its confirmation differ, so registration is refused with a message.
        Assert.True(Shown(Util.GetLanguageStr(20032)));
        player.Run("type " + Register + "/lb_reg_pwd_confirm secret9");
        player.Run("tap " + Register + "/bt_Regist");
        // A guest on this phone is asked whether the account takes the guest's progress: not here.
        if (SystemBasis<UIFactory>.Instance.TipPanel.activeSelf)
        {
            player.Run("tap UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Msg/BT_Cancel");
        }
        Assert.True(TestGame.Await(() => TestGame.InMainScene && PlayerData.Instance.ID != 0 && Action10002.LOGIN_OKAY));
        Assert.Equal("new.player@example.com01", TestGame.Server.ById(PlayerData.Instance.ID).S("passport_id"));
    }

    [Fact]
    public void AFacebookSignInLogsInThroughTheThirdPartyLogin()
    {
        TestGame.ToRegisterScreen();
        Player player = TestGame.Start();
        // The stubbed Facebook sign-in returns user id "4242"; it is reset to null at the end.
        Facebook.Unity.FB.SetLoginResultForTest("4242");
        player.Run("tap " + Register + "/faceBook_login");
        Assert.True(TestGame.Await(() => TestGame.InMainScene && PlayerData.Instance.ID != 0 && Action10002.LOGIN_OKAY));
        // The server stores the id with a "FB-" prefix and "01" appended: "4242" becomes
        // "FB-424201".
        Assert.Equal("FB-424201", TestGame.Server.ById(PlayerData.Instance.ID).S("platform_userid_str"));
        Facebook.Unity.FB.SetLoginResultForTest(null);
    }

    [Fact]
    public void TheRegisterScreenLogsInByItselfWithTheStoredAccount()
    {
        TestGame.ToRegisterScreen();
        // What an earlier account login stored: its mode, name and password.
        PlayerPrefs.SetInt("login_mode", (int)UI_Register.LoginMode.passport);
        PlayerPrefs.SetString("passport_id", "tester@example.com");
        PlayerPrefs.SetString("password", "secret1");
        NetManager.Instance.RequestRelogin();
        Assert.True(TestGame.Await(() => TestGame.InMainScene && Action10002.LOGIN_OKAY));
        Assert.Equal(10001, PlayerData.Instance.ID);
    }
}
