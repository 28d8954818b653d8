using UnityEngine;
using Xunit;

public class DebugToolsTests
{
    [Fact]
    public void GmSwitchShowsTheGmBoxWhose100ExpButtonRaisesExperienceThroughTheServer()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        // The server's hidden switch: the notice "crazymonkey_opengm" (Action2024) adds the GM box.
        NetManager.Instance.RequstGM("notice crazymonkey_opengm");
        Assert.True(TestGame.Await(() => GameRoot.Root.GetComponent<GMBox>() != null), "no GM box");
        player.Run("gui GM");
        player.Frames(1);
        Assert.Contains("100 exp", GUIInput.LastButtons);
        GameServer.Account a = TestGame.Server.ById(PlayerData.Instance.ID);
        int before = PlayerData.Instance.Exp, rmb = a.I("rmb_diamond");
        // Nothing bought with money comes from the GM box: its recharge and diamonds are refused (answered before the exp).
        player.Run("gui 10000 diamond");
        player.Run("gui 100 exp");
        Assert.True(TestGame.Await(() => PlayerData.Instance.Exp == before + 100), "exp " + PlayerData.Instance.Exp);
        Assert.Equal(before + 100, a.I("exp"));
        Assert.True(rmb == a.I("rmb_diamond") && a.S("total_purchase_str") == string.Empty && rmb == PlayerData.Instance.RmbDiamond);
        player.Run("gui GM");
        TestGame.ToRegisterScreen();
    }

    [Fact]
    public void GmGrantsAreCreditedToTheAccountAndAnUnknownItemIsRefused()
    {
        TestGame.LogIn();
        GameServer.Account a = TestGame.Server.ById(PlayerData.Instance.ID);
        int money = a.I("money");
        NetManager.Instance.RequstGM("reward 99999 1");
        NetManager.Instance.RequstGM("reward 10000 50");
        NetManager.Instance.RequstGM(PlayerData.Instance.ID + ";addallequip;0");
        Assert.True(TestGame.Await(() => SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_ChestGet) != null), "no units told");
        Assert.Equal(money + 50, a.I("money"));
        Assert.Equal(money + 50, PlayerData.Instance.Money);
        Assert.Equal(string.Empty, a.S("item_99999"));
        Assert.True(a.I("animal_10001") > 0 && a.I("board_10007") > 0);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_ChestGet);
        GameObject reward = SystemBasis<UIFactory>.Instance.RewardPanel;
        for (int i = 0; i < 3 && reward.activeSelf; i++) UICamera.Tap(reward.GetComponent<UI_Get>().bt_Okay.gameObject);
    }

    [Fact]
    public void StressTestsRobotsLogInAndPlayAgainstTheServer()
    {
        TestGame.Start();
        GameObject go = Placeholders.Make("ServerStressTest");
        go.GetComponent<ServerStressTest>().percent_enter_game = 1f;
        try
        {
            // Its 500 robots reach the game server setting, not the address it names; they log in one a second and lose
            // their first battle against the server's robot.
            Assert.True(TestGame.Await(() => TestGame.Server.ByField("device_id", "stress_robot_2")?.I("lose_times") == 1), "no battle played");
            Assert.Equal("500", go.transform.Find("to").GetComponent<UILabel>().text);
            Assert.True(ServerStressTest.curLoginCount >= 3);
        }
        finally
        {
            // The scene's own key 2 (Decrease500Role) closes the batch.
            go.SendMessage("Decrease500Role");
            UnityEngine.Object.Destroy(go);
        }
        Assert.Equal(0, ServerStressTest.curLoginCount);
    }
}
