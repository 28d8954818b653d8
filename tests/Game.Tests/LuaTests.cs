using System;
using System.IO;
using XLua;
using XLua.CSObjectWrap;
using Xunit;

public class LuaTests
{
    [Fact]
    public void TableLoadRunsTheShippedSnippetThatReadsAndSetsPlayerData()
    {
        TestGame.Start();
        PlayerData player = PlayerData.Instance;
        player.SilverOutSea = 0;
        player.ShopLevel = 7;
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            TableXlua.Instance.Init("xlua.zip", true);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Equal(300, (int)player.SilverOutSea);
        Assert.Contains("LUA: hotfix: SilverOutSea set to 300 at shop level 7", log.ToString());
    }

    [Fact]
    public void SnippetsSilverShowsInTheSilverShopAfterLogin()
    {
        TestGame.LogIn();
        // The relogin enters the login scene: it drops PlayerData, loads the tables (the snippet runs), then logs in anew.
        TestGame.ToRegisterScreen();
        TestGame.LogIn();
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MissionShop);
        Assert.Equal("300", TestGame.Start().Find("UIRoot/UIL_Level0/UI_MissionShop/tShop/FR_MoneyNum/LB_Money").GetComponent<UILabel>().text);
        SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_MissionShop);
        TestGame.ToRegisterScreen();
    }

    [Fact]
    public void WrongValueTypeReachesTheScriptAsTheWrapsLuaError()
    {
        TestGame.Start();
        PlayerData.Instance.SilverOutSea = 5;
        using (LuaEnv env = new LuaEnv())
        {
            PlayerDataWrap.__Register(env.L);
            object[] result = env.DoString("local ok, err = pcall(function() CS.PlayerData.Instance.SilverOutSea = 'lots' end) return ok, err");
            Assert.Equal(false, result[0]);
            Assert.StartsWith("c# exception:System.InvalidCastException: a Lua string is not a ObscuredInt", (string)result[1]);
        }
        Assert.Equal(5, (int)PlayerData.Instance.SilverOutSea);
    }
}
