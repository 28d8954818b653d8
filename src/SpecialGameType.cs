/// <summary>
/// Battle modifiers; the server sends their numbers.
/// </summary>
public enum SpecialGameType
{
    冰块 = 1,
    月亮 = 2,
    狙击 = 3,
    疯狂 = 4,
    黑夜 = 5,
}
