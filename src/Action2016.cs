/// <summary>
/// A parameterless action whose empty reply makes GetResponseData create and load a fresh
/// LoginScene, returning the client to the login screen.
/// </summary>
public class Action2016 : GameAction
{
    private ActionResult actionResult;

    public Action2016()
        : base((int)ActionID.Action2016)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
    }
    public override ActionResult GetResponseData()
    {
        LoginScene loginScene = new LoginScene();
        loginScene.Load();
        return actionResult;
    }
}
