/*
 * Hierarchy paths relative to an animal object's root: SPRITE_ entries end at nodes named SP_...,
 * and TRANSFORM_ entries end at the nodes above them, so most sprite paths extend one of the
 * TRANSFORM_ paths. The fields are static but writable, so any assignment changes the path for
 * every reader.
 */
using UnityEngine;

public class AnimalPathDefines
{
	public static string SPRITE_HEAD_PATH = "offset/head/head/SP_Head";

	public static string SPRITE_BODY_PATH = "offset/body/SP_Body";

	public static string SPRITE_FACE_PATH = "offset/head/face/SP_Face";

	public static string SPRITE_BGCOLOR_PATH = "offset/head/bg_color/SP_BgColor";

	public static string SPRITE_LEFT_HAND_PATH = "offset/body/hand_left/SP_LeftHand";

	public static string SPRITE_RIGHT_HAND_PATH = "offset/body/hand_right/SP_RightHand";

	/// <summary>
	/// The two rebound names sit directly under the root, outside offset.
	/// </summary>
	public static string SPRITE_REBOUND_PATH = "rebound";

	public static string SPRITE_WUGUI_REBOUND_PATH = "rebound_wugui";

	public static string SPRITE_HURT_MOUTH_PATH = "offset/head/additions/hurt_mouth/SP_HurtMouth";

	public static string SPRITE_BUNDAGE_PATH = "offset/head/additions/bundage/SP_Bundage";

	public static string SPRITE_TEAR_PATH = "offset/head/additions/tears/SP_Tear";

	public static string SPRITE_GLASS_PATH = "offset/head/additions/glass/SP_Glass";

	public static string SPRITE_HURT_BUMP = "offset/head/additions/hurt_Bump/SP_HurtBump";

	public static string SPRITE_EYE_LEFT = "offset/head/eye_left/SP_EyeLeft";

	public static string SPRITE_EYE_RIGHT = "offset/head/eye_right/SP_EyeRight";

	/// <summary>
	/// The two hit sprites hang straight from offset, not from head or body.
	/// </summary>
	public static string SPRITE_HURT_TOTAL = "offset/SP_Hit";

	public static string SPRITE_HURT_TOTAL_GLASS = "offset/SP_Hit_Glass";

	public static string TRANSFORM_HEAD = "offset/head";

	public static string TRANSFORM_BODY = "offset/body";

	public static string TRANSFORM_ADDITIONS = "offset/head/additions";

	public static string TRANSFORM_EYE_LEFT = "offset/head/eye_left";

	public static string TRANSFORM_EYE_RIGHT = "offset/head/eye_right";

	public static string TRANSFORM_HAND_LEFT = "offset/body/hand_left";

	public static string TRANSFORM_HAND_RIGHT = "offset/body/hand_right";
}
