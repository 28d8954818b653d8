/// <summary>
/// Shared ids of the game's features.
/// </summary>
public static class Define
{
	// Ad locations, counted for analytics after AdManager's 1 start, 2 result and 3 chest screens.
	public enum AdFunc
	{
		LeagueAgain = 4,
		LeagueBuyBg = 5,
	}
}
