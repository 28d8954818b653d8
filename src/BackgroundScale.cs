/*
 * Moves a background with the main camera at move_rate of its offset from (12, 10, -10), for
 * parallax, and keeps z at 1. It also scales the background from ScaleKey at the camera's MinSize
 * to 1 at MaxSize.
 */
using UnityEngine;

public class BackgroundScale : MonoBehaviour {
	Camera _main_camera;
	public Vector3 initPos;
	Vector3 TragetPos;
	float PosTimer;//定时器
	Vector3 TragetScale;
	float ScaTimer;//定时器
	//水平上移动东西速度和摄像机速度的比值
	public float move_rate = 0.6f;
	public float ScaleKey=0.75f;
	void Awake()
	{
		_main_camera = Camera.main;
	}

	void LateUpdate()
	{
		if (_main_camera != null)
		{
			if(move_rate != 0)
			{
				Vector3 target_pos = initPos + (_main_camera.transform.localPosition - new Vector3(12, 10, -10)) * move_rate;
				target_pos.z = 1f;
				//移动到目的地	
				transform.position = target_pos;
				TragetPos=target_pos;
			}
			Vector3 target_sca = Vector3.one * ((_main_camera.orthographicSize - CameraManager.Instance.MinSize) * ( 1- ScaleKey) / (CameraManager.Instance.MaxSize - CameraManager.Instance.MinSize) + ScaleKey);
			// unscaledDeltaTime keeps the zoom easing running while the game's time scale is
			// changed.
			transform.localScale=Vector3.Lerp(transform.localScale,target_sca,Time.unscaledDeltaTime*15);
		}
		else
		{
			// The camera is looked up again each frame until one is found.
			_main_camera = Camera.main;
		}
	}
}
