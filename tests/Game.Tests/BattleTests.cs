using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>The rank screen's play button matches against the AI (the server's second round); the player's first
    /// shot is dragged by hand (the pointer through Input), then the game's own auto-play shoots for the player's side
    /// and the AI for its own, turn after turn, until one side has no animal left; the result goes to the server and
    /// the game is back in the main scene.</summary>
    [Fact]
    public void MatchAgainstTheAIShotByHandThenLeftToAutoPlayRunsToItsResult()
    {
        TestGame.LogIn();
        Player player = new Player(TextWriter.Null);
        GameServer.Account account = TestGame.Server.ById(PlayerData.Instance.ID);
        int results = account.I("win_times") + account.I("lose_times");
        player.Run("open UIID_RankMode");
        player.Run("tap UIRoot/UIL_Level0/UI_RankMode/tRight/BT_Play");
        Assert.True(TestGame.Await(() => SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance != null
            && GameManager.Instance.GameState == GameState.WaitingForLeftInput), "no battle against the AI");
        Assert.True(GameConfige._isPlayWithAI);
        // A drag on the AI's animal takes up no sling; one on the player's own, pulled back, shoots it.
        player.Run("drag " + Player.PathOf(GameManager.Instance._rightAnimalList[0].transform) + " 150 -80");
        Assert.Equal(GameState.WaitingForLeftInput, GameManager.Instance.GameState);
        // A tactic row whose force-high-attack flag is set makes the AI's choice lob its shot.
        AITacticManager tactics = SystemBasis<AITacticManager>.Instance;
        foreach (DataAITactic row in TableAITactic.Instance.GetMap().Values) row.bForceHighAttack = 1;
        tactics.ResetAttacker();
        Assert.NotNull(tactics.Attacker);
        Assert.True(tactics.bForceHighAttack);
        foreach (DataAITactic row in TableAITactic.Instance.GetMap().Values) row.bForceHighAttack = 0;
        tactics.ResetAttacker();
        GameObject shooter = GameManager.Instance._leftAnimalList[0];
        player.Run("drag " + Player.PathOf(shooter.transform) + " -150 -80");
        Assert.Equal(GameState.StoneFlying, GameManager.Instance.GameState);
        Assert.Equal(shooter, GameManager.Instance._lastAttacker);
        Assert.Equal(1, shooter.GetComponent<AnimalATKAndDamage>().AttackTimes);
        player.Run("tap UIRoot/UIL_Level0/UI_BattleScene/BTN_TuoGuan");
        Assert.True(GameManager.Instance.isTuoGuan);
        GameManager battle = GameManager.Instance;
        Assert.True(TestGame.RunUntil(() => battle.GameState == GameState.Victory || battle.GameState == GameState.GameOver, 30000),
            "no result after " + battle.Turns + " turns, alive " + battle.LeftAliveAnimalCount + ":" + battle.RightAliveAnimalCount);
        Assert.True(battle.LeftAliveAnimalCount == 0 || battle.RightAliveAnimalCount == 0);
        Assert.True(TestGame.Await(() => TestGame.InMainScene), "not back in the main scene");
        Assert.True(TestGame.Await(() => account.I("win_times") + account.I("lose_times") == results + 1), "no result stored");
        // The next test logs in afresh.
        TestGame.ToRegisterScreen();
    }
}
