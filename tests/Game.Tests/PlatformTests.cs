using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Purchases, ads and sound, each from where the game calls it.</summary>
public class PlatformTests : IClassFixture<PlatformTests.BackAtRegisterScreen>
{
    /// <summary>The tests after these find the register screen that the start leaves them.</summary>
    public class BackAtRegisterScreen : IDisposable
    {
        public void Dispose() { TestGame.ToRegisterScreen(); }
    }

    static T Open<T>(EUIResID id) where T : UIBasicPanel
    {
        return (T)SystemBasis<UIFactory>.Instance.PushGamePanel(id);
    }

    static void Tap(Transform t)
    {
        UIEventListener.Get(t.gameObject).onClick(t.gameObject);
    }

    static UILabel Tip()
    {
        return SystemBasis<UIFactory>.Instance.TipPanel.transform.Find("AN_CENTER/FR_Msg/LB_Content").GetComponent<UILabel>();
    }

    [Fact]
    public void ApprovedPurchaseIsEndedByTheServerAndTheNextOneMayStart()
    {
        TestGame.LogIn();
        int done = 0;
        EventCallBack handler = p => done++;
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_PurchaseSucceed, handler);
        FakeStore.ApproveNextPurchaseForTest();
        SystemBasis<PurchaseManager>.Instance.Purchase(101);
        // Any diamond change raises the event too (an earlier test's may come late): the purchase is over when its
        // cached charge is cleared, and its event is handed on at the next frame.
        Assert.True(TestGame.Await(() => done >= 1 && GameDefines.CHARGE_Info_cache_kv == null));
        Engine.Frame();
        int paid = done;
        // The store declines the next one again: the purchase check holds without the test's approval.
        Tip().text = string.Empty;
        SystemBasis<PurchaseManager>.Instance.Purchase(102);
        Assert.True(TestGame.Await(() => Tip().text == Util.GetLanguageStr(440077)));
        Assert.Equal(paid, done);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_PurchaseSucceed, handler);
    }

    [Fact]
    public void RewardedVideoGivesItsRewardThroughTheServer()
    {
        TestGame.LogIn();
        UI_SpringEvent panel = Open<UI_SpringEvent>(EUIResID.UIID_SpringEvent);
        Assert.True(TestGame.Await(() => panel._tVideo.gameObject.activeSelf));
        // Each of the day's first two videos gives an egg's worth of spring coins; the server's answer counts them and
        // the screen hides the video button after the second.
        int coins = PlayerData.Instance.SprintMoney;
        Tap(panel._tVideo);
        Assert.True(TestGame.Await(() => PlayerData.Instance.TodayAdsGetSprintMoneyCounts == 1 && panel._tVideo.gameObject.activeSelf));
        Tap(panel._tVideo);
        Assert.True(TestGame.Await(() => !panel._tVideo.gameObject.activeSelf));
        Assert.Equal(coins + 2 * GameDefines.SpringEventOpenCost, (int)PlayerData.Instance.SprintMoney);
        // The server gives no third.
        ActionResult third = null;
        NetManager.Instance.RequestSprintEvent_VideoAward(c => third = c);
        Assert.True(TestGame.Await(() => third != null));
        Assert.Equal(0, third.Get<int>("result"));
        Assert.Equal(coins + 2 * GameDefines.SpringEventOpenCost, TestGame.Server.ById(PlayerData.Instance.ID).I("sprint_money"));
        panel.Close();
    }

    [Fact]
    public void SoundSettingsPersistAcrossARestart()
    {
        TestGame.Start();
        Util.SetMuice(false);
        Util.SetSound(false);
        try
        {
            AudioManager restarted = new AudioManager();
            GameConfige.MUSIC_ENABLE = GameConfige.SOUND_ENABLE = true;
            restarted.Init();
            Assert.False(restarted._BGMEnable);
            Assert.False(restarted._SFXEnable);
            Assert.False(GameConfige.MUSIC_ENABLE);
        }
        finally
        {
            Util.SetMuice(true);
            Util.SetSound(true);
        }
    }
}
