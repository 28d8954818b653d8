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
        // Where the device's decimal mark is a comma, the table's decimal points read the same.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var rows = new System.Collections.Generic.Dictionary<uint, DataAnimals>();
            DataParser._Init(DataParser._ReadFile("animals.zip"), rows);
            Assert.Equal(0.8f, rows[10001].ai_tactic_coe_to_knot);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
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
