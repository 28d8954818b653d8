using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static float Hp(List<GameObject> side)
    {
        return side.Sum(a => (float)a.GetComponent<ATKAndDamage>().Hp);
    }

    /// <summary>The rank screen's play button matches against the AI (the server's second round); with the game's
    /// auto-play on, both sides shoot and hit; once the AI's animals fall the result goes to the server and the game
    /// is back in the main scene.</summary>
    [Fact]
    public void MatchAgainstTheAIRunsTheBattleToItsResult()
    {
        TestGame.LogIn();
        Player player = new Player(TextWriter.Null);
        int wins = TestGame.Server.ById(PlayerData.Instance.ID).I("win_times");
        player.Run("open UIID_RankMode");
        player.Run("tap UIRoot/UIL_Level0/UI_RankMode/tRight/BT_Play");
        Assert.True(TestGame.Await(() => SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance != null
            && GameManager.Instance.GameState == GameState.WaitingForLeftInput), "no battle against the AI");
        Assert.True(GameConfige._isPlayWithAI);
        player.Run("tap UIRoot/UIL_Level0/UI_BattleScene/BTN_TuoGuan");
        Assert.True(GameManager.Instance.isTuoGuan);
        List<GameObject> left = GameManager.Instance._leftAnimalList, right = GameManager.Instance._rightAnimalList;
        float leftHp = Hp(left), rightHp = Hp(right);
        // Turns alternate, the player's side and the AI's both shoot from their own trees and hit the other one.
        Assert.True(TestGame.RunUntil(() => GameManager.Instance.Turns >= 4 && GameManager.Instance.GameState == GameState.WaitingForLeftInput, 5000), "turns do not pass");
        Assert.True(Hp(right) < rightHp || Hp(left) < leftHp, "no shot hit");
        // The AI's animals fall (as hits would fell them) before the player's shot; that turn's account ends the battle.
        foreach (GameObject a in right) a.GetComponent<ATKAndDamage>().TakeDamage(100000f, DamageType.石头, true);
        Assert.True(TestGame.RunUntil(() => GameManager.Instance == null || GameManager.Instance.GameState == GameState.Victory, 3000), "no victory: " + GameManager.Instance.GameState);
        Assert.True(TestGame.Await(() => TestGame.InMainScene), "not back in the main scene");
        Assert.True(TestGame.Await(() => TestGame.Server.ById(PlayerData.Instance.ID).I("win_times") == wins + 1), "no result stored");
        // The next test logs in afresh.
        TestGame.ToRegisterScreen();
    }
}
