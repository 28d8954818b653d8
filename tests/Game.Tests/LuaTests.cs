/*
 * Loads the xlua table with Console output captured, then checks that the loaded script both read
 * ShopLevel from the shared PlayerData and set its SilverOutSea.
 */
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
        // The known starting values are what the assertions rely on: 300 can only appear by the
        // script's write, and the log line must name level 7.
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
            // Restored in finally, so a failing load does not leave later tests writing into this
            // log.
            Console.SetOut(stdout);
        }
        Assert.Equal(300, (int)player.SilverOutSea);
        Assert.Contains("LUA: hotfix: SilverOutSea set to 300 at shop level 7", log.ToString());
    }
}
