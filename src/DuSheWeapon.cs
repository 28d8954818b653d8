/*
 * Poisons the first animal it touches, then spreads that poison to every living animal of the same
 * object type on the struck animal's side. Each affected object is tinted and given a two-count
 * continuing effect of type 毒蛇武器. The struck animal is poisoned at once; the others follow after
 * 0.5 seconds with hit particles. A balloon target gets no damage at all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuSheWeapon : Weapon
{

	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);
		if (!_firstIn && _attackOnce) {
			return;
		}

		if (collision.transform.parent != null) {

			if (collision.transform.parent.GetComponent<AnimalATKAndDamage> () || collision.transform.parent.GetComponent<BalloonATKAndDamage> ()) {
				// Strikes only while _damageList is empty, so one impact per throw.
				if (_damageList.Count == 0) {					
					GameObject go = collision.transform.parent.gameObject;
					this.TakeDamage (go);
				}
				return;
			}
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		// Records the enemy itself, since base.takeDamage is not called here.
		_damageList.Add (enemy);
		foreach (var transform in gameObject.GetComponentsInChildren<Transform> ()) {
			transform.gameObject.layer = LayerMask.NameToLayer (Layers._cannotSee);
		}
		if (enemy.GetComponent<BalloonATKAndDamage> ()) {
			return;
		}

		List<GameObject> list = new List<GameObject> ();
		if (enemy.GetComponent<AnimalATKAndDamage> ()) {
			int objId = enemy.GetComponent<ATKAndDamage> ().GetObjTypeID(false);
			List<GameObject> animals = GameManager.Instance._rightAnimalList;
			// The side is chosen by membership in the left list; any enemy not found there is
			// treated as belonging to the right side.
			if (GameManager.Instance._leftAnimalList.Contains (enemy)) {
				animals = GameManager.Instance._leftAnimalList;
			}

			//find all atk animals
			if (GameConfige._gameType != GameType.Stage_balloon && GameConfige._gameType != GameType.Stage_New_Balloon) {
				foreach (var an in animals) {				
					if (objId == an.GetComponent<ATKAndDamage> ().GetObjTypeID(false) && (float)an.GetComponent<ATKAndDamage> ().Hp > 0) {
						list.Add (an);
					}
				}
			}
            else if(GameConfige._gameType == GameType.Stage_balloon)
            {
                foreach (var an in animals)
                {
					CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat hp = an.GetComponent<ATKAndDamage>().Hp;
					// In balloon stages an animal also needs its parent balloon to be spawned to
					// count. The lookup assumes every animal in the list has a parent.
					BalloonATKAndDamage bal = an.transform.parent.GetComponent<BalloonATKAndDamage>();
					if (objId == an.GetComponent<ATKAndDamage> ().GetObjTypeID(false) && (float)hp > 0 && bal.isSpawn) {
						list.Add (an);
					}
                }
            }
		} else {
			// A target that is neither an animal nor a balloon gathers every balloon in the scene
			// instead.
			foreach (var b in GameObject.FindObjectsOfType<BalloonATKAndDamage>()) {
				list.Add (b.gameObject);
			}
		}

		foreach (var gg in list) {
			
			// The struck enemy is poisoned immediately (delay 0); every other gathered object
			// waits 0.5 seconds.
			StartCoroutine (ZhongDu (_thisAttackATN, gg, gg == enemy ? 0 : 0.5f));
		}

	}

	IEnumerator ZhongDu(float _thisAttackATN, GameObject enemy, float delay){
		yield return new WaitForSeconds (delay);
		foreach (var s in enemy.GetComponentsInChildren <SpriteRenderer> ()) {
			
			s.color = Util.BananaAttackColor;
		}
		if (enemy.GetComponent<AnimalATKAndDamage> () && enemy.GetComponent<AnimalATKAndDamage> ()._face != null) {

			enemy.GetComponent<AnimalATKAndDamage> ()._face.TurnToColor (Util.BananaAttackColor);
		}

		// Only the delayed spread shows hit effects. Each positive id in data.hit_effects spawns a
		// particle at the target's body.
		if (delay > 0) {
			foreach (var mc in data.hit_effects) {
				if (mc > 0) {
					SystemBasis<ParticleManager>.Instance.CreateParticleEffect (enemy.GetComponent<ATKAndDamage>().GetBodyTrans().position, Vector3.zero, mc);
				}
			}
		}
		// The attack value becomes the per-count damage for two counts.
		enemy.GetComponent<ATKAndDamage> ().AddContinueDamage (new ContinueDamageInfo () { _damage = _thisAttackATN, _damageCounts = 2, _buffType = (int)BuffType.毒蛇武器, _firstIn = false }, false);
	}
}
