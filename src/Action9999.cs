/// <summary>
/// Handler for message 9999: the server list: the game server's address is the first one.
/// </summary>
public class Action9999 : GameAction
{
	private ActionResult actionResult;

	public Action9999()
		: base(9999)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Three strings go out in this order: platform, channal, extra.
		writer.writeString("platform", actionParam.Get<string>("platform"));
		writer.writeString("channal", actionParam.Get<string>("channal"));
		writer.writeString("extra", actionParam.Get<string>("extra"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// A count comes first, then that many records of id, name and url, each set between
		// recordBegin and recordEnd.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult item = new ActionResult();
			reader.recordBegin();
			item["server_id"] = reader.getInt();
			item["server_name"] = reader.readString();
			item["server_url"] = reader.readString();
			reader.recordEnd();
			array[i] = item;
		}
		this.actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		ActionResult[] servers = this.actionResult.Get<ActionResult[]>("Children_1");
		// With an empty list, the game server url keeps its earlier value. Otherwise the first
		// entry's url is used and the rest are only returned. For example, with servers 5 and 7 in
		// that order, server 5's url is used.
		if (servers.Length > 0)
		{
			GameDefines._gameserver_url = servers[0].Get<string>("server_url");
		}
		return this.actionResult;
	}
}
