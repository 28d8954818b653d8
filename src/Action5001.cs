/*
 * Decodes action 5001 as two booleans, read in order into a bool array and returned wrapped in an
 * ActionResult.
 */
using LitJson;
using UnityEngine;

public class Action5001 : DefaultAction
{
    public Action5001() : base(5001) { }
    private bool[] result;

    protected override ActionResult Response()
    {
        return new ActionResult(result);
    }

    protected override void DecodePackage(NetReader reader)
    {
        result = new bool[2];
        result[0] = reader.ReadBool();// 是否员工
        result[1] = reader.ReadBool();// 是否演示
    }
}
