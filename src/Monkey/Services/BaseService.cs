/*
 * Request sends the given parameters under the subclass's ActionID through Net.Instance.Send,
 * passing the loading flag and callback along.
 */
using System;
using UnityEngine;

namespace Monkey.Services
{
    public abstract class BaseService
    {
        public abstract int ActionID { get; }

        public void Request(ActionSetter msg, bool bShowLoading = true, Action<ActionResult> callback = null)
        {
            Net.Instance.Send(ActionID, callback, msg, bShowLoading);
        }
    }
}
