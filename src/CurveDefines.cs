using UnityEngine;

/// <summary>
/// EnemyAI reads EaseInCurve from this component on GameRoot and treats a curve that is 0 at t = 1
/// as missing.
/// </summary>
public class CurveDefines : MonoBehaviour
{
	// The curves as the game root's prefab saves them: the damage font scale by damage level, an ease
	// from 0 to 1, the boar weapon light's alpha over its life, the aim track's length by drag.
	public AnimationCurve Damage_FontSizeCurve = AnimationCurve.Linear(0f, 1f, 500f, 2f);

	public AnimationCurve EaseInCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public AnimationCurve YeZhuWeaponLightCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);

	public AnimationCurve WeaponTrackCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public float EYE_MOVE_RANGE_COE = 0.5f;
}
