/*
 * Event payload carrying one TutorialStageTalkType value in its type field.
 */
using UnityEngine;

public class EventAddTutorialTalk : EventParam
{
    public TutorialStageTalkType type;
}
