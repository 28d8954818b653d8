/*
 * Reads a battle key. GetResponseData looks up the matching PlayerData record and, only when one
 * exists, asks NetManager to send a world battle replay for that key with that record.
 */
using UnityEngine;

public class Action2092 : GameAction
{
	private ActionResult actionResult;

	public Action2092()
		: base(2092)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["battle_key"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		string text = this.actionResult.Get<string>("battle_key");
		PlayerData.RecordData playerRecord = PlayerData.Instance.GetPlayerRecord(text);
		if (playerRecord != null)
		{
			NetManager.Instance.SendWorldBattleReplay(string.Empty, text, true, playerRecord, null);
		}
		return this.actionResult;
	}
}
