/// <summary>
/// Handler for message 2165: get the chameleon.
/// </summary>
public class Action2165 : GameAction
{
	private ActionResult actionResult;

	public Action2165()
		: base(2165)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["id"] = reader.getInt();
		// The claimed chameleon (10097 or 10098), claimed now or told at login, joins the player's animals once.
		int id = this.actionResult.Get<int>("id");
		// The |= only ever raises the flag, so a later reply with result 0 or less leaves an
		// earlier gain recorded.
		PlayerData.Instance.bGainChameleon |= this.actionResult.Get<int>("result") > 0;
		// Adding only when the count is 0 keeps a second successful reply for the same id from
		// adding a copy.
		if (this.actionResult.Get<int>("result") > 0 && PlayerData.Instance.GetAnimalCount(id) == 0)
		{
			NewActorTypeData type;
			// A type never owned before gets its own entry first, so the new actor can be filed
			// under it.
			if (!PlayerData.Instance._newActorDic.TryGetValue(id, out type))
			{
				type = new NewActorTypeData();
				type.typeID = id;
				PlayerData.Instance._newActorDic[id] = type;
			}
			type.actorDic["chameleon-" + id] = new NewActorData { KeyID = "chameleon-" + id, TypeID = id, Level = 1 };
		}
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
