/// <summary>
/// Prop types; only REDPACKET is defined here, with the value 14.
/// </summary>
public enum eMasterPiecePropType
{
    REDPACKET = 14,
}
