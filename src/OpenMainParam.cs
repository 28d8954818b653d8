/*
 * Screen-opening parameter that carries a single flag, openChooseMode.
 */
using UnityEngine;

public class OpenMainParam : UIPanelOpenParamter
{
    public bool openChooseMode;
}
