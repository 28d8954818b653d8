/*
 * Screen-opening parameter that carries one id, named selfincreaseID.
 */
using UnityEngine;

public class OpenElfGetPanelParamter : UIPanelOpenParamter
{
    public int selfincreaseID;
}
