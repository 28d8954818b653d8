/// <summary>
/// Sends a mail_id and, when the server echoes it back, removes that mail locally and raises
/// EID_UpdateMails with the id as deletedMail. The local handling is the same as in Action2019;
/// only the action id differs.
/// </summary>
public class Action2020 : GameAction
{
    private ActionResult actionResult;

    public Action2020() : base((int)ActionID.Action2020)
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
        int deletedMail = actionResult.Get<int>("mail_id");
        PlayerData.Instance.DeleteMail(deletedMail);
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateMails, new EventParam_UpdateMail { deletedMail = deletedMail });
        return actionResult;
    }
}
