using System;
using System.Collections.Generic;
using System.Linq;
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
    public void FriendListUpdatesInPlaceAndSortsOnlineFirstThenByPowerThenId()
    {
        // As Action2010/2011 add them: id, name, level, power, win, lose, online, grade, score.
        pd.AddFriend(30, "Cara", 0, 0, 1, 1, false, 1, 100);
        pd.AddFriend(20, "Bo", 0, 0, 2, 2, true, 1, 100);
        pd.AddFriend(10, "Al", 0, 0, 3, 3, false, 1, 100);
        pd.AddFriend(40, "Dee", 0, 0, 4, 4, true, 1, 100);
        pd.server_friends.Find(f => f.id == 40).power = 50;
        pd.AddFriend(30, "Cara2", 0, 0, 5, 1, true, 2, 120);

        Assert.Equal(4, pd.server_friends.Count);
        Assert.True(pd.IsFriend(30) && pd.IsFriend("Cara2") && !pd.IsFriend("Cara"));
        pd.SortFriend();
        Assert.Equal(new[] { 40, 20, 30, 10 }, pd.server_friends.Select(f => f.id));

        pd.DeleteFriend(20);
        Assert.False(pd.IsFriend(20));
        Assert.Equal(3, pd.server_friends.Count);
    }

    [Fact]
    public void MailsKeepNewestFirstAndAreMarkedReadDeletedAndCleared()
    {
        var rewards = new List<PlayerData.MailData.MailReward> { new PlayerData.MailData.MailReward { itemID = 101, count = 5 } };
        pd.UpdateMail(1, "old", "m", "sys", null, 100, false);
        pd.UpdateMail(2, "new", "m", "sys", rewards, 300, false);
        pd.UpdateMail(3, "mid", "m", "sys", null, 200, false);
        Assert.Equal(new[] { 2, 3, 1 }, pd.mailList.Select(m => m.mailID));
        Assert.Empty(pd.mailList[2].mailRewards);

        pd.UpdateMail(1, "old again", "m", "sys", null, 400, false);
        Assert.Equal(new[] { 1, 2, 3 }, pd.mailList.Select(m => m.mailID));

        pd.ReadedMail(3);
        pd.ReadedMail(99);
        Assert.Equal(new[] { false, false, true }, pd.mailList.Select(m => m.mailReaded));

        pd.DeleteMail(2);
        Assert.Equal(new[] { 1, 3 }, pd.mailList.Select(m => m.mailID));
        pd.ClearMails();
        Assert.Empty(pd.mailList);
    }

    [Fact]
    public void RewardQueueGivesRewardsBackInArrivalOrderThenNull()
    {
        Assert.Null(pd.DequeneRewards());
        pd.EnqueneRewards(10001, 2);
        pd.EnqueneRewards(20001, 5);
        PlayerData.RewardData first = pd.DequeneRewards();
        Assert.Equal((10001, 2), (first.item_id, first.num));
        Assert.Equal(20001, pd.DequeneRewards().item_id);
        Assert.Null(pd.DequeneRewards());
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

    [Fact]
    public void StageRecordsAreUpdatedInPlaceAndClearedOnInit()
    {
        // As Action2034 applies them; UI_Bella reads a missing stage as null.
        pd.UpdateStage(501, 0, true);
        pd.UpdateStage(501, 3, true);
        pd.UpdateStage(502, 0, false);
        Assert.Equal(3, pd.GetStage(501).stage_score);
        Assert.False(pd.GetStage(502).stage_unlock);
        Assert.Null(pd.GetStage(503));
        pd.InitStages();
        Assert.Null(pd.GetStage(501));
    }

    [Fact]
    public void RandomNamesOfTheRegisterScreenComeFromTheNameTable()
    {
        // UI_Register names a new player with TableRandomName, which indexes its parts with Util.RandomRange(count).
        for (int i = 0; i < 30; i++)
        {
            string name = TableRandomName.Instance.GetRandomName(true);
            Assert.Contains(TableRandomName.Instance.GetMap().Values, d => name.StartsWith(d.name_1));
        }
    }
}
