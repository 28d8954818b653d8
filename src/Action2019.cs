/// <summary>
/// Deletes one mail by mail_id. The reply echoes the id, and GetResponseData removes it from
/// PlayerData and then raises EID_UpdateMails with that id as deletedMail, unlike the full mail
/// refresh, which sends 0.
/// </summary>
public class Action2019 : GameAction
{
    private ActionResult actionResult;

    public Action2019() : base((int)ActionID.Action2019)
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
