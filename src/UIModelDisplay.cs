/*
 * Pairs a root object with a camera for showing a model in UI; Attach and Detach toggle the root
 * and track that state.
 */
using UnityEngine;

public class UIModelDisplay
{
	public GameObject root;
	public Camera camera;
	public int go_layer;
	public int camera_depth;

	public bool Attached()
	{
		return attach;
	}

	public void Render()
	{
		camera.Render();
	}

	// 需要显示调用Attach
	public void Attach()
	{
		root.SetActive(true);
		attach = true;
	}

	public void Detach()
	{
		root.SetActive(false);
		attach = false;
	}

	private bool attach = false;
}
