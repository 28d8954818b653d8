/*
 * Base for actions that decode a reply and build a result. GetResponseData runs the subclass
 * Response, logs any exception and then returns null, and SendParameter writes every parameter to
 * the request as a string.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;

public abstract class DefaultAction : GameAction
{
    protected DefaultAction(int actionID)
        : base(actionID)
    {
    }

    public override ActionResult GetResponseData() {
        ActionResult result = null;
        try
        {
            result = Response();
        }
        catch (Exception e)
        {
            LogManager.LogError(e);
        }
        
        return result;
    }

    protected abstract ActionResult Response();

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        foreach (var item in actionParam.ToArray())
        {
            writer.writeString(item.Key, item.Value.ToString(), true);
        }
    }
}
