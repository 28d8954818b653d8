/*
 * Declares a panel class whose empty constructor sets nothing and that adds no behaviour.
 */
using UnityEngine;

public class UI_Mission_Old : UIBasicPanel
{
	public UI_Mission_Old()
	{
	}
}
