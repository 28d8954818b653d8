/// <summary>
/// An enum whose only member, Null, has the value 0.
/// </summary>
public enum TutorialStageVoideType
{
    Null = 0,
}
