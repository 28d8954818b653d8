/*
 * Adds a constant sideways force, left or right by dir, on each physics step unless the game is
 * paused.
 */
using System;
using UnityEngine;

public class RYStringJoint2D : MonoBehaviour
{
	public enum Dir
	{
		left,
		right
	}

	public Dir dir;

	public float angle = 45f;

	private float x1;

	private Rigidbody2D _rigidbody2D;

	private int iComputeFrames = 5;

	/// <summary>
	/// gravityScale becomes cos(angle), and x1 = tan(angle) · mass · gravityScale · −gravity.y,
	/// which equals sin(angle) · mass · −gravity.y; at 45° both trig factors are about 0.707.
	/// </summary>
	private void ComputeAngle()
	{
		float num = angle / 180f * (float)Math.PI;
		_rigidbody2D.gravityScale = Mathf.Cos(num);
		x1 = Mathf.Tan(angle / 180f * (float)Math.PI) * base.GetComponent<Rigidbody2D>().mass * base.GetComponent<Rigidbody2D>().gravityScale * (0f - Physics2D.gravity.y);
	}

	private void Start()
	{
		_rigidbody2D = GetComponent<Rigidbody2D>();
		ComputeAngle();
	}

	public void Update()
	{
		// Recomputes on the first four frames only, as the counter counts down from 5.
		if (--iComputeFrames > 0)
		{
			ComputeAngle();
		}
	}

	public void FixedUpdate()
	{
		if (GameManager.Instance.GameState != GameState.Pause)
		{
			if (dir == Dir.left)
			{
				_rigidbody2D.AddForce(new Vector2(0f - x1, 0f));
			}
			if (dir == Dir.right)
			{
				_rigidbody2D.AddForce(new Vector2(x1, 0f));
			}
		}
	}
}
