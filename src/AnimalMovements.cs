/*
 * Drives one animated animal widget built from NGUI sprites. InitAnimal loads its face data, looks
 * up child transforms and sprites, sizes them and sets their depth, and picks a first walk
 * direction. Each frame, Update runs the face routine for the current stage (normal, scare or
 * laugth), moves the eyes toward any look target, then runs the wander logic. The animal's x is
 * then placed on an arc and tilted to match. Laugh, Scare and LookAt change shared timers and
 * state that these per-frame routines read, and clicks open a speech bubble or request the owning
 * player's info.
 */
using UnityEngine;
using System.Collections;

public class AnimalMovements : MonoBehaviour {

	//UI对象
	Transform m_head;
	Transform m_body;
	Transform m_additions;
	Transform m_eye_left;
	Transform m_eye_right;
	Transform t_left_hand;
	Transform t_right_hand;

	//static sprite
	UISprite m_sprite_glass;
	UISprite m_sprite_hurt_mouth;
	UISprite m_sprite_bundage;
	UISprite m_sprite_bump;
	UISprite m_sprite_tear;
	UISprite m_sprite_head;
	UISprite m_sprite_face;
	UISprite m_sprite_eyebg;
	UISprite m_sprite_body;
	UISprite m_sprite_lefteye;
	UISprite m_sprite_righteye;
	UISprite m_sprite_hit;
	UISprite m_sprite_hit_glass;
	UISprite m_sprite_defence;
	
	public UISprite m_sprite_left_hand;
	public UISprite m_sprite_right_hand;

	DataAnimalFace face_data;
	public int animal_id;
	public int player_id;

	Transform look_target = null;
	Camera _uiCamera = null;

	/// <summary>
	/// Chooses which routine Update runs each frame; laugth and scare each count down and then call
	/// Normal, which returns the stage to normal.
	/// </summary>
	enum animal_face_stage
	{
		normal,
		scare,
		laugth,
	}

	#region 动物动作

	/// <summary>
	/// Random draws are cast straight to this enum, so the member order decides what each number
	/// means: 0 move_left, 1 move_right, 2 stay.
	/// </summary>
	enum MoveState
	{
		move_left,
		move_right,
		stay,
		end,
	}

	#endregion

	animal_face_stage curstate;
	bool increase_head = false;
	
	//2秒钟停止笑声
	const float laugthTime = 2f;
	float restlaugthTime = 3f;
	float headYoffsetMin = -3f;
	float headYoffsetMax = 3f;
	float headSpeed = 10f;
	float curFaceY = 0f;
	//2秒钟停止害怕
	const float hurtTime = 2f;
	float curHurtTime = 0f;
	
	float cur_blink_Interval = 0f;
	const float blink_Interval = 0.1f;
	
	int blink_index = 0;
	
	float cur_blinkTime_Interval = 3f;
	float blinkTime_Interval = 3f;
	int blink_index_max = 1;
	bool increase_blink = true;// 是否向上闭眼睛
	
	float cur_mouthoutTime_Interval = 5f;
	float mouthoutTime_Interval = 5f;
	float cur_mouthout_Interval = 0f;
	const float mouthout_Interval = 0.3f;
	int mouth_index = 0;

	const float lookat_time = 3f;
	/// <summary>
	/// Starts large because InitAnimal makes the UI camera the look target, so the eyes follow the
	/// camera until this runs out or LookAt replaces it.
	/// </summary>
	float cur_lookat_time = 10000f;
	
	const float max_eye_distance = 6f;

	#region 表情动画

	string normal_head_prefix = string.Empty;
	string mouth_out_prefix = string.Empty;

	Vector2 left_eye_originPos = Vector2.zero;
	Vector2 right_eye_originPos = Vector2.zero;

	#endregion

	#region 动物动作

	MoveState eMoveState = MoveState.stay;
	bool isMoving = false;
	float fMovingTime = 0f;
	/// <summary>
	/// Horizontal local limits for wandering; walking past either one ends the current action so a
	/// new one is drawn.
	/// </summary>
	float x_min = -700;
	float x_max = 700;
	public float fMoveSpeed = 1f;

	#endregion

	/// <summary>
	/// Every per-frame routine reads the references and face data set here, so this has to run
	/// before Update can work. body_prefix names the body animation frames, and layer is added to
	/// the depth of each widget.
	/// </summary>
	public void InitAnimal (int id, int layer, float offsetY, string body_prefix, Vector3 body_offset, Vector3 hand_r_offset, int playerID, float move_speed)
	{	
		face_data = TableAnimalFace.Instance.GetData (id);
		animal_id = id;
		player_id = playerID;
		_uiCamera = NGUITools.FindUICamera( );
		m_head = transform.Find(AnimalPathDefines.TRANSFORM_HEAD);
		m_body = transform.Find(AnimalPathDefines.TRANSFORM_BODY);
		m_additions = transform.Find(AnimalPathDefines.TRANSFORM_ADDITIONS);
		m_eye_left = transform.Find(AnimalPathDefines.TRANSFORM_EYE_LEFT);
		m_eye_right = transform.Find(AnimalPathDefines.TRANSFORM_EYE_RIGHT);
		t_left_hand = transform.Find(AnimalPathDefines.TRANSFORM_HAND_LEFT);
		t_right_hand = transform.Find(AnimalPathDefines.TRANSFORM_HAND_RIGHT);
		
		
		m_sprite_head = transform.Find(AnimalPathDefines.SPRITE_HEAD_PATH).GetComponent <UISprite>();
		m_sprite_face = transform.Find(AnimalPathDefines.SPRITE_FACE_PATH).GetComponent <UISprite>();
		m_sprite_eyebg = transform.Find(AnimalPathDefines.SPRITE_BGCOLOR_PATH).GetComponent <UISprite>();
		m_sprite_body = transform.Find(AnimalPathDefines.SPRITE_BODY_PATH).GetComponent <UISprite>();
		m_sprite_hurt_mouth = transform.Find(AnimalPathDefines.SPRITE_HURT_MOUTH_PATH).GetComponent <UISprite>();
		m_sprite_bundage = transform.Find(AnimalPathDefines.SPRITE_BUNDAGE_PATH).GetComponent <UISprite>();
		m_sprite_tear = transform.Find(AnimalPathDefines.SPRITE_TEAR_PATH).GetComponent <UISprite>();
		m_sprite_glass = transform.Find(AnimalPathDefines.SPRITE_GLASS_PATH).GetComponent <UISprite>();
		m_sprite_bump = transform.Find(AnimalPathDefines.SPRITE_HURT_BUMP).GetComponent <UISprite>();
		
		m_sprite_lefteye = transform.Find(AnimalPathDefines.SPRITE_EYE_LEFT).GetComponent <UISprite>();
		m_sprite_righteye = transform.Find(AnimalPathDefines.SPRITE_EYE_RIGHT).GetComponent <UISprite>();
		
		m_sprite_left_hand = transform.Find(AnimalPathDefines.SPRITE_LEFT_HAND_PATH).GetComponent <UISprite>();
		m_sprite_right_hand = transform.Find(AnimalPathDefines.SPRITE_RIGHT_HAND_PATH).GetComponent <UISprite>();

		//标签偏移
		transform.Find ("offset").localPosition = face_data.center_offset + Vector2.up * offsetY;
		transform.Find ("LB_Des").localPosition = face_data.center_offset + Vector2.up * (offsetY + 40);
		transform.Find ("TalkFrame").localPosition = face_data.center_offset + Vector2.up * (offsetY + 20);

		//创建不同的显示效果，脸需要在创建时缓存第一层的各个属性
		UpdateIcon (m_sprite_head,face_data.head_normal,true).enabled = true;
		UpdateIcon (m_sprite_face,face_data.face_normal,false).enabled = false;
		m_sprite_body.enabled = true;
		m_sprite_body.transform.localPosition += body_offset;
		m_sprite_body.GetComponent<UISpriteAnimation>().namePrefix = body_prefix;
		m_sprite_body.GetComponent<UISpriteAnimation>().enabled = true;
		m_sprite_body.spriteName = body_prefix + "_01";
		
		isMoving = true;
		// Only 2 is passed here, so the first action is a walk left or right wherever the draw
		// stays below 2; the index also picks the facing, with x scale -1 for left.
		eMoveState = (MoveState)Util.RandomRange (2);
		// The draw is scaled to tenths of a second, e.g. 37 gives an action of 3.7 seconds.
		fMovingTime = Util.RandomRange (100) / 10f;
		if (eMoveState == MoveState.move_left) {
			transform.Find ("offset").localScale = new Vector3 (-1, 1, 1);
		}
		else if(eMoveState == MoveState.move_right)
		{
			transform.Find ("offset").localScale = new Vector3 (1, 1, 1);
		}
		
		UpdateIcon (m_sprite_hurt_mouth,face_data.addition_hurt_mouth,false,true).enabled = false;
		UpdateIcon (m_sprite_bundage,face_data.addition_hurt_bundage,false).enabled = false;
		UpdateIcon (m_sprite_tear,face_data.addition_tear,false).enabled = false;
		UpdateIcon (m_sprite_glass,face_data.addition_glass_normal,false).enabled = true;
		UpdateIcon (m_sprite_bump,face_data.addition_hurt_bump,false).enabled = false;
		
		//眼睛背景
		UpdateIcon (m_sprite_eyebg, face_data.eye_bg_normal,false).enabled = true;

		UpdateIcon (m_sprite_left_hand, face_data.left_hand,false).enabled = true;
		UpdateIcon (m_sprite_right_hand, face_data.left_hand,false).enabled = true;

		// Each animal gets its own gaps between mouth and blink cycles, so several animals on
		// screen do not animate in step.
		mouthoutTime_Interval = Util.RandomRange (3, 10);
		blinkTime_Interval = Util.RandomRange (3, 10);
		cur_mouthoutTime_Interval = mouthoutTime_Interval;
		cur_blinkTime_Interval = blinkTime_Interval;

		//眼睛对象
		left_eye_originPos = (Vector2)face_data.eye_originPos [0];
		right_eye_originPos = (Vector2)face_data.eye_originPos [1];

		t_left_hand.localPosition = face_data.hand_originPos [0];
		t_right_hand.localPosition = hand_r_offset;
		
		m_eye_left.localPosition = left_eye_originPos;
		m_eye_right.localPosition = right_eye_originPos;
		//对象的ICON BEGIN
		m_sprite_lefteye.spriteName = face_data.eye_icon [0];
		m_sprite_righteye.spriteName = face_data.eye_icon [1];
		
		m_sprite_lefteye.MakePixelPerfect ();
		m_sprite_righteye.MakePixelPerfect ();
		
		// Eye sizes are native pixel sizes times eye_scale, e.g. a 20x24 eye with scale 1.5
		// becomes 30x36; the cast to int truncates.
		m_sprite_lefteye.width = (int)(face_data.eye_scale [0] * m_sprite_lefteye.width);
		m_sprite_lefteye.height = (int)(face_data.eye_scale [0] * m_sprite_lefteye.height);
		m_sprite_righteye.width = (int)(face_data.eye_scale [1] * m_sprite_righteye.width);
		m_sprite_righteye.height = (int)(face_data.eye_scale [1] * m_sprite_righteye.height);

		curstate = animal_face_stage.normal;
		SetDepth (layer);
		
		//获取最大头像帧数
		for(int i = 0; i < 5; i++)
		{
			if(m_sprite_head.atlas.GetSprite(normal_head_prefix + i) == null)
			{
				blink_index_max = i - 1;
				break;
			}
		}

		look_target = _uiCamera.transform;

		fMoveSpeed = move_speed;

		// Clicking the animal shows its speech bubble; clicking the info sprite asks the server
		// for the owner's details.
		UIEventListener.Get(gameObject).onClick = ClickedAnimal;
		UIEventListener.Get(transform.Find("BT_info/SP_info").gameObject).onClick = ClickedInfo;
	}

	void ClickedInfo(GameObject go)
	{
		NetManager.Instance.RequestWatchOtherPlayerInfo (player_id, string.Empty);
	}

	void ClickedAnimal(GameObject go)
	{
		string text = TableMainUIAnimal.Instance.GetTextByID (animal_id);
		Transform talk = transform.Find("TalkFrame");
		talk.GetComponent<TweenAlpha> ().ResetToBeginning();
		talk.GetComponent<TweenAlpha> ().PlayForward();
		talk.GetComponent<TweenScale> ().ResetToBeginning();
		talk.GetComponent<TweenScale> ().PlayForward();
		talk.Find ("LB_Talk").GetComponent<UILabel> ().text = text;

		transform.Find ("BT_info/SP_info").GetComponent<TweenScale> ().ResetToBeginning ();
		transform.Find ("BT_info/SP_info").GetComponent<TweenScale> ().PlayForward ();
		// Cancelling first means each click restarts the full 3 second wait before the bubble
		// hides, instead of stacking several hide calls.
		CancelInvoke ("InvokeTalk");
		Invoke ("InvokeTalk", 3);
	}

	/// <summary>
	/// Plays the bubble and info button tweens in reverse from their start to hide what
	/// ClickedAnimal showed.
	/// </summary>
	void InvokeTalk ()
	{
		Transform talk = transform.Find("TalkFrame");
		talk.GetComponent<TweenAlpha> ().ResetToBeginning();
		talk.GetComponent<TweenAlpha> ().PlayReverse();

		transform.Find ("BT_info/SP_info").GetComponent<TweenScale> ().ResetToBeginning ();
		transform.Find ("BT_info/SP_info").GetComponent<TweenScale> ().PlayReverse ();
	}

	/// <summary>
	/// Adds to each widget's existing depth instead of setting it, so the prefab's relative order
	/// is kept and the whole animal is lifted by one offset; each further call shifts it again.
	/// </summary>
	private void SetDepth(int depth)
	{
		m_sprite_head.depth += depth;
		m_sprite_face.depth += depth;
		m_sprite_body.depth += depth;
		m_sprite_hurt_mouth.depth += depth;
		m_sprite_bundage.depth += depth;
		m_sprite_tear.depth += depth;
		m_sprite_glass.depth += depth;
		m_sprite_bump.depth += depth;
		m_sprite_eyebg.depth += depth;
		
		m_sprite_lefteye.depth += depth;
		m_sprite_righteye.depth += depth;

		m_sprite_left_hand.depth += depth;
		m_sprite_right_hand.depth += depth;

		transform.Find ("LB_Des").GetComponent<UILabel>().depth += depth;
		transform.Find ("LB_Des/Sprite").GetComponent<UISprite>().depth += depth;

		transform.Find ("TalkFrame/LB_Talk").GetComponent<UILabel>().depth += depth;
		transform.Find ("TalkFrame/bg/SP_1").GetComponent<UISprite>().depth += depth;
		transform.Find ("TalkFrame/bg/SP_2").GetComponent<UISprite>().depth += depth;
	}

	/// <summary>
	/// Row 0 of info holds the sprite name, optional row 1 a local x,y offset, and optional row 2
	/// an x,y scale. The head or mouth flag stores the name as the frame prefix for blinking or the
	/// mouth cycle, and then shows frame 0.
	/// </summary>
	private UISprite UpdateIcon(UISprite sp, string[,] info,bool isHead = false,bool isMouth = false)
	{
		Vector2 offset = Vector2.zero;
		Vector2 scale = Vector2.one;
		string name = string.Empty;

		if (info.GetLength (0) >= 2) 
		{
			offset =  new Vector2(Util.ParseFloat(info[1,0]), Util.ParseFloat(info[1,1]));
		}

		if (info.GetLength (0) >= 3) 
		{
			scale = new Vector2(Util.ParseFloat(info[2,0]), Util.ParseFloat(info[2,1]));
		}

		name = info[0,0];
		
		if (isHead) 
		{
			normal_head_prefix = name;
			name += "0";
		}

		if (isMouth) 
		{
			mouth_out_prefix = name;
			name += "0";
		}

		sp.transform.localPosition = offset;
		sp.spriteName = name;
		// Size is reset to the sprite's native size before scaling, e.g. native 40x30 with scale
		// 1.5, 0.5 gives 60x15.
		sp.MakePixelPerfect ();
		sp.width = (int)(sp.width * scale.x);
		sp.height = (int)(sp.height * scale.y);
		
		return sp;
	}

	IEnumerator DelayLaugh()
	{
		// A random delay of up to about a second, e.g. a draw of 13 waits 0.65 s, so animals told
		// to laugh together do not start on the same frame.
		yield return new WaitForSeconds (Util.RandomRange (20) / 20f);
		restlaugthTime = laugthTime;
		increase_head = false;
		curFaceY = 0;
		curstate = animal_face_stage.laugth;
		UpdateIcon (m_sprite_face, face_data.face_laugth,false);
		UpdateIcon (m_sprite_head, face_data.head_laugth,false);
		UpdateIcon (m_sprite_eyebg, face_data.eye_bg_laugth,false);
		m_sprite_hurt_mouth.enabled = false;
		m_sprite_eyebg.color = Color.white;
		m_sprite_lefteye.enabled = true;
		m_sprite_righteye.enabled = true;
	}

	public void Laugh()
	{
		StartCoroutine (DelayLaugh ());
	}

	/// <summary>
	/// Puts the face back in the normal stage and restarts the mouth timer from its full interval.
	/// Eye scales return to 1 after Scare.
	/// </summary>
	public void Normal()
	{
		curstate = animal_face_stage.normal;
		UpdateIcon (m_sprite_face, face_data.face_normal,false);
		UpdateIcon (m_sprite_head, face_data.head_normal,true);
		UpdateIcon (m_sprite_eyebg, face_data.eye_bg_normal,false);

		m_sprite_lefteye.transform.localScale = Vector3.one;
		m_sprite_righteye.transform.localScale = Vector3.one;

		cur_mouthoutTime_Interval = mouthoutTime_Interval;
		cur_mouthout_Interval = 0f;
	}

	IEnumerator DisableOnHit(float recoveryTime)
	{
		yield return new WaitForSeconds (recoveryTime);
		m_sprite_hit.enabled = false;
		m_sprite_hit_glass.enabled = false;
		m_sprite_left_hand.enabled = true;
		m_sprite_right_hand.enabled = true;
		m_body.gameObject.SetActive (true);
		m_head.gameObject.SetActive (true);
	}

	/// <summary>
	/// Shrinks the eyes to 75% and starts the 2 second timer that UpdateHurt counts down before
	/// calling Normal.
	/// </summary>
	public void Scare()
	{
		curstate = animal_face_stage.scare;
		UpdateIcon (m_sprite_face, face_data.face_hurt,false);
		UpdateIcon (m_sprite_head, face_data.head_hurt,false);
		UpdateIcon (m_sprite_eyebg, face_data.eye_bg_scared,false);
		m_sprite_lefteye.transform.localScale = Vector3.one * 0.75f;
		m_sprite_righteye.transform.localScale = Vector3.one * 0.75f;
		m_sprite_hurt_mouth.enabled = false;
		curHurtTime = hurtTime;
	}

	/// <summary>
	/// Points the eyes at target for lookat_time seconds; UpdateEyes clears the target when the
	/// time runs out.
	/// </summary>
	public void LookAt(Transform target)
	{
		look_target = target;
		cur_lookat_time = lookat_time;
	}

	void Update()
	{
		switch (curstate) {
		case animal_face_stage.laugth:
			UpdateLaugth ();
			break;
		case animal_face_stage.scare:
			UpdateHurt ();
			break;
		case animal_face_stage.normal:
			UpdateNormal ();
			break;
		}

		UpdateEyes ();
		UpdateMove ();


		float x = transform.localPosition.x;
		// Bends the path onto a circle of radius 1800 whose top is at y 0: x 0 gives y 0, and x
		// 700 gives about 1658 - 1800 = -142.
		float y = Mathf.Sqrt (3240 * 1000 - x * x) - 1800;

		// Tilts the animal to follow the arc, e.g. x 700 gives about -26.9 degrees and x -700
		// about +26.9.
		float angle = x / -26f;
		transform.localEulerAngles = Vector3.forward * angle;

		transform.localPosition = new Vector3 (x, y, 0);
	}

	/// <summary>
	/// Bobs the head for laugthTime seconds, then resets the head and calls Normal.
	/// </summary>
	void UpdateLaugth()
	{
		if (restlaugthTime > 0) {
			restlaugthTime -= Time.deltaTime;
			if(restlaugthTime <= 0)
			{
				restlaugthTime = laugthTime;
				increase_head = false;
				m_head.localPosition = Vector2.zero;

				Normal();
			}
			
			//让动物笑的前后摇
			if (!increase_head) {
				if (curFaceY > headYoffsetMin) {
					curFaceY -= Time.deltaTime * headSpeed;
					if (curFaceY <= headYoffsetMin)
					{
						curFaceY = headYoffsetMin;
						increase_head = !increase_head;
					}
				}
			} else {
				if (curFaceY < headYoffsetMax)
				{
					curFaceY += Time.deltaTime * headSpeed;
					if (curFaceY >= headYoffsetMax)
					{
						curFaceY = headYoffsetMax;
						increase_head = !increase_head;
					}
				}
			}

			m_head.localPosition = Vector2.up * curFaceY;
		}

	}

	/// <summary>
	/// While the scare timer runs, the out mouth is kept hidden. When it ends, the timer is reset
	/// and the face returns to normal.
	/// </summary>
	void UpdateHurt()
	{
		if (curHurtTime > 0) {
			curHurtTime -= Time.deltaTime;
			
			if(m_sprite_hurt_mouth.enabled)
			{
				m_sprite_hurt_mouth.enabled = false;
			}
			
			if(curHurtTime <= 0)
			{
				curHurtTime = hurtTime;
				Normal();
			}
		}
	}

	/// <summary>
	/// Runs three independent timers in the normal stage: the head's rotation eases back to zero,
	/// the mouth pokes out now and then, and the eyes blink, and the head also keeps bobbing.
	/// </summary>
	void UpdateNormal()
	{
		if (m_head.localPosition != Vector3.zero){
			m_head.localPosition = Vector3.Lerp (m_head.localPosition, Vector3.zero, Time.deltaTime);
		}
		if (m_head.localEulerAngles != Vector3.zero)
		{
			m_head.localEulerAngles = new Vector3(0,0, Mathf.LerpAngle (m_head.localEulerAngles.z, 0 , Time.deltaTime));
		}
		// When the long gap runs out, the mouth sequence is started by setting its 0.3 s step
		// timer.
		if (cur_mouthoutTime_Interval > 0) 
		{
			cur_mouthoutTime_Interval -= Time.deltaTime;
			if(cur_mouthoutTime_Interval <= 0)
			{
				cur_mouthoutTime_Interval = mouthoutTime_Interval;
				cur_mouthout_Interval = mouthout_Interval;
			}
		}
		
		if (cur_mouthout_Interval > 0)
		{
			cur_mouthout_Interval -= Time.deltaTime;
			if(cur_mouthout_Interval <= 0)
			{
				// Each 0.3 s step advances the mouth frame: index 1 shows prefix1; reaching 2
				// wraps to 0, hides the sprite and stops the sequence until the next gap ends.
				++ mouth_index;
				if(mouth_index == 2)
				{
					mouth_index = 0;
					cur_mouthout_Interval = 0;
					m_sprite_hurt_mouth.enabled = false;
				}
				else
				{
					m_sprite_hurt_mouth.enabled = true;
					cur_mouthout_Interval = mouthout_Interval;
				}
				
				m_sprite_hurt_mouth.spriteName = mouth_out_prefix + mouth_index;
			}
		}
		
		if (cur_blinkTime_Interval > 0) 
		{
			cur_blinkTime_Interval -= Time.deltaTime;
			if(cur_blinkTime_Interval <= 0)
			{
				cur_blinkTime_Interval = blinkTime_Interval;
				cur_blink_Interval = blink_Interval;
			}
		}
		
		// A blink steps the head frame up every 0.1 s to blink_index_max, then back down. With a
		// max of 2 the frames go 1, 2, 1, 0, and the step that would reach -1 clamps to 0 and
		// stops.
		if (cur_blink_Interval > 0)
		{
			cur_blink_Interval -= Time.deltaTime;
			if(cur_blink_Interval <= 0)
			{
				if(increase_blink)
				{
					++ blink_index;
					if(blink_index == blink_index_max)
					{
						increase_blink = false;
					}
					
					cur_blink_Interval = blink_Interval;
				}
				else
				{
					-- blink_index;
					if(blink_index < 0)
					{
						blink_index = 0;
						cur_blink_Interval = 0;
						increase_blink = true;
					}
					else
					{
						cur_blink_Interval = blink_Interval;
					}
				}
				
				m_sprite_head.spriteName = normal_head_prefix + blink_index;
			}
		}
		
		//正常效果
		//让动物笑的前后摇
		if (!increase_head) {
			if (curFaceY > headYoffsetMin) {
				curFaceY -= Time.deltaTime * headSpeed;
				if (curFaceY <= headYoffsetMin)
				{
					curFaceY = headYoffsetMin;
					increase_head = !increase_head;
				}
			}
		} else {
			if (curFaceY < headYoffsetMax)
			{
				curFaceY += Time.deltaTime * headSpeed;
				if (curFaceY >= headYoffsetMax)
				{
					curFaceY = headYoffsetMax;
					increase_head = !increase_head;
				}
			}
		}
		
		m_head.localPosition = Vector2.up * curFaceY;
	}

	void UpdateEyes()
	{
		// Eyes move only while a target is set and time remains; when the time ends, the eyes go
		// back to their origins and the timer resets to lookat_time.
		if (look_target != null && cur_lookat_time > 0) {
			cur_lookat_time -= Time.deltaTime;
			if(cur_lookat_time <= 0)
			{
				//结束看的情况
				cur_lookat_time = lookat_time;
				look_target = null;
				m_eye_left.localPosition = left_eye_originPos;
				m_eye_right.localPosition = right_eye_originPos;
			}
			else
			{
				// The world space direction from eye to target is cut to length 6 and multiplied
				// by 3, so each eye moves at most 18 local units from its origin; z is dropped in
				// the conversion to Vector2.
				Vector2 dir = look_target.position - m_eye_left.position;
				m_eye_left.localPosition = left_eye_originPos + Vector2.ClampMagnitude(dir, max_eye_distance) * 3;
			
			
				dir = look_target.position - m_eye_right.position;
				m_eye_right.localPosition = right_eye_originPos + Vector2.ClampMagnitude(dir, max_eye_distance) * 3;
			}
		} else if(look_target == null && cur_lookat_time > 0){
			cur_lookat_time = 0;
			m_eye_left.localPosition = left_eye_originPos;
			m_eye_right.localPosition = right_eye_originPos;
		}
	}

	/// <summary>
	/// When no action is running, a new one is drawn: a direction or a stay, a duration, and a 10%
	/// chance each to laugh or be scared. The running action then ends when its time runs out or an
	/// x limit is passed.
	/// </summary>
	void UpdateMove()
	{
		if (!isMoving) {
			isMoving = true;
			eMoveState = (MoveState)Util.RandomRange (3);
			fMovingTime = Util.RandomRange (100) / 10f;
			if (eMoveState == MoveState.move_left) {
				transform.Find ("offset").localScale = new Vector3 (-1, 1, 1);
			}
			else if(eMoveState == MoveState.move_right)
			{
				transform.Find ("offset").localScale = new Vector3 (1, 1, 1);
			}

			if(eMoveState == MoveState.stay)
			{
				string anim_name = m_sprite_body.GetComponent<UISprite>().spriteName;
				// Stopping the animation leaves the body on a fixed frame: the last two characters
				// are replaced, e.g. cat_05 becomes cat_01, or the 02 frame for animal 10001.
				string stay_name = animal_id == 10001 ? "02" : "01";
				m_sprite_body.GetComponent<UISprite>().spriteName = anim_name.Substring(0, anim_name.Length - 2) + stay_name;
				m_sprite_body.GetComponent<UISpriteAnimation>().enabled = false;
			}
			else
			{
				m_sprite_body.GetComponent<UISpriteAnimation>().enabled = true;
			}

			// Draws below 10 make the animal laugh and draws from 10 to 19 scare it; the rest
			// leave the face alone.
			int r = Util.RandomRange (100);
			if(r < 10)
			{
				Laugh ();
			}
			else if(r < 20)
			{
				Scare ();
			}
		}
		// If fMovingTime is drawn as 0, it never counts down, and the action only ends when an
		// edge is reached. A stay action with 0 time ends on its first frame.
		if (fMovingTime > 0 || eMoveState == MoveState.stay) {
			fMovingTime -= Time.deltaTime;
			if (fMovingTime <= 0) {
				isMoving = false;
				return;
			}
		}
		
		bool entered = true;
		
		// Staying moves nothing; walking moves at fMoveSpeed local units per second along x.
		if (eMoveState == MoveState.stay) {
			
		} else if (eMoveState == MoveState.move_left && entered) {
			transform.localPosition += Time.deltaTime * Vector3.left * fMoveSpeed;
			if(transform.localPosition.x < x_min)
			{
				isMoving = false;
				return;
			}
		} else if (eMoveState == MoveState.move_right && entered) {
			transform.localPosition += Time.deltaTime * Vector3.right * fMoveSpeed;
			if(transform.localPosition.x > x_max)
			{
				isMoving = false;
				return;
			}
		}
	}
}
