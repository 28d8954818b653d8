/*
 * Flies a weapon that lands in two stages. It first flies until a timer runs out, or, when
 * IsByTime is false, until it has covered Dis world units. It then stops and plays wing tweens
 * with its child collider enabled. One second later it hides its sprites, clears its hit list and
 * falls with upward acceleration, dealing four times the damage while landing. HeMaHeaponChild
 * passes its trigger contacts on to the weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HeMaHeaponChild : MonoBehaviour{
	public HeMaWeapon hamaWeapon;
	public void OnTriggerEnter2D(Collider2D collision){
		// Hands child-collider contacts to the weapon's own trigger logic, including its
		// first-contact check.
		hamaWeapon.OnTriggerEnter2D(collision);
	}
}

public class HeMaWeapon : Weapon
{
	[HideInInspector]
	public float byTimeTimer;
	public float Dis = 5;
	public float startVelocity = 5f;
	public float MaxVelocity = 10;
	public float A = 5;
	[HideInInspector]
	public float sumDis;
	[HideInInspector]
	public bool isLanding = false;

	public bool IsByTime = true;

	public Collider2D childCollider;

    public override void Update ()
	{
		base.Update ();


		if (isLanding) {
			Vector2 vel = _Rigidbody2D.velocity;
			// Raises vertical velocity by A per second until it reaches MaxVelocity. With the
			// defaults, starting at -5 with A = 5 takes 3 seconds to reach 10.
			vel.y = vel.y + (float)(A * Time.deltaTime);
			_Rigidbody2D.velocity = vel;
			if (vel.y >= MaxVelocity) {
				isLanding = false;

			}
		}

		if (weaponState == WeaponState.Flying || weaponState == WeaponState.Hit) {
			if (!isLanding) {
				
				// Keeps the sprite upright by aiming its right axis forward when moving right and
				// backward when moving left. The flipped scale handles the facing.
				if ((transform.position - lastPos).x > 0) {
					transform.right = transform.position - lastPos;
				} else {
					transform.right = -transform.position + lastPos;
				}

			} else {
				transform.eulerAngles = Vector2.zero;
			}
		} else {
			transform.eulerAngles = Vector2.zero;
		}

        //调整等待射击的方向
        if (weaponState == WeaponState.WaitForShot)
        {
            Vector3 vv = _attacker.GetComponent<ATKAndDamage>().GetBodyTrans().position - transform.position;

            // While waiting, it aims at the attacker's body. On the right half it points away and
            // forces a negative x scale to mirror the sprite.
            if(transform.position.x < GameDefines._centerLineX)
            {
                transform.right = vv;
            }
            else
            {
                transform.right = -vv;
                Vector3 vvv = transform.localScale;
                vvv.x = vvv.x > 0 ? -vvv.x : vvv.x;
                transform.localScale = vvv;
            }
        }

		if (IsByTime
			) {
			if (weaponState == WeaponState.Flying || weaponState == WeaponState.Hit) {
				if (byTimeTimer > 0) {
					byTimeTimer -= Time.deltaTime;
					// Touchdown fires once, because the timer stops counting after it drops to
					// zero.
					if (byTimeTimer <= 0f) {
						TouchDown ();
					}
				}
			}
		} else {
			if (weaponState == WeaponState.Flying || weaponState == WeaponState.Hit) {
				if (sumDis >= 0) {
					// A zero lastPos is treated as unset so the first frame adds no distance.
					if (lastPos != Vector3.zero) {
						sumDis += Vector3.Distance (lastPos, transform.position);
					}
					// The limit is Dis scaled by WorldSizeCoe, so the default 5 becomes
					// 5×WorldSizeCoe.
					if (sumDis >= Dis * GameDefines.WorldSizeCoe) {
						sumDis = -1;
						TouchDown ();
					}
				}
			}
		}
	}


	public override void OnFly ()
	{
		base.OnFly ();
		// A launch from the right half mirrors the sprite so it faces left.
		if (transform.position.x > GameDefines._centerLineX) {
			Vector3 v = transform.localScale;
			v.x = v.x > 0 ? -v.x : v.x;
			transform.localScale = v;
		}
		// Resetting lastPos keeps the first frame's distance and direction from spanning the jump
		// to the launch point.
		lastPos = transform.position;
		byTimeTimer = GameDefines.HeMaWeaponFlyTime;

	}

	public override void ResetStateWhenRebound ()
	{
		sumDis = 0;
		byTimeTimer = GameDefines.HeMaWeaponFlyTime;
		Vector3 v = transform.localScale;
		// A rebound reverses direction, so the sprite's facing is flipped and the distance and
		// timer start over.
		v.x = -v.x;
		transform.localScale = v;
		lastPos = transform.position;


	}

	void TouchDown(){

		_Rigidbody2D.velocity = Vector2.zero;
		// Making the body kinematic holds it in place while the tweens play.
		_Rigidbody2D.isKinematic = true;
		transform.Find ("offset/icon/wing_1").GetComponent<TweenRotation> ().PlayForward ();
		transform.Find ("offset/icon/wing_2").GetComponent<TweenRotation> ().PlayForward ();
		transform.Find ("offset").GetComponent<TweenRotation> ().PlayForward ();
		transform.Find ("offset").GetComponent<TweenPosition> ().PlayForward ();
		SystemBasis<ParticleManager>.Instance.CreateParticleEffect (transform.Find("offset/icon"), 153,true, false,true);
		StartCoroutine (yieldPlay ());
		childCollider.enabled = true;

	}

	IEnumerator yieldPlay()
	{
		yield return new WaitForSeconds (1f);
		SpriteRenderer[] sp = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < sp.Length; i++) {
			// Fully transparent color hides every sprite for the falling phase.
			sp [i].color = new Color32 (0, 0, 0, 0);
		}

		if (gameObject.layer == LayerMask.NameToLayer (Layers._rightStone)) {
			transform.eulerAngles = new Vector3 (0, 0, -90);
		}

		SystemBasis<ParticleManager>.Instance.CreateParticleEffect (transform,152, true, true,true);
		isLanding = true;
		_Rigidbody2D.isKinematic = false;
		_Rigidbody2D.velocity = Vector2.down * startVelocity ;
		GetComponent<Collider2D> ().enabled = false;
		// Toggling the collider makes objects it already overlaps register again, and together
		// with the cleared list lets the landing hit them once more.
		GetComponent<Collider2D> ().enabled = true;
		_damageList.Clear ();
		childCollider.enabled = false;

		SystemBasis<AudioManager>.Instance.play (AudioFile.Coins_drop, Vector3.zero);
	}

	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);
		if (!_firstIn && _attackOnce) {
			return;
		}

		if (collision.transform.GetComponent<knotATKAndDamage> () && !_damageList.Contains(collision.gameObject)) {
			this.TakeDamage (collision.gameObject);
			return;
		}
		if (collision.transform.GetComponent<BoardATKAndDamage> () && !_damageList.Contains(collision.gameObject)) {
			this.TakeDamage (collision.gameObject);
			return;
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		if (isLanding) {
			// While landing, damage is four times the attack value, so 10 becomes 40.
			_thisAttackATN *= 4;
		}
		base.takeDamage (_thisAttackATN, enemy);

	}

}
