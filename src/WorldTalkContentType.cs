/// <summary>
/// The kinds of world chat content, numbered from 0 (start) through 3 (DirectGetHero).
/// </summary>
public enum WorldTalkContentType
{
    start = 0,
    Achievement,
    GetHero,
    DirectGetHero,
}
