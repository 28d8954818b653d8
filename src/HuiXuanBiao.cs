/*
 * Throws a boomerang that flies straight until it crosses a side-dependent x mark. After that it
 * is driven by time-based force curves and comes back. The vertical force is scaled by its height
 * relative to baseY at the crossing, and the whole push is reversed in 月亮 games. It spins for as
 * long as it is active. Each later animal it hits takes 10 percent less, down to half.
 */
using UnityEngine;

public class HuiXuanBiao : Weapon
{
	public AnimationCurve _forceCurveX;
	public AnimationCurve _forceCurveY;
	public float COE = 1;
	[HideInInspector]
	public float angle = 300;
	[HideInInspector]
	public float timer = -1;
	[HideInInspector]
	public float changX;
	[HideInInspector]
	public bool _startGive = false;
	[HideInInspector]
	public Vector2 dir;
	public Sprite FlySprite;
	float curveCOE;
	public AnimationCurve _foreCOEBaseDeltaY;
	public float baseY;

	public override void FixedUpdate ()
	{
		if (GameManager.Instance.GameState == GameState.Pause) {
			return;
		}
		base.FixedUpdate ();
		if (timer >= 0) {

			//触发点
			if (!_startGive) {
				// The crossing test depends on the mark's side of the center line: a mark on the
				// left fires when x drops below it, one on the right when x rises above it.
				if (changX < GameDefines._centerLineX) {
					if (transform.position.x < changX) {
						_startGive = true;
						// The height factor is sampled once at the crossing and reused for every
						// later vertical push.
						curveCOE = _foreCOEBaseDeltaY.Evaluate(transform.position.y - baseY);
						SystemBasis<AudioManager>.Instance.play (AudioFile.Chestnut_Hit, Vector3.zero);
					}
				}
				if (changX >GameDefines._centerLineX) {
					if (transform.position.x > changX) {
						_startGive = true;
						curveCOE = _foreCOEBaseDeltaY.Evaluate(transform.position.y - baseY);
						SystemBasis<AudioManager>.Instance.play (AudioFile.Chestnut_Hit, Vector3.zero);
					}
				}
			}

			//加速度
			if (_startGive) {
				timer += Time.fixedDeltaTime;
				// Both curves are sampled at the time since the crossing and scaled by 0.6 before
				// COE and WorldSizeCoe apply.
				float v = _forceCurveX.Evaluate (timer) * 0.6f;
				_Rigidbody2D.AddForce (dir * COE * v * Mathf.Pow(GameDefines.WorldSizeCoe,1));
				v = _forceCurveY.Evaluate (timer) *0.6f;
				if (GameConfige._specialTypeList.Contains (SpecialGameType.月亮)) {
					// 月亮 games reverse the vertical force and apply it through GameRoot.AddForce.
					v = -v;
					GameRoot.AddForce(_Rigidbody2D,Vector2.up * COE * v * curveCOE * Mathf.Pow(GameDefines.WorldSizeCoe,1));
				} else {
					_Rigidbody2D.AddForce(Vector2.up * COE * v * curveCOE * Mathf.Pow(GameDefines.WorldSizeCoe,1));
				}

			}

			//旋转
			_Rigidbody2D.rotation += angle * Time.fixedDeltaTime;
		}
	}

	public override void ResetStateWhenRebound ()
	{
		// A rebound swaps the mark and the push direction between the two preset points and
		// restarts the force timeline.
		if (changX == Util.GetMonkeyWorldX(3.89f))
        {
			changX = Util.GetMonkeyWorldX(52.18f);
            dir = Vector2.left;
        }
        else
        {
			changX = Util.GetMonkeyWorldX(3.89f);
            dir = Vector2.right;
        }
		
		_startGive = false;
		timer = 0;
	}

	public override void OnFly ()
	{
		base.OnFly ();
		transform.Find ("icon").GetComponent<SpriteRenderer> ().sprite = FlySprite;
		timer = 0;
		// A throw during RightPullingStone uses the left mark and pushes right; any other state
		// uses the right mark and pushes left.
		if (GameManager.Instance.GameState == GameState.RightPullingStone)
        {
            changX = Util.GetMonkeyWorldX(3.89f);
            dir = Vector2.right;
            
        }
        else
        {
            changX = Util.GetMonkeyWorldX(52.18f);
            dir = Vector2.left;
        }
	}

	public override void OnTriggerEnter2D (Collider2D collision)	
	{
		base.OnTriggerEnter2D (collision);

		// The parent is checked first, then the collider's own object. Each is damaged only if it
		// is not already in _damageList.
		if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage> () && !_damageList.Contains (collision.transform.parent.gameObject)) {
			TakeDamage (collision.transform.parent.gameObject);
		}
		else if (collision.gameObject.GetComponent<ATKAndDamage>() && !_damageList.Contains (collision.gameObject))
        {
			TakeDamage (collision.gameObject);
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		int counts = 0;
		foreach (var gg in _damageList) {
			if (gg.GetComponent<AnimalATKAndDamage> ()) {
				counts++;
			}
		}
		float atk = _thisAttackATN * 0.5f;
		// Only animals already hit count. Zero earlier hits give full damage and three give 70%;
		// five and above all give 50%.
		if (counts < 6) {
			atk = _thisAttackATN * (1f - ((float)counts) * 0.1f);
		}

		base.takeDamage (atk, enemy);

	}


}
