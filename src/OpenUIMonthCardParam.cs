/*
 * Carries the month card id, 30 or 68, that UI_MonthCard reads when it opens.
 */
using UnityEngine;

public class OpenUIMonthCardParam : UIPanelOpenParamter
{
	public int MonthCardID;
}
