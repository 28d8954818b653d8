using System;
using Xunit;

/// <summary>The player's own state as the decoders fill it and the screens read it, each test on a fresh PlayerData.</summary>
public class PlayerDataTests : IDisposable
{
    readonly PlayerData pd;

    public PlayerDataTests()
    {
        TestGame.Start();
        PlayerData.Instance.Release();
        pd = PlayerData.Instance;
    }

    public void Dispose()
    {
        PlayerData.Instance.Release();
    }

    [Fact]
    public void FormationsFromTheServerGiveTheSelectedSidesAndPower()
    {
        // The three formation strings as Action10014 hands them to NetManager.ReceiveRoleFormation.
        string[] defaults = pd.GetDefualtFormationStr();
        string strong = defaults[1].Replace("\"Level\":1", "\"Level\":6");
        pd.SetRoleInfo(defaults[0], strong, defaults[2], 1);
        Assert.Equal(4, pd.playerFormationsList.Count);
        Assert.Equal(3, pd.FormationCounts);

        pd.playerSelectMapID = 2;
        FormationData current = pd.GetCurrentPlayerFormation();
        Assert.Equal(2, pd.GetPlayerTreeID());
        Assert.Equal(6, current.actorsDic[1].Level);

        bool pvp = GameConfige._isPVP, ai = GameConfige._isPlayWithAI, client = GameConfige._isClient, replay = GameConfige.isReplay;
        try
        {
            GameConfige.isReplay = false;
            GameConfige._isPVP = false;
            Assert.Same(current, pd.GetLeftFormationData());
            pd.SetEnemyInfo(defaults[0]);
            GameConfige._isPVP = true;
            GameConfige._isPlayWithAI = false;
            GameConfige._isClient = false;
            Assert.Same(pd.enemyFormation, pd.GetLeftFormationData());
            Assert.Same(current, pd.GetRightFormationData());
        }
        finally
        {
            GameConfige._isPVP = pvp;
            GameConfige._isPlayWithAI = ai;
            GameConfige._isClient = client;
            GameConfige.isReplay = replay;
        }

        // Fair battles count every unit at level 1 (NetManager's record powers); a levelled
        // formation never counts for less than that.
        int fair = pd.GetFormationPower(current, 1);
        Assert.True(fair > 0);
        pd.Level = 10;
        Assert.True(pd.GetPlayerPower() >= fair);
        Assert.Equal(pd.GetFormationPower(defaults[1], 1), fair);
        Assert.Equal(0, pd.GetFormationPower("", 1));
    }
}
