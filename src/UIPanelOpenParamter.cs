/*
 * Empty class serving as the parameter type held by UIPanelViewData.
 */
using UnityEngine;

public class UIPanelOpenParamter
{
}
