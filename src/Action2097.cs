/// <summary>
/// Sends a battle key, the other player's id and a pay-back flag, then reads back b_cancel.
/// GetResponseData raises EID_CloseWaitInvitePanel only when b_cancel is above zero.
/// </summary>
public class Action2097 : GameAction
{
	private ActionResult actionResult;

	public Action2097()
		: base(2097)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"), true);
		writer.writeInt32("other_id", actionParam.Get<int>("other_id"));
		writer.writeInt32("b_pay_back", actionParam.Get<int>("b_pay_back"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["b_cancel"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// Values of 0 or below don't count as cancelled and raise no event.
		bool flag = this.actionResult.Get<int>("b_cancel") > 0;
		if (flag)
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_CloseWaitInvitePanel, null, false);
		}
		return this.actionResult;
	}
}
