/*
 * Inspector-set curves and an eye-move factor; EnemyAI reads EaseInCurve from the instance on
 * GameRoot.Root.
 */
using UnityEngine;

public class CurveDefines : MonoBehaviour
{
	public AnimationCurve Damage_FontSizeCurve;

	public AnimationCurve EaseInCurve;

	public AnimationCurve YeZhuWeaponLightCurve;

	public AnimationCurve WeaponTrackCurve;

	public float EYE_MOVE_RANGE_COE = 0.5f;
}
