/*
 * Screen-opening parameter that carries a single flag, openShare.
 */
using UnityEngine;

public class OpenParamEventCandy : UIPanelOpenParamter
{
    public bool openShare;
}
