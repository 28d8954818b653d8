/// <summary>
/// Sends a formation string with a type and reads both back; GetResponseData stores the returned
/// string in PlayerData according to the returned type.
/// </summary>
public class Action2132 : GameAction
{
	private ActionResult actionResult;

	public Action2132()
		: base(2132)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("formation_str", actionParam.Get<string>("formation_str"), true);
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["type"] = reader.getInt();
		actionResult["formation_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// Type 1 sets RandomFormationStr and type 2 sets RandomFormationStrPratice; any other type
		// leaves PlayerData unchanged but still returns the result.
		switch (actionResult.Get<int>("type"))
		{
		case 1:
		{
			string formationStr = actionResult.Get<string>("formation_str");
			PlayerData.Instance.RandomFormationStr = formationStr;
			break;
		}
		case 2:
		{
			string formationStr = actionResult.Get<string>("formation_str");
			PlayerData.Instance.RandomFormationStrPratice = formationStr;
			break;
		}
		}
		return actionResult;
	}
}
