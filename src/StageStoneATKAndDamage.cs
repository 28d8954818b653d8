/*
 * Shows one of four stone sprites chosen from the current Hp each frame. At Hp 0 or below it
 * unhinges the connected body by disabling that body's HingeJoint2D. Incoming damage is applied
 * two frames late through a coroutine that yields twice before calling the base TakeDamage.
 */
using System.Collections;
using UnityEngine;

public class StageStoneATKAndDamage : ATKAndDamage
{
	public Sprite[] stateSprites;

	public Transform connectedBody;

	private int states = 4;

	public override void Update()
	{
		base.Update();
		if (_lastHp != (float)Hp)
		{
			_lastHp = Hp;
		}
		for (int num = states - 1; num >= 0; num--)
		{
			if (Hp > (float)num / (float)states * (float)InitialHp)
			{
				GetComponent<SpriteRenderer>().sprite = stateSprites[states - num - 1];
				break;
			}
		}
		if (Hp <= 0f)
		{
			GetComponent<SpriteRenderer>().sprite = stateSprites[states - 1];
			connectedBody.GetComponent<HingeJoint2D>().enabled = false;
		}
	}

	public override void TakeDamage(float damage, DamageType damageType, bool showDamage = true)
	{
		StartCoroutine(DelayDamage(damage, damageType, showDamage));
	}

	private IEnumerator DelayDamage(float damage, DamageType damageType, bool showDamage = true)
	{
		yield return 0;
		yield return 0;
		base.TakeDamage(damage, damageType, showDamage);
	}
}
