/// <summary>
/// Outcome of one challenge battle, as stored in each log result.
/// </summary>
public class ChallengeBattle
{
    public enum Result
    {
        None,
        Failed,//失败
        Success,//成功
        Error,
    }
}
