/*
 * Pulses a sprite's alpha between 0.5 and 1 at speed units per second; at speed 1 each half takes
 * 0.5 s. With once set, the object is destroyed the first time alpha reaches 0.5. A parent sprite
 * or mesh whose alpha is not 1 overrides the pulse with its own alpha.
 */
using UnityEngine;

public class BoardAlphaChanging : MonoBehaviour {

	SpriteRenderer board_sprite=null;
	SpriteRenderer parent_board_sprite=null;
	MeshRenderer parent_mesh=null;
	bool isIncreasing = false;
	float curAlphaValue = 1f;
	
	float parentAlpha = 1f;
	public bool once = false;
	public float speed = 1f;
	void Start () {
		board_sprite = GetComponent<SpriteRenderer>();
		// Reads transform.parent directly, so the object has to have a parent.
		parent_board_sprite = transform.parent.GetComponent<SpriteRenderer>();
		parent_mesh = transform.parent.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (board_sprite == null) 
		{
			return;
		}

		if (isIncreasing) 
		{
			curAlphaValue += speed * Time.deltaTime;

			if(curAlphaValue > 1)
			{
				curAlphaValue = 1;
				isIncreasing = false;
			}
		} else {
			curAlphaValue -= speed * Time.deltaTime;
			
			if (curAlphaValue < 0.5f) 
			{
				curAlphaValue = 0.5f;
				isIncreasing = true;
				if(once)
				{
					Destroy(gameObject);
				}
			}
		}

		// The mesh check comes after the sprite check, so when both parents are faded the mesh
		// alpha wins.
		if (parent_board_sprite != null) {
			if(parent_board_sprite.color.a!=1f){
				curAlphaValue = parent_board_sprite.color.a;
			}
		}
		if (parent_mesh != null) {
			if (parent_mesh.material.color.a != 1f) {
				curAlphaValue = parent_mesh.material.color.a;
			}
		}

		board_sprite.color = new Color (board_sprite.color.r, board_sprite.color.g, board_sprite.color.b, curAlphaValue);
	}
}
