/// <summary>
/// Battle-wide kinds that the screens hand to the server.
/// </summary>
public static class Battle
{
	// The record kinds of a replay request (RecordAcquireType.Friend is 2).
	public enum WatchReplayType
	{
		ChallengeLog = 3,
	}
}
