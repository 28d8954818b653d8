/// <summary>
/// The rank screen is not among the game's scripts; only the time of its last top-players request
/// is kept here.
/// </summary>
public class UI_Rank
{
    /// <summary>
    /// Time.realtimeSinceStartup of the last top-players request.
    /// </summary>
    public static float last_request_topplayers;
}
