/// <summary>
/// How a battle emote unlocks; the value is the emote's UnlockArr[0] - 1.
/// </summary>
public enum UnlockType
{
    Achieve = 0,
    VIP = 1,
    Championship = 2,
}
