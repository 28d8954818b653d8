using Xunit;

/// <summary>The screen stack's rules through UIFactory, over the register screen that the start opens.</summary>
public class UIStackTests
{
    static UIFactory Stack { get { return SystemBasis<UIFactory>.Instance; } }

    static UIBasicPanel Register()
    {
        TestGame.ToRegisterScreen();
        return Stack.GetTopPanel();
    }

    [Fact]
    public void FullScreenHidesWhatItCoversPopupDoesNotAndPopShowsItAgain()
    {
        UIBasicPanel register = Register();
        UIBasicPanel rank = Stack.PushGamePanel(EUIResID.UIID_Rank);
        Assert.False(register.gameObject.activeSelf);
        UIBasicPanel rename = Stack.PushGamePanel(EUIResID.UIID_Rename);
        Assert.True(rank.gameObject.activeSelf);

        // An open screen pushed again comes back on top of the one pushed after it.
        UIBasicPanel mail = Stack.PushGamePanel(EUIResID.UIID_Mail);
        Assert.False(rank.gameObject.activeSelf);
        Assert.Same(rank, Stack.PushGamePanel(EUIResID.UIID_Rank));
        Assert.True(rank.gameObject.activeSelf);
        Assert.False(mail.gameObject.activeSelf);

        Stack.PopGamePanel(EUIResID.UIID_Rank);
        Assert.True(mail.gameObject.activeSelf);
        Stack.PopGamePanel(EUIResID.UIID_Mail);
        Stack.PopGamePanel(EUIResID.UIID_Rename);
        Stack.PopGamePanel(EUIResID.UIID_Rank);
        Assert.True(register.gameObject.activeSelf);
        Assert.Same(register, Stack.GetTopPanel());
    }

    [Fact]
    public void LevelsOrderTheStackBeforePushOrderAndDepthsRiseWithIt()
    {
        UIBasicPanel register = Register();
        UIBasicPanel rename = Stack.PushGamePanel(EUIResID.UIID_Rename);
        UIBasicPanel rank = Stack.PushGamePanel(EUIResID.UIID_Rank);
        // The popup's level is above the screens', so a full screen pushed later neither tops nor hides it.
        Assert.Same(rename, Stack.GetTopPanel());
        Assert.True(rename.gameObject.activeSelf);
        Assert.True(register.Depth < rank.Depth && rank.Depth < rename.Depth);

        Stack.PopGamePanel(EUIResID.UIID_Rename);
        Assert.Same(rank, Stack.GetTopPanel());
        Stack.PopGamePanel(EUIResID.UIID_Rank);
        Assert.Same(register, Stack.GetTopPanel());
    }
}
