using UnityEngine;

/// <summary>
/// Follow other transfrom.
/// </summary>
public class FollowOtherTransfrom : MonoBehaviour 
{
	// Other transfrom
	public Transform target;

	/// <summary>
	/// Copies position only, once per physics step. Without a target, the object stays put.
	/// </summary>
	public void FixedUpdate () 
	{
		// Position follow
		if(target != null)
		{
			this.transform.position = target.position;
		}
	}
}
