/*
 * Throws a spinning dart that pierces through targets, damaging each object once. Damage falls off
 * with each target already hit, and is halved against three string types. The second time it
 * passes a string, it gains an upward boost. In balloon stages every balloon becomes a trigger
 * while the dart flies, so hits come through OnTriggerEnter2D instead of bounces.
 */
using UnityEngine;

public class FeiBiao : Weapon
{
	public float angle = 100;

	private float y变化时间 = 0.6f;
	private float 初始y = 3.5f;
	private float 最终y = 1.0f;
	/// <summary>
	/// Counts string hits during this throw; the boost fires only when it reaches exactly 2.
	/// </summary>
	int _inTriggerCounts =0;

	public override void Update ()
	{
		if (weaponState == WeaponState.Flying || weaponState == WeaponState.Hit) {
			// Aligns the forward axis with the displacement since lastPos before the base update
			// runs.
			transform.forward = transform.position - lastPos;
		}
		base.Update ();
	}

	public override void OnFly ()
	{
		base.OnFly ();

		if (GameConfige._gameType == GameType.Stage_balloon) {
			foreach (var b in GameObject.FindObjectsOfType<BalloonATKAndDamage>()) {
				// Turning balloon colliders into triggers lets the dart pass through them rather
				// than collide physically.
				b.transform.Find ("Balloon").GetComponent<Collider2D> ().isTrigger = true;
			}
		}
		// Restarts the spin tween from a z rotation of -70 degrees.
		PlayFeibiaoRotate (new Vector3 (0, 0, -70));
	}

	public void PlayFeibiaoRotate(Vector3 from){
		TweenRotation tw =transform.Find ("parent").GetComponent<TweenRotation> ();
		// Resetting first makes the tween replay from the new start angle instead of its last
		// state.
		tw.ResetToBeginning ();
		tw.from = from;
		tw.PlayForward ();
	}

	public void DisableFeibiaoRotate(){
		TweenRotation tw =transform.Find ("parent").GetComponent<TweenRotation> ();
		tw.enabled = false;
	}



	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);

		// The hit object is checked first, then its parent. Whichever holds ATKAndDamage is
		// damaged, provided it is not already in _damageList.
		if (collision.gameObject.GetComponent<ATKAndDamage> () && !_damageList.Contains (collision.gameObject)) {
			TakeDamage (collision.gameObject);
		} else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage> () && !_damageList.Contains (collision.transform.parent.gameObject)) {
			GameObject go = collision.transform.parent.gameObject;
			this.TakeDamage (go);
			if(collision.transform.parent.GetComponent<StringATKAndDamage> ()){
				_inTriggerCounts++;
				if (_inTriggerCounts == 2) {
					// Adds 10×sqrt(WorldSizeCoe×gravityScale×|gravity|/30) upward. With all
					// factors 1 and |gravity| 9.81 that is about 5.7, so the lift scales with
					// effective gravity.
					GameRoot.AddVelocity (GetComponent<Rigidbody2D> (), GetComponent<Rigidbody2D> ().velocity + Vector2.up * 10f * Mathf.Pow (GameDefines.WorldSizeCoe * GetComponent<Rigidbody2D> ().gravityScale* Physics2D.gravity.magnitude / 30,0.5f));
				}
			}
		}
	}

	public override float CheckATN ()
	{
		float r = 0;
		// The first target gets the full ATNCOE, the second 0.6 of it, and the third onward 0.36.
		// With ATNCOE 1, the first three hits give 1, 0.6 and 0.36.
		int counts = _damageList.Count;
		if (counts == 0)
			r = ATNCOE;
		else if (counts == 1)
			r = ATNCOE * 0.6f;
		else
			r = ATNCOE * 0.36f;
		return r;
	}

	public override void OnCollisionEnter2D (Collision2D collision)	{
		base.OnCollisionEnter2D (collision);
		if (collision.gameObject.GetComponent<ATKAndDamage> () && !_damageList.Contains (collision.gameObject)) {
			GameObject go = collision.gameObject;
			this.TakeDamage (go);
		} else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage> () && !_damageList.Contains (collision.transform.parent.gameObject)) {
			GameObject go = collision.transform.parent.gameObject;
			this.TakeDamage (go);
		}

		if (collision.transform.parent != null && collision.transform.parent.GetComponent<StringATKAndDamage> ()) {
			// After touching a string or knot, later contacts with that collider are ignored,
			// letting the dart keep flying through.
			Physics2D.IgnoreCollision (collision.collider, GetComponent<Collider2D> ());
		}
		if (collision.transform.GetComponent<knotATKAndDamage> ()) {
			Physics2D.IgnoreCollision (collision.collider, GetComponent<Collider2D> ());
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		StringATKAndDamage sd = enemy.GetComponent<StringATKAndDamage> ();
		if (sd != null) {
			// Strings of object type 10003, 10033 or 10023 take half damage.
			if (sd.GetObjTypeID () == 10003 || sd.GetObjTypeID () == 10033 || sd.GetObjTypeID () == 10023) {
				_thisAttackATN *= 0.5f;
			}

		}
		base.takeDamage (_thisAttackATN, enemy);
	}



}
