/*
 * Registers an account from a passport, password, user id, language and block id. On success it
 * stores the returned passport, without its block suffix, and the password both in GameDefines and
 * in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Handler for message 10011: register: the new user id (negative when the passport is taken) and the passport and password to log in with.
/// </summary>
public class Action10011 : GameAction
{
	private ActionResult actionResult;

	public Action10011()
		: base(10011)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("passport_id", actionParam.Get<string>("passport_id"));
		writer.writeString("password", actionParam.Get<string>("password"));
		writer.writeInt32("user_id", actionParam.Get<int>("user_id"));
		writer.writeInt32("lan_type", actionParam.Get<int>("lan_type"));
		writer.writeInt32("block_id", actionParam.Get<int>("block_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["userid"] = reader.getInt();
		this.actionResult["passport_id"] = reader.readString();
		this.actionResult["password"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// A userid of zero counts as success here, unlike the > 0 checks in Action10012 and
		// Action10013.
		if (this.actionResult.Get<int>("userid") >= 0)
		{
			// D2 pads the block id to at least two digits. With block 3 the suffix is "03", so a
			// returned "abc03" is stored as "abc". A passport without that ending is kept whole,
			// and block 123 gives "123".
			string suffix = GameDefines.BlockId.ToString("D2");
			string pid = this.actionResult.Get<string>("passport_id");
			if (pid.EndsWith(suffix))
			{
				pid = pid.Substring(0, pid.Length - suffix.Length);
			}
			GameDefines.Pid = pid;
			GameDefines.Password = this.actionResult.Get<string>("password");
			PlayerPrefs.SetString("passport_id", pid);
			PlayerPrefs.SetString("password", GameDefines.Password);
		}
		return this.actionResult;
	}
}
