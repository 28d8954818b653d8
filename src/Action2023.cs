/// <summary>
/// Fetches the sign-in status with no request parameters. DecodePackage reads six fields by
/// position into actionResult, and GetResponseData copies each one by key into the matching
/// PlayerData property.
/// </summary>
public class Action2023 : GameAction {
	private ActionResult actionResult;

	public Action2023():base((int)(ActionID.Action2023)){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

        actionResult["isSuccess"] = reader.getInt();
        actionResult["continueDays"] = reader.getInt();
        actionResult["first7daySigninNumber"] = reader.getInt();
        actionResult["CumulativeSigninTimes"] = reader.getInt();
        actionResult["IsCumulativeSigninToday"] = reader.getInt();
        actionResult["SupperSigninStr"] = reader.readString();
	}
	public override ActionResult GetResponseData()
	{
        // isSuccess must equal exactly 1 to count as signed in today, whereas
        // IsCumulativeSigninToday accepts any positive value.
        PlayerData.Instance.IsSignInToday = actionResult.Get<int>("isSuccess") == 1;
        PlayerData.Instance.SignInDays = actionResult.Get<int>("continueDays");
        PlayerData.Instance.First7DaysSigninTimes = actionResult.Get<int>("first7daySigninNumber");
        PlayerData.Instance.CumulativeSigninDays = actionResult.Get<int>("CumulativeSigninTimes");
        PlayerData.Instance.IsCumulativeSigninToday = actionResult.Get<int>("IsCumulativeSigninToday") > 0;
        // SupperSigninStr is stored as the raw, unparsed string.
        PlayerData.Instance.SupperSigninStr = actionResult.Get<string>("SupperSigninStr");

		return actionResult;
	}
}
