/// <summary>
/// Handler for message 10002: pushed once the server has the player in the game: the main scene is loaded, once per login.
/// </summary>
public class Action10002 : GameAction
{
	/// <summary>
	/// Set once the main scene is entered for this login; LoginScene clears it.
	/// </summary>
	public static bool LOGIN_OKAY = false;

	private ActionResult actionResult;

	public Action10002()
		: base(10002)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		if (!LOGIN_OKAY)
		{
			LOGIN_OKAY = true;
			NetManager.Instance.ReceiveEnterGame();
		}
		return this.actionResult;
	}
}
