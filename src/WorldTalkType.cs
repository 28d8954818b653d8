/// <summary>
/// World chat line types; the number is sent as the talk type (red packets send 7).
/// </summary>
public enum WorldTalkType
{
    Type2PInviteFriend = 1,
    TypeAll4PInviteFriend = 2,
    RelexBattle = 3,
    FireBattle = 4,
    MonkeySpeaker = 5,
    Replay = 6,
    RedPacket = 7,
}
