using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void Debug1()
    {
        TestGame.LogIn();
        StreamWriter w = new StreamWriter("/tmp/bt.log");
        Console.SetOut(w);
        Player p = new Player(w);
        p.Run("open UIID_RankMode");
        p.Run("dump UIRoot/UIL_Level0/UI_RankMode");
        p.Run("tap UIRoot/UIL_Level0/UI_RankMode/tRight/BT_Play");
        bool battle = TestGame.Await(() => SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance != null);
        w.WriteLine("BATTLE " + battle);
        if (battle)
        {
            TestGame.RunUntil(() => false, 30);
            p.Run("dump UIRoot");
            UIBasicPanel hud = SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_BattleMain);
            w.WriteLine("HUD " + (hud == null ? "none" : hud.name));
            GameManager.Instance.isTuoGuan = true;
            for (int i = 0; i < 20; i++)
            {
                TestGame.RunUntil(() => false, 100);
                w.WriteLine("STATE " + GameManager.Instance.GameState);
            }
        }
        w.Close();
    }
}
