using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void Scratch()
    {
        TestGame.Start();
        GameObject root = Placeholders.Make("UI_Test");
        PlayerWealthBarWidget w = root.transform.Find("an_tr/PlayerWealthBarWidget").GetComponent<PlayerWealthBarWidget>();
        System.Console.WriteLine("children=" + w.transform.childCount);
        for (int i = 0; i < w.transform.childCount; i++) System.Console.WriteLine(w.transform.GetChild(i).name + " " + w.transform.GetChild(i).gameObject.activeSelf);
        Assert.True(false);
    }
}
