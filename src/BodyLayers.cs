/// <summary>
/// Tree layer of a battle piece (ATKAndDamage._layer counts board ancestors from 0).
/// </summary>
public static class BodyLayers
{
    public const int First = 0;
    public const int Second = 1;
    public const int Third = 2;
    public const int Forth = 3;
}
