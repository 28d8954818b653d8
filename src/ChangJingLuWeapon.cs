/*
 * Shoots a stone that faces its direction of travel and bursts on impact. Every animal, board,
 * knot or string inside BombRadius takes damage. Each target's share grows with its own Hp and the
 * attacker's level, and a target is counted once even if several of its colliders overlap.
 */
using UnityEngine;

public class ChangJingLuWeapon : Stone
{
	public float BombRadius = 1.0f;

	public override void Update ()
	{
		base.Update ();
		if (weaponState == WeaponState.Flying || weaponState == WeaponState.Hit) {
			// Points the sprite's right axis along the displacement since lastPos while flying or
			// hitting.
			transform.right = transform.position - lastPos;
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		int level = (int)_attacker.GetComponent<ATKAndDamage> ().Level;
		// Attackers whose real ID exceeds _infiniteID fight as three levels higher.
		if (_attacker.GetComponent<ATKAndDamage> ().GetObjRealID () > GameDefines._infiniteID) {
			level += 3;
		}

		foreach (var transform in gameObject.GetComponentsInChildren<Transform> ()) {
			transform.gameObject.layer = LayerMask.NameToLayer (Layers._cannotSee);
		}

		Collider2D[] cos = Physics2D.OverlapCircleAll (transform.position, BombRadius);
		foreach (var co in cos) {
			GameObject target = null;
			// Each collider is mapped to the object that holds the damage component. For animals
			// and strings that object is the parent; for boards and knots it is the collider
			// itself.
			if (co.transform.parent != null && co.transform.parent.GetComponent<AnimalATKAndDamage> ()) {
				target = co.transform.parent.gameObject;
			} else if (co.GetComponent<BoardATKAndDamage> ()) {
				target = co.gameObject;
			} else if (co.GetComponent<knotATKAndDamage> ()) {
				target = co.gameObject;
			} else if (co.transform.parent != null && co.transform.parent.GetComponent<StringATKAndDamage> ()) {
				target = co.transform.parent.gameObject;
			}
			if (target != null && !_damageList.Contains (target)) {
				// Bonus = min(4×ATN, Hp×(0.01×level+0.09)) × GetLevelCOE(). Example: ATN 10, level
				// 1, Hp 200 gives min(40, 20) = 20; with a coefficient of 1 the total is 30.
				float atk1 = _thisAttackATN + Mathf.Min (_thisAttackATN * 4f, target.GetComponent<ATKAndDamage> ().Hp * (0.01f * (float)level + 0.09f)) * GetLevelCOE ();
				target.GetComponent<ATKAndDamage> ().TakeDamage (atk1, _damageType, true);
				// Recording the target stops a second collider of the same object from damaging it
				// again.
				_damageList.Add (target);
			}


		}

	}


}
