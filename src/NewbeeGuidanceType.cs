/// <summary>
/// Step kinds of the newbee guide; the guide table gives their numbers.
/// </summary>
public enum NewbeeGuidanceType
{
    Invalid = 0,
    Talk,
    ButtonClick,
    TalkAndClick,
    ButtonScale,
    Drag,
    DONOTHING,
}
