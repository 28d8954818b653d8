/// <summary>
/// Battle pick-ups; TableProps rows give the number as their type.
/// </summary>
public enum PropType
{
    Null = 0,
    无 = 1,
    冰冻 = 2,
    分身 = 3,
    火球 = 4,
    流星火雨 = 5,
    缩小 = 6,
    隐身 = 7,
    治疗 = 8,
    多打一次 = 9,
    狙击 = 10,
    反弹 = 11,
    炸弹 = 12,
}
