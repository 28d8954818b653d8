/*
 * When a collider carrying a Weapon enters this trigger, the weapon receives this prop's type.
 * Every PropItem in the scene is then set to PropType.Null, so later hits pass Null, and each prop
 * in GameManager's current list is hidden, destroyed after 8 s and dropped from the list.
 */
using UnityEngine;

public class PropItem : MonoBehaviour
{
	public PropType type = PropType.冰冻;

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if ((bool)collision.GetComponent<Weapon>())
		{
			collision.GetComponent<Weapon>().OnGetProp(type);
			PropItem[] array = FindObjectsOfType<PropItem>();
			foreach (PropItem propItem in array)
			{
				propItem.type = PropType.Null;
			}
			foreach (GameObject currentProp in GameManager.Instance.CurrentPropList)
			{
				if (currentProp != null)
				{
					Transform[] componentsInChildren = currentProp.GetComponentsInChildren<Transform>(true);
					foreach (Transform transform in componentsInChildren)
					{
						transform.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
					}
					Destroy(currentProp, 8f);
				}
			}
			GameManager.Instance.CurrentPropList.Clear();
		}
	}
}
