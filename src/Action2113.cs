/*
 * Reads an online flag and a name. When the flag is positive, GetResponseData shows a floating
 * text from a localized format string filled with the name. Whatever the flag, it requests the
 * friends list again if the top panel is the choose-mode screen.
 */
using UnityEngine;

public class Action2113 : GameAction
{
	private ActionResult actionResult;

	public Action2113()
		: base(2113)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["is_online"] = reader.getInt();
		this.actionResult["name"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		bool flag = this.actionResult.Get<int>("is_online") > 0;
		string arg = this.actionResult.Get<string>("name");
		if (flag)
		{
			FloatWord.text = string.Format(Util.GetLanguageStr(20117), new object[]
			{
				arg
			});
		}
		if (SystemBasis<UIFactory>.Instance.GetTopPanel() != null && SystemBasis<UIFactory>.Instance.GetTopPanel().ResID == EUIResID.UIID_ChooseMode)
		{
			NetManager.Instance.RequestFriendsList();
		}
		return this.actionResult;
	}
}
