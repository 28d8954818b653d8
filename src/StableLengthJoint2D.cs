/*
 * Once childBody is set, the first physics step creates two empty marker objects at the hinge
 * anchor and connected anchor, parented to this object and to the child so they move with them.
 * Each later step checks the marker distance and, past maxLen, moves the child so the distance is
 * exactly maxLen and stops its velocity. A gizmo line between the markers turns red for a short
 * while after such a correction.
 */
using UnityEngine;

public class StableLengthJoint2D : MonoBehaviour 
{
	public Rigidbody2D	childBody;
	public float		maxLen;
	int _draw;
	GameObject _MyPoint;
	GameObject _OtherPoint;
	/// <summary>
	/// Marker creation must happen once, so this flag is cleared on the first step.
	/// </summary>
	bool	firstIn	=	true;
	public void FixedUpdate()
	{
		if (childBody)
		{
			if(firstIn){
				firstIn = false;
				_MyPoint = new GameObject();
				// The anchor is scaled per axis by this object's lossyScale, so a scale of (2,1)
				// turns anchor (1,1) into an offset of (2,1).
				_MyPoint.transform.position = GetComponent<Rigidbody2D>().position + Product(GetComponent<HingeJoint2D>().anchor,new Vector2(transform.lossyScale.x,transform.lossyScale.y));
				_MyPoint.transform.SetParent(transform);
				_OtherPoint = new GameObject();
				_OtherPoint.transform.position = childBody.position + Product(GetComponent<HingeJoint2D>().connectedAnchor,new Vector2(transform.lossyScale.x,transform.lossyScale.y));
				_OtherPoint.transform.SetParent(childBody.transform);
			}
			HingeJoint2D h = GetComponent<HingeJoint2D>();


			Vector2 vMyPoint = v3_2(_MyPoint.transform.position);
			Vector2 vOtherPoint = v3_2(_OtherPoint.transform.position);
			if ((vMyPoint - vOtherPoint).magnitude > maxLen){

				Vector2 norDirection = (vOtherPoint - vMyPoint).normalized;
				// The child's offset from its marker is kept. With maxLen 2, my point (0,0), other
				// point (3,0) and child at (3.5,0), the child moves to (2.5,0) and its marker to
				// (2,0).
				childBody.position = norDirection * maxLen + vMyPoint - (v3_2(_OtherPoint.transform.position) - childBody.position);
				float a = Vector2.Angle(norDirection,childBody.velocity.normalized);
				Vector2 z = Mathf.Cos(a / 180 * 3.14f) * childBody.velocity.magnitude * norDirection;
				float tempM = childBody.velocity.magnitude;
				childBody.velocity = childBody.velocity - z;
				childBody.velocity = childBody.velocity.normalized * tempM;
				childBody.velocity = Vector2.zero;
				_draw = 30;
			}

		}

	}
	public void Update(){
	}
	Vector2 Product(Vector2 vec1,Vector2 vec2){
		return new Vector2(vec1.x * vec2.x,vec1.y * vec2.y);
	}
	Vector2 v3_2(Vector3 vec3){
		return new Vector2(vec3.x,vec3.y);
	}
	public void OnDrawGizmos(){

		Gizmos.color = Color.green;
		// The counter drops on each gizmo call, so the line stays red for 29 calls after a
		// correction.
		if(--_draw>0){
			Gizmos.color = Color.red;
		}
		if(_MyPoint == null || _OtherPoint == null){
			return;
		}
		Vector2 vMyPoint = v3_2(_MyPoint.transform.position);
		Vector2 vOtherPoint = v3_2(_OtherPoint.transform.position);
		Gizmos.DrawLine(vMyPoint,vOtherPoint);
	}
}
