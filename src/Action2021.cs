/// <summary>
/// Marks a mail as read. The request carries mail_id, the reply echoes it, and GetResponseData
/// passes it to PlayerData.ReadedMail without raising any mail update event.
/// </summary>
public class Action2021 : GameAction
{
    private ActionResult actionResult;

    public Action2021() : base((int)ActionID.Action2021)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("mail_id", actionParam.Get<int>("mail_id"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["mail_id"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        PlayerData.Instance.ReadedMail(actionResult.Get<int>("mail_id"));
        return actionResult;
    }
}
