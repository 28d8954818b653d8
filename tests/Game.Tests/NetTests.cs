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
}
