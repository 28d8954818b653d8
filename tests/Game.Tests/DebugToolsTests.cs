using System;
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
    public void StressTestRunsItsBoundedRobotsAgainstTheServerAndStops()
    {
        TestGame.Start();
        Environment.SetEnvironmentVariable("GAME_STRESS_ROBOTS", "3");
        Environment.SetEnvironmentVariable("GAME_STRESS_SECONDS", "15");
        GameObject go = Placeholders.Make("ServerStressTest");
        go.GetComponent<ServerStressTest>().percent_enter_game = 1f;
        Assert.True(TestGame.Await(() => !ServerStressTest.isStressNow), "the stress test did not stop");
        Assert.InRange(role_entity.TotalBattles, 3, 3 * role_entity.MaxBattles);
        Assert.True(role_entity.TotalReplies >= 3 * 4 && role_entity.TotalRefused == 0);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(1, TestGame.Server.ByField("device_id", "stress_robot_" + i).I("lose_times"));
        }
        Assert.Equal(0, ServerStressTest.curLoginCount);
        UnityEngine.Object.Destroy(go);
    }
}
