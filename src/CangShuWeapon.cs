/*
 * Spins its icon while flying and strikes the first animal, balloon or stage stone it touches.
 * Balloons take plain base damage. Other targets are also tinted with BananaAttackColor and get a
 * two-count continuing effect of type 滚动中, carrying the same attack value.
 */
using UnityEngine;

public class CangShuWeapon : Weapon
{
	public float angle = 450;

	public override void Update ()
	{
		base.Update ();

		if (weaponState == WeaponState.Flying) {
			// Rotates at angle degrees per second, so the default 450 is one and a quarter turns
			// each second.
			transform.Find ("icon").Rotate (Vector3.forward, angle * Time.deltaTime);
		}
	}

	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);
		if (!_firstIn && _attackOnce) {
			return;
		}

		if (collision.transform.parent != null) {

			if (collision.transform.parent.GetComponent<AnimalATKAndDamage> () || collision.transform.parent.GetComponent<BalloonATKAndDamage> ()) {
				// Strikes only while nothing has been damaged yet, which limits each throw to one
				// target.
				if (_damageList.Count == 0) {
					GameObject go = collision.transform.parent.gameObject;
					this.TakeDamage (go);
				}
				return;
			}
		}
		if (collision.GetComponent<StageStoneATKAndDamage> ()) {
			if (_damageList.Count == 0) {
				GameObject go = collision.gameObject;
				this.TakeDamage (go);
			}
			return;
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{

		base.takeDamage (_thisAttackATN, enemy);
		// Moves every child of the weapon to the _cannotSee layer, hiding it once it has landed a
		// hit.
		foreach (var transform in gameObject.GetComponentsInChildren<Transform> ()) {
			transform.gameObject.layer = LayerMask.NameToLayer (Layers._cannotSee);
		}

		// A balloon gets the base damage only, with no tint and no continuing effect.
		if (enemy.GetComponent<BalloonATKAndDamage> ()) {
			return;
		}
		foreach (var s in enemy.GetComponentsInChildren <SpriteRenderer> ()) {

			s.color = Util.BananaAttackColor;
		}
		if (enemy.GetComponent<AnimalATKAndDamage> () && enemy.GetComponent<AnimalATKAndDamage> ()._face != null) {

			enemy.GetComponent<AnimalATKAndDamage> ()._face.TurnToColor (Util.BananaAttackColor);
		}

		// The continuing effect reuses _thisAttackATN, so a hit of 10 also queues two counts of 10
		// under 滚动中.
		enemy.GetComponent<ATKAndDamage> ().AddContinueDamage (new ContinueDamageInfo () { _damage = _thisAttackATN, _damageCounts = 2, _buffType = (int)BuffType.滚动中, _firstIn = true }, true);

		SystemBasis<AudioManager>.Instance.play (AudioFile.Cabbage_Cry_Pi, Vector3.zero);

	}


}
