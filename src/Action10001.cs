/*
 * Logs in as a guest by sending the device id, language type and block id, and reads back a single
 * user id. A positive id is saved in PlayerPrefs under guest_user_id and handed to NetManager, and
 * then entering the game is requested.
 */
using UnityEngine;

/// <summary>
/// Handler for message 10001: guest login: the account's user id; the game is entered next.
/// </summary>
public class Action10001 : GameAction
{
	private ActionResult actionResult;

	public Action10001()
		: base(10001)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("device_id", actionParam.Get<string>("device_id"));
		writer.writeInt32("lan_type", actionParam.Get<int>("lan_type"));
		writer.writeInt32("block_id", actionParam.Get<int>("block_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["user_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		int userID = this.actionResult.Get<int>("user_id");
		// An id of zero or less skips the save and both NetManager calls, and the result is
		// returned unchanged for the caller to inspect.
		if (userID > 0)
		{
			PlayerPrefs.SetInt("guest_user_id", userID);
			NetManager.Instance.ReceivePlayerID(userID);
			NetManager.Instance.RequestEnterGame();
		}
		return this.actionResult;
	}
}
