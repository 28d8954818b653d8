/// <summary>
/// Row holding one float value under an unsigned id key.
/// </summary>
public class DataUnityPower
{
    public uint id;
    public float value;
}
