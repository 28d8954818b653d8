using UnityEngine;
using Xunit;

public class NetTests
{
    [Fact]
    public void GuestLoginReachesTheMainSceneWithTheServersPlayerData()
    {
        TestGame.LogIn();
        GameServer.Account a = TestGame.Server.ById(PlayerData.Instance.ID);
        Assert.NotNull(a);
        Assert.Equal(PlayerPrefs.GetInt("guest_user_id"), a.Id);
        Assert.Equal(a.S("name"), PlayerData.Instance.Name);
        Assert.Equal(a.I("money"), PlayerData.Instance.Money);
        Assert.Equal(a.I("diamond"), PlayerData.Instance.Diamond);
    }

    [Fact]
    public void WrongPasswordShowsTheGamesMessageAndStaysAtTheRegisterScreen()
    {
        TestGame.ToRegisterScreen();
        Player player = TestGame.Start();
        player.Run("type UIRoot/UIL_Level0/UI_Register/lb_pid tester@example.com");
        player.Run("type UIRoot/UIL_Level0/UI_Register/lb_pwd wrong");
        player.Run("tap UIRoot/UIL_Level0/UI_Register/bt_User");
        string message = Util.GetLanguageStr(20004);
        Assert.True(TestGame.Await(() => System.Array.Exists(Object.FindObjectsOfType<FloatWordItem>(), w => w.GetComponent<UILabel>().text == message)));
        Assert.IsType<UI_Register>(SystemBasis<UIFactory>.Instance.GetTopPanel());
        Assert.False(Action10002.LOGIN_OKAY);
    }
}
