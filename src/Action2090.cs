/*
 * Sends a doing type, platform id, user id and phone number. It reads back the platform id, phone
 * number, a candy flag, a passport id and password, and two lollipop totals. GetResponseData
 * stores the passport id and password in GameDefines, and the platform id in PlayerPrefs under
 * login_mode, only when both strings are non-null and non-empty. The two lollipop totals are
 * always copied onto PlayerData.
 */
using UnityEngine;

public class Action2090 : GameAction
{
	private ActionResult actionResult;

	public Action2090()
		: base(2090)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("doing_type", actionParam.Get<int>("doing_type"));
		writer.writeInt32("platform_id", actionParam.Get<int>("platform_id"));
		writer.writeString("user_id", actionParam.Get<string>("user_id"), true);
		writer.writeString("phone_number", actionParam.Get<string>("phone_number"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["platform_id"] = reader.getInt();
		this.actionResult["phone_number"] = reader.readString();
		// One byte becomes a bool: 0 is false, and any other value, such as 1 or 255, is true.
		this.actionResult["candy_get"] = ((reader.getByte() != 0) ? true : false);
		this.actionResult["passport_id"] = reader.readString();
		this.actionResult["passwd"] = reader.readString();
		this.actionResult["lollipop_get_today_total"] = reader.getInt();
		this.actionResult["lollipop_get_total"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		string value = this.actionResult.Get<string>("passport_id");
		string value2 = this.actionResult.Get<string>("passwd");
		if (value != null && value.Length > 0 && value2 != null && value2.Length > 0)
		{
			GameDefines.Password = value2;
			GameDefines.Pid = value;
			PlayerPrefs.SetInt("login_mode", this.actionResult.Get<int>("platform_id"));
		}
		PlayerData.Instance.Lollipop_getToday = this.actionResult.Get<int>("lollipop_get_today_total");
		PlayerData.Instance.Lollipop_getTotal = this.actionResult.Get<int>("lollipop_get_total");
		return this.actionResult;
	}
}
