using UnityEngine;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void StartReachesTheRegisterScreenWithTheTablesLoaded()
    {
        TestGame.Start();
        Assert.True(TestGame.RegisterScreenAtStart);
        // Its tagged labels show their text from the language table.
        TestGame.ToRegisterScreen();
        UI_Register register = (UI_Register)SystemBasis<UIFactory>.Instance.GetTopPanel();
        UILabel guest = register.bt_Guest.GetComponentsInChildren<UILabel>()[0];
        Assert.True(TestGame.RunUntil(() => guest.text == TableMutiLanguage.Instance.GetData(2501).value));
        // A row of the shipped animals table, parsed by DataParser into its Data class.
        DataAnimals monkey = TableAnimals.Instance.GetData(10001);
        Assert.Equal(3, monkey.weapon_id);
        Assert.Equal(1, monkey.quality);
    }

    [Fact]
    public void QueuedEventIsDeliveredOnGameRootsFrame()
    {
        TestGame.Start();
        int delivered = 0;
        EventCallBack handler = p => delivered++;
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RefreshEvent, handler);
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshEvent);
        Assert.Equal(0, delivered);
        Engine.Frame();
        Assert.Equal(1, delivered);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RefreshEvent, handler);
    }
}
