/*
 * An empty Unity component whose Start and Update do nothing.
 */
using UnityEngine;

public class Action2111 : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
