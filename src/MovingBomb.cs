/*
 * Flies the object from a start point to a target Transform over one second along an arc, then
 * fires an optional callback and destroys itself. StartMove arms the flight by setting timer to 0,
 * while a timer of -1 means idle. The target position is re-read every frame, so the path follows
 * a moving target.
 */
using UnityEngine;

public class MovingBomb : MonoBehaviour
{
	private Vector3 startPos;

	private Transform tTarget;

	private System.Action _callBack;

	private float timer = -1f;

	private Vector3 target
	{
		get
		{
			return tTarget.position;
		}
	}

	private void Update()
	{
		int num = 1;
		if (timer >= 0f)
		{
			timer += Time.deltaTime;
		}
		if (timer >= 0f && timer < 1f)
		{
			// x moves linearly with timer, while y rises with a square-root ease in the first half
			// and falls in the second. The peak sits 1 unit above the higher of start and target:
			// for example, start y 0 and target y 2 give a peak of 3 at timer 0.5.
			if (target.y > startPos.y)
			{
				if (timer > 0.5f)
				{
					float y = target.y + Mathf.Pow((1f - timer) / 0.5f, 0.5f) * (float)num;
					Vector3 position = new Vector3(startPos.x + (target.x - startPos.x) * timer, y, 0f);
					base.transform.position = position;
				}
				else
				{
					Vector3 position2 = new Vector3(startPos.x + (target.x - startPos.x) * timer, startPos.y + Mathf.Pow(timer / 0.5f, 0.5f) * ((float)num - startPos.y + target.y), 0f);
					base.transform.position = position2;
				}
			}
			else if (timer > 0.5f)
			{
				float y2 = target.y + Mathf.Pow((1f - timer) / 0.5f, 0.5f) * ((float)num + startPos.y - target.y);
				Vector3 position3 = new Vector3(startPos.x + (target.x - startPos.x) * timer, y2, 0f);
				base.transform.position = position3;
			}
			else
			{
				Vector3 position4 = new Vector3(startPos.x + (target.x - startPos.x) * timer, startPos.y + Mathf.Pow(timer / 0.5f, 0.5f) * (float)num, 0f);
				base.transform.position = position4;
			}
		}
		if (timer >= 1f)
		{
			timer = -1f;
			if (_callBack != null)
			{
				_callBack();
			}
			Object.Destroy(base.gameObject, 0.01f);
		}
	}

	public void StartMove(Vector3 pos, Transform tragetPos, System.Action callback = null)
	{
		startPos = pos;
		timer = 0f;
		tTarget = tragetPos;
		_callBack = callback;
	}
}
