/// <summary>
/// The replays screen is not among the game's scripts; only the time of its last list request is kept
/// here (the login scene sets it an hour back, so the next visit asks again).
/// </summary>
public class UI_Replays
{
    public static float lastRequestTime;
}
