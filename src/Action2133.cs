/// <summary>
/// Sends an id and a counts value; the reply body is not read, and GetResponseData raises
/// EID_ShopBuySucc with no payload before returning the empty result.
/// </summary>
public class Action2133 : GameAction
{
	private ActionResult actionResult;

	public Action2133()
		: base(2133)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShopBuySucc, null, false);
		return actionResult;
	}
}
