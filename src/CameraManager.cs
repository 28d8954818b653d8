/*
 * Runs the battle camera in LateUpdate once Init has been called. Each frame CheckState maps
 * GameManager.Instance.GameState, and any monster being looked at, to a CameraState, and that
 * state's Update method sets the camera's local position and orthographic size. ChangeCameraState
 * zeroes _stateTimer and saves the current size and position in _lastSize, _lastPosX and
 * _lastPosY, so each state moves from that saved value toward its target with progress _stateTimer
 * over a transition time. Earlier in the same frame, LateUpdate handles the bullet-time time
 * scale, a curve-driven shake of the parent and a queue of transforms to look at. FormationDestory
 * ends the battle through GameManager.OnVictory or OnGameOver.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {
    public float _startAnimationTime1 = 1.5f;
    public float _startAnimationTime2 = 2.0f;
    public float _startAnimationTime3 = 2.5f;
    /// <summary>
    /// The setter stores the raw value and every get passes it through Util.GetMonkeyWorldY again,
    /// so reading the property need not give back what was set. The other height and border
    /// properties below work the same way with their own converter.
    /// </summary>
    private float _staticHeight = 5;
    public float StaticHeight {
        get {
            return Util.GetMonkeyWorldY(_staticHeight);
        }
        set {
            _staticHeight = value;
        }
    }
    private float offsetRate = 1f;
    private float _staticHeightFar = 10;
    public float StaticHeightFar {
        get {
            return Util.GetMonkeyWorldY(_staticHeightFar);
        }
        set {
            _staticHeightFar = value;
        }
    }

    /// <summary>
    /// Size limits are stored raw and multiplied by GameDefines.WorldSizeCoe on each read. MinSize
    /// is the zoomed-in size used while waiting for input and during transitions. MaxSize is the
    /// zoomed-out size used while pulling and at the start of the opening animation.
    /// </summary>
    private float _maxSize = 28;
    public float MaxSize {
        get {
            return _maxSize * GameDefines.WorldSizeCoe;
        }
        set {
            _maxSize = value;
        }
    }
    private float _minSize = 16;
    public float MinSize {
        get {
            return _minSize * GameDefines.WorldSizeCoe;
        }
        set {
            _minSize = value;
        }
    }

    /// <summary>
    /// The near borders are the usual X targets for the left and right sides. The Far pair is where
    /// the pulling states move to and the edge that narrow screens blend toward.
    /// </summary>
    private float _leftBorder = 11.8f;
    public float LeftBorder {
        get {
            return Util.GetMonkeyWorldX(_leftBorder);
        }
        set {
            _leftBorder = value;
        }
    }
    private float _rightBorder = 42;
    public float RightBorder {
        get {
            return Util.GetMonkeyWorldX(_rightBorder);
        }
        set {
            _rightBorder = value;
        }
    }
    private float _leftBorderFar = 22;
    public float LeftBorderFar {
        get {
            return Util.GetMonkeyWorldX(_leftBorderFar);
        }
        set {
            _leftBorderFar = value;
        }
    }
    private float _rightBorderFar = 33.7f;
    public float RightBorderFar {
        get {
            return Util.GetMonkeyWorldX(_rightBorderFar);
        }
        set {
            _rightBorderFar = value;
        }
    }


    /// <summary>
    /// Durations in seconds. Each one is the divisor of _stateTimer in the matching state, so the
    /// progress reaches 1 when the timer equals the duration.
    /// </summary>
    public float _PollTransitionTime = 2;
    public float _StoneMovingTransitionTime = 1.5f;
    public float _waitForInputTransitionTime = 1.0f;
    public float _invisiableTransitionTime = 1.0f;
    private float _fireRainTransitionTime = 0.5f;
    private float _fireWaitTime = 2f;
    /// <summary>
    /// Wait-for-input size and height. Init starts them at MinSize and StaticHeight, and
    /// SetWaitForInputSize then moves them toward TargetSize and TargetHight over
    /// GameDefines.Camera_Size_Change_Time.
    /// </summary>
    private float _waitForInputSize;
    private float _waitForInputHight;
    public float _lookAtMonsTransitionTime = 0.5f;
    private float _lookAtMonsSize = 10;
    public float LookAtMonsSize {
        get {
            return _lookAtMonsSize * GameDefines.WorldSizeCoe;
        }
        set {
            _lookAtMonsSize = value;
        }
    }
    public float _formationDestoryAnimationTime = 1.0f;
    /// <summary>
    /// Raw start pose for the opening animation. InitPos1 converts x and y on every read and keeps
    /// z.
    /// </summary>
    Vector3 InitPos = new Vector3(28, 10, -10);
    public Vector3 InitPos1 {
        get {
            return new Vector3(Util.GetMonkeyWorldX(InitPos.x), Util.GetMonkeyWorldY(InitPos.y), InitPos.z);
        }
    }
    [HideInInspector]
    public bool _lockWeaponFlyCam = true;
    /// <summary>
    /// A negative value means bullet time is off. GoToBulletTime sets it to bulletFreams, and
    /// LateUpdate then subtracts Time.deltaTime each frame until it drops below zero.
    /// </summary>
    [HideInInspector]
    public float _bulletTime = -1;
    /// <summary>
    /// Starts above 1 so the shake step in LateUpdate, which only runs while this is below 1, stays
    /// idle until ShakeCamera resets it to 0.
    /// </summary>
    private float _shakeCameratime = 100;
    public AnimationCurve shakeCameraCurve;
	private Camera _camera;
    public Camera MainCamera {
		get {
			return _camera;
		}
	}

    /// <summary>
    /// FIFO queue of transforms to look at. LateUpdate takes the first entry whenever
    /// _checkLookListTimer has run out and then waits GameDefines._lookAtMonsTime before taking the
    /// next.
    /// </summary>
    public List<Transform> _lookAtList = new List<Transform>();

    private static CameraManager _instance;
    /// <summary>
    /// Looked up lazily and cached. A component that gets added here still needs Init before its
    /// LateUpdate does anything.
    /// </summary>
    public static CameraManager Instance {
		get {
			if (!_instance)
            {
				_instance = FindObjectOfType(typeof(CameraManager)) as CameraManager;
                if (!_instance) {
                    //如果场景当中没有挂载CameraManager脚本的摄像机，
                    //就自动为场景当中的主摄像机挂载CameraManager脚本，
                    _instance = Camera.main.gameObject.AddComponent(typeof(CameraManager)) as CameraManager;
				}
			}
			return _instance;
		}
	}

    /// <summary>
    /// While bullet time runs, Time.timeScale is set to this every frame unless
    /// GameConfige.TIME_SCALE_ALWAYS_1 is set.
    /// </summary>
    public float bulletTimeScale = 0.3f;
    public float bulletFreams = 10;
    /// <summary>
    /// 摄像机的状态计时器
    /// </summary>
    private float _stateTimer;
    /// <summary>
    /// 上一帧石头的位置
    /// </summary>
    private float _lastWeaponPosX;

    /// <summary>
    /// 震动时的原始高度
    /// </summary>
    private float _shakeHeight;

    /// <summary>
    /// 镜头状态切换时的摄像机距离
    /// </summary>
    private float _lastSize;
    /// <summary>
    /// 镜头状态切换时的摄像机X坐标
    /// </summary>
    private float _lastPosX;
    /// <summary>
    /// 镜头状态切换时的摄像机Y坐标
    /// </summary>
    private float _lastPosY;

    [HideInInspector]
    public Transform _lookAtMons;
    private Transform _lastLookAtMons;
    private float _lookAtMonsTimer;
    private float _checkLookListTimer;

    /// <summary>
    /// 摄像机在各个状态之间的变化有一个渐变的过程，在这个过程中应该有一个状态来记录自己
    /// </summary>
    private CameraState _cameraState;

    private Camera _particleCamera;

    /// <summary>
    /// Ramp countdown for the time scale. LateUpdate decrements rest by one per unpaused frame and
    /// sets the scale to Lerp(0.01, 1, (target - rest) / target). With target 10 and rest 5 the
    /// scale is 0.505, and at 0 it is reset to 1.
    /// </summary>
    private int restChangedBulletFrames;
     private int targetChangedBulletFrames;
    /// <summary>
    /// Latch shared by both pulling states, so the pull-back keeps going once the arm threshold has
    /// been crossed.
    /// </summary>
    private bool startPolling;
    /// <summary>
    /// Set once the FormationDestory camera move reaches its target.
    /// </summary>
    private bool _isBattleFinish;

    /// <summary>
    /// The goal of the size transition started by SetWaitForInputSize. It is meaningful only while
    /// cameraSizeTimer is above zero.
    /// </summary>
    private float TargetSize = -1;
    private float cameraSizeTimer;
    private float TargetHight;

    /// <summary>
    /// Stays false until Init runs. Until then LateUpdate returns at once, so nothing uses the
    /// uninitialised _camera.
    /// </summary>
    private bool OPEN_COMPONENT;

    // ------------------------------FUNCTIONS----------------------------------
    Transform ButtomLeft_Point;
    /// <summary>
    /// Must run before the first useful LateUpdate. It also puts the camera at StaticHeight and
    /// fully zoomed out, which is where the opening animation begins.
    /// </summary>
    public void Init() {
        OPEN_COMPONENT=true;
        UIRoot uiRoot = UIFactory.Instance.root.GetComponent<UIRoot>();
        ButtomLeft_Point=  GameObject.Find("UIRoot/newbee_lb_point").transform;
        offsetRate=Mathf.Abs(ButtomLeft_Point.position.y);
        // The wait-for-input size and height start at the zoomed-in values, and
        // SetWaitForInputSize later moves them from there.
        _waitForInputSize=MinSize;
        _waitForInputHight=StaticHeight;
        Vector3 tmpp= transform.localPosition;
        tmpp.y=StaticHeight;
        transform.localPosition=tmpp;

        // _camera is used by every state method and by ChangeCameraState's snapshot, so it has to
        // be set before any state runs.
        _camera = GetComponent<Camera>();
        _camera.orthographicSize = MaxSize;

        // The particle camera is optional. When it is found, LateUpdate copies the main camera's
        // orthographic size to it each frame.
        Transform particleCameraTransform = transform.Find("particleCamera");
        if (particleCameraTransform != null)
        {
            _particleCamera = particleCameraTransform.GetComponent<Camera>();
        }

        // The property setter stores the raw value, which is converted again on each read.
        if (!GameConfige._isClient)
        {
            RightBorderFar = 33.7f;
        }
        // When the stage's play_start_animation is not 1, all three phase times become 0.
        // UpdateStartAnimation then skips to OnGameStart on its first frame, because _stateTimer
        // is already at least 0 + 0 + 0 after one increment.
        if(GameConfige.stageID>0){
            bool playAni= TableStage.Instance.GetData(GameConfige.stageID).play_start_animation==1;
            if(playAni==false) {
                _startAnimationTime1=_startAnimationTime2=_startAnimationTime3=0;
            }
        }
    }

    void LateUpdate() {
        if(OPEN_COMPONENT==false) {
            return;
        }

        // Progress is (T - remaining) / T: with T = 0.5 and 0.4 left it is 0.2. The start argument
        // is the value already moved on earlier frames, so the step uses the current value rather
        // than a fixed start.
        if (cameraSizeTimer > 0) {
            cameraSizeTimer -= Time.deltaTime;
            _waitForInputSize = Util.LerpEaseIn(_waitForInputSize, TargetSize, (GameDefines.Camera_Size_Change_Time - cameraSizeTimer) / GameDefines.Camera_Size_Change_Time);
            _waitForInputHight = Util.LerpEaseIn(_waitForInputHight, TargetHight, (GameDefines.Camera_Size_Change_Time - cameraSizeTimer) / GameDefines.Camera_Size_Change_Time);
        }
        // Scales the physics step with the time scale; at 0.3 it becomes 0.003. It is skipped at
        // time scale 0 so fixedDeltaTime is never set to 0.
        if (Time.timeScale!=0) {
            Time.fixedDeltaTime = 0.01f * Time.timeScale;
        }
        // The two time-scale blocks run before the pause check but do nothing while paused, so
        // pausing freezes their countdowns.
        if(restChangedBulletFrames > 0 && GameManager.Instance.GameState != GameState.Pause) {
            --restChangedBulletFrames;
            if(restChangedBulletFrames == 0) {
                GameRoot.SetTimeScale(1f);
            }
            else {
                GameRoot.SetTimeScale(Mathf.Lerp(0.01f, 1, (float)(targetChangedBulletFrames - restChangedBulletFrames) / targetChangedBulletFrames));
            }
        }
        // _bulletTime counts down in scaled seconds. With bulletFreams 10 and a time scale of 0.3
        // it lasts about 33 real seconds.
        if (_bulletTime >= 0 && GameManager.Instance.GameState != GameState.Pause) {
            _bulletTime -= Time.deltaTime;
            if (_bulletTime < 0) {
                GameRoot.SetTimeScale(1);
            }
            else {
                Time.timeScale = GameConfige.TIME_SCALE_ALWAYS_1 ? 1 : bulletTimeScale;
            }
        }
        // While paused the frame stops here, so the shake, the look queue, state changes and
        // camera motion all wait.
        if (GameManager.Instance.GameState == GameState.Pause) {
            return;
        }
        // Sets the parent's Y to the curve value times WorldSizeCoe, not an offset, for the first
        // second of scaled time after ShakeCamera.
        if (_shakeCameratime < 1) {
            _shakeCameratime += Time.deltaTime;
            Vector3 pos = transform.parent.position;
            pos.y =shakeCameraCurve.Evaluate(_shakeCameratime)*GameDefines.WorldSizeCoe;
            transform.parent.position = pos;
        }

        // Each queued entry needs an ATKAndDamage component; its body transform becomes the
        // look-at target through SetLookAtPos.
        if(_checkLookListTimer <= 0) {
            if(_lookAtList.Count != 0)
            {
                _lookAtList[0].GetComponent<ATKAndDamage>().CheckWhenCameraLookAt();
                SetLookAtPos(_lookAtList[0].GetComponent<ATKAndDamage>().GetBodyTrans());
                _lookAtList.RemoveAt(0);
                _checkLookListTimer = GameDefines._lookAtMonsTime;
            }
        }
        else {
            _checkLookListTimer -= Time.deltaTime;
        }

        // Runs before the dispatch below, so a state change and its snapshot take effect in the
        // same frame as the first update of the new state.
        CheckState();

        if (_cameraState == CameraState.LeftPullingStone)
        {
            // Pull-back starts once the arm scale passes 1, and after that startPolling keeps it
            // going even if the scale drops again. The flag is cleared once neither pulling state
            // is active.
            if(_手指到动物长度大于阈值允许镜头移() || startPolling) {
                startPolling = true;
                UpdatePlayerPullingStone();
            }
        } else if (_cameraState != CameraState.RightPullingStone) {
            startPolling = false;
        }
        if (_cameraState == CameraState.RightPullingStone)
        {
            if(_手指到动物长度大于阈值允许镜头移() || startPolling) {
                startPolling = true;
                UpdateEnemyPullingStone();
            }
        } else if (_cameraState != CameraState.LeftPullingStone) {
            startPolling = false;
        }
        // The pulling states are handled above. NULL and any state not listed leave the camera
        // where it is.
        if (_cameraState == CameraState.PlayStartAnimation)
        {
            UpdateStartAnimation();
        }
        else if (_cameraState == CameraState.StoneMoving)
        {
            UpdateStoneMoving();
        }
        else if (_cameraState == CameraState.WaitForLeftInput)
        {
            UpdateWaitForPlayerInput();
        }
        else if (_cameraState == CameraState.WaitForRightInput)
        {
            UpdateWaitForEnemyInput();
        }
        else if (_cameraState == CameraState.LookAtMons)
        {
            UpdateLookAtMons();
        }
        else if (_cameraState == CameraState.InvisiableTransition)
        {
            UpdateInvisiableTransition();
        }
        else if (_cameraState == CameraState.FireRainTransition)
        {
            UpdateFireRainTransition();
        }
        else if (_cameraState == CameraState.AnimalsLaugh) {
            UpdateAnimalsLaugh();
        }
        else if (_cameraState == CameraState.FormationDestory) {
            UpdateFormationDestory();
        }
        else if (_cameraState == CameraState.PlayingPvPBattleInfo) {
            UpdatePlayingPvPBattleInfo();
        }
        // Runs after the state update, so the particle camera gets this frame's size.
        if(_particleCamera != null) {
            _particleCamera.orthographicSize = _camera.orthographicSize;
        }
    }

    /// <summary>
    /// Keeps advancing _stateTimer past the transition time. The result check therefore keeps
    /// matching on every frame after it first passes, for as long as this state lasts.
    /// </summary>
    void UpdateFormationDestory() {
        _stateTimer += Time.deltaTime;
        //相机在战斗结束后移动到Battlefield中间
        float borderX = RightBorder;
        // When the left side wins the camera moves to RightBorder; otherwise it moves to
        // LeftBorder.
        if (!GameManager.Instance.isLeftWinGame) {
            borderX = LeftBorder;
        }
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, _waitForInputSize, _stateTimer / (float)(_waitForInputTransitionTime));
        float posX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / (float)(_waitForInputTransitionTime));
        float posY = Util.LerpEaseIn(_lastPosY, _waitForInputHight, _stateTimer / (float)(_waitForInputTransitionTime));
        transform.localPosition = new Vector3(posX, posY, -10);

        // Both branches set _formationDestoryAnimationTime to 0, so the result check below passes
        // in the same frame the camera arrives.
        if (_stateTimer >= _waitForInputTransitionTime)
        {
            if (!_isBattleFinish)
            {
                //相机到位后播放死亡动画
                if (!GameConfige._isPVP)
                {
                    _formationDestoryAnimationTime = 0;
                }
                else
                {
                    _formationDestoryAnimationTime = 0;
                }
            }
            _isBattleFinish = true;
        }
        if (_stateTimer >= _waitForInputTransitionTime + _formationDestoryAnimationTime)
        {
            Util.WriteFileAppend("BattleExceptionLog", "battle_exception_log.txt", string.Format("FormationDestoryOver, result:{0}, name:{1}", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm"), PlayerData.Instance.Name));
            if (GameConfige._isPVP && !GameConfige.isReplay)
            {
                // Without AI, the client wins when the left side won, and the other side wins when
                // the right side won. With AI, the player wins when left won and
                // _isPlayWithAIAtLeft is set, or when right won and it is not set.
                bool isWin = (!GameConfige._isPlayWithAI && ((GameManager.Instance.isLeftWinGame && GameConfige._isClient) || (!GameManager.Instance.isLeftWinGame && !GameConfige._isClient)))
                    || (GameConfige._isPlayWithAI && (GameManager.Instance.isLeftWinGame && GameConfige._isPlayWithAIAtLeft || !GameManager.Instance.isLeftWinGame && !GameConfige._isPlayWithAIAtLeft));
                if (isWin)
                {
                    Util.WriteFileAppend("BattleExceptionLog", "battle_exception_log.txt", string.Format("GoToOnVic, result:{0}, name:{1}", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm"), PlayerData.Instance.Name));
                    GameManager.Instance.OnVictory();
                }
                else
                {
                    Util.WriteFileAppend("BattleExceptionLog", "battle_exception_log.txt", string.Format("GoToOnGameOver, result:{0}, name:{1}", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm"), PlayerData.Instance.Name));
                    GameManager.Instance.OnGameOver();
                }
            }
            else if (!GameConfige._isPVP)
            {
                // Outside PVP the left side counts as the player. A PVP replay takes neither
                // branch, so the battle result is not reported from here.
                if (GameManager.Instance.isLeftWinGame)
                {
                    GameManager.Instance.OnVictory();
                }
                else
                {
                    GameManager.Instance.OnGameOver();
                }
            }
        }
    }

    /// <summary>
    /// Advances only until GameDefines.animalsLaughTime. After that the method does nothing, and it
    /// sets GameState to StoneFlying once, on the frame the time is reached.
    /// </summary>
    void UpdateAnimalsLaugh() {
        if (_stateTimer < GameDefines.animalsLaughTime)
        {
            if (!GameManager.Instance.teachMode)
            {
                _stateTimer += Time.deltaTime;
            }
            else
            {
                _stateTimer += Time.unscaledDeltaTime;
            }
            _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MinSize, _stateTimer / GameDefines.animalsLaughTime);
            float borderX = RightBorder;
            // An odd Turns count targets LeftBorder. The invisible transition uses the opposite
            // parity.
            if (GameManager.Instance.Turns % 2 != 0)
            {
                borderX = LeftBorder;
            }
            float posY = Util.LerpEaseIn(_lastPosY, StaticHeight, _stateTimer / GameDefines.animalsLaughTime);
            borderX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / GameDefines.animalsLaughTime);
            transform.localPosition = new Vector3(borderX, posY, -10);
            if (_stateTimer >= GameDefines.animalsLaughTime)
            {
                GameManager.Instance.GameState = GameState.StoneFlying;
            }
        }
    }

    /// <summary>
    /// _lookAtMonsTimer always counts scaled time and ends the look after
    /// GameDefines._lookAtMonsTime. _stateTimer only drives the easing. It needs _lookAtMons to be
    /// non-null, which CheckState ensures before it enters this state.
    /// </summary>
    void UpdateLookAtMons() {
        _lookAtMonsTimer += Time.deltaTime;
        if (!GameManager.Instance.teachMode)
        {
            _stateTimer += Time.deltaTime;
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头向生物移动
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, LookAtMonsSize, _stateTimer / _lookAtMonsTransitionTime);
        // Y is kept at or above 16.65, a raw value that is not converted.
        float posY = Mathf.Max(16.65f, Util.LerpEaseIn(_lastPosY, _lookAtMons.position.y, _stateTimer / _lookAtMonsTransitionTime));
        float posX = Util.LerpEaseIn(_lastPosX, _lookAtMons.position.x, _stateTimer / _lookAtMonsTransitionTime);
        transform.localPosition = new Vector3(posX, posY, -10);
        // Clearing the target makes the next CheckState move the camera from LookAtMons to
        // StoneMoving.
        if (_lookAtMonsTimer >= GameDefines._lookAtMonsTime)
        {
            _lookAtMons = null;
            _lookAtMonsTimer = 0;
        }
    }

    /// <summary>
    /// A positive delta zooms in. Example with WorldSizeCoe 1, MinSize 16 and MaxSize 28: a current
    /// size of 20 and a delta of 10 give 15, which is clamped to 16.
    /// </summary>
    public void SetWaitForInputSize(float delta) {
        float size = _waitForInputSize - delta * 0.5f;
        size = Mathf.Max(MinSize, size);
        size = Mathf.Min(MaxSize, size);
        TargetSize = size;
        cameraSizeTimer = GameDefines.Camera_Size_Change_Time;

        // Uses the current _waitForInputSize, not the new target. A current size of 20 in the
        // range 16 to 28 puts the height one third of the way from StaticHeight to
        // StaticHeightFar.
        TargetHight = ((_waitForInputSize - MinSize) / (MaxSize - MinSize)) * (StaticHeightFar - StaticHeight) + StaticHeight;
        
    }

    /// <summary>
    /// 检查是否发生状态变化
    /// </summary>
    private void CheckState() {
        // The GameState mapping runs first and the look-at check below runs after it. While a
        // target is set and GameState maps to another camera state, each frame switches away and
        // back, which resets _stateTimer and the snapshot every frame.
        GameState gameState = GameManager.Instance.GameState;
        if (gameState == GameState.RightPullingStone) {
            ChangeCameraState(CameraState.RightPullingStone);
        }
        else if (gameState == GameState.LeftPullingStone) {
            ChangeCameraState(CameraState.LeftPullingStone);
        }
        else if (gameState == GameState.WaitingForRightInput){
            ChangeCameraState(CameraState.WaitForRightInput);
        }
        else if (gameState == GameState.WaitingForLeftInput) {
            ChangeCameraState(CameraState.WaitForLeftInput);
        }
        else if (gameState == GameState.StoneFlying) {
            ChangeCameraState(CameraState.StoneMoving);
        }
        else if (gameState == GameState.PlayingStartAnimation) {
            ChangeCameraState(CameraState.PlayStartAnimation);
        }
        else if (gameState == GameState.FireRainTransition) {
            ChangeCameraState(CameraState.FireRainTransition);
        }
        else if (gameState == GameState.InvisiableTransition) {
            ChangeCameraState(CameraState.InvisiableTransition);
        }
        else if(gameState == GameState.AnimalsLaugh) {
            ChangeCameraState(CameraState.AnimalsLaugh);
        }
        else if(gameState == GameState.WaitingForEmReady || gameState == GameState.Pause) {
            ChangeCameraState(CameraState.NULL);
        }
        else if(gameState == GameState.FormationDestory) {
            ChangeCameraState(CameraState.FormationDestory);
        } else if (gameState == GameState.PlayingPvPBattleInfo)
        {
            ChangeCameraState(CameraState.PlayingPvPBattleInfo);
        } else if (gameState == GameState.DamageAccount)
        {
            // In DamageAccount an odd Turns count waits on the left and an even one on the right.
            if (GameManager.Instance.Turns % 2 != 0)
            {
                ChangeCameraState(CameraState.WaitForLeftInput);
            }
            else
            {
                ChangeCameraState(CameraState.WaitForRightInput);
            }
        }
        // With the fly lock off, the target is dropped as soon as bullet time is not running.
        if (!_lockWeaponFlyCam && _bulletTime <= 0)
        {
            _lookAtMons = null;
        }
        // A new target forces a refresh even if the camera is already looking at a monster, so the
        // easing restarts from the current pose.
        if (_lookAtMons != null)
        {
            if (_lastLookAtMons != _lookAtMons)
            {
                _lastLookAtMons = _lookAtMons;
                _lookAtMonsTimer = 0;
                ChangeCameraState(CameraState.LookAtMons, true);
            }
            else
            {
                ChangeCameraState(CameraState.LookAtMons);
            }
        }
        else
        {
            if (_cameraState == CameraState.LookAtMons)
            {
                ChangeCameraState(CameraState.StoneMoving);
            }
        }
        // Checked last, so game over or victory overrides every other state chosen above.
        if (gameState == GameState.GameOver || gameState == GameState.Victory)
        {
            ChangeCameraState(CameraState.NULL);
        }
    }

    /// <summary>
    /// A transform already in the queue is not added a second time.
    /// </summary>
    public void AddLookAtList(Transform mons) {
        if(!_lookAtList.Contains(mons)) {
            _lookAtList.Add(mons);
        }
    }

    /// <summary>
    /// Replaces the current target at once without touching the queue timer.
    /// </summary>
    public void SetLookAtPos(Transform mons) {
        _lookAtMons = mons;
    }

    /// <summary>
    /// Looks at mons now; force holds it for a whole look period before the queue goes on.
    /// </summary>
    public void SetLookAtPos(Transform mons, System.Action onLook, bool force) {
        _lookAtMons = mons;
        if (force) {
            _checkLookListTimer = GameDefines._lookAtMonsTime;
        }
        // The callback runs at once, after the target is set but before the camera has moved.
        if (onLook != null) {
            onLook();
        }
    }

    /// <summary>
    /// 播放开场动画
    /// </summary>
    private void UpdateStartAnimation() {
        // Teach mode uses unscaled time, so bullet time or a lowered time scale does not slow this
        // animation. The other state methods make the same choice.
        if (!GameManager.Instance.teachMode)
        {
            _stateTimer += Time.deltaTime;
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        // With the default times 1.5, 2.0 and 2.5: 0 to 1.5 s flies from InitPos1 to the right
        // border while zooming from MaxSize to MinSize, 1.5 to 3.5 s holds, 3.5 to 6 s pans to the
        // left border, and from 6 s on OnGameStart is called.
        if (_stateTimer < _startAnimationTime1)
        {
            transform.localPosition = Util.LerpEaseInV3(InitPos1, new Vector3(RightBorder, StaticHeight, -10), _stateTimer / _startAnimationTime1);
            _camera.orthographicSize = Util.LerpEaseIn(MaxSize, MinSize, _stateTimer / _startAnimationTime1);
        }
        else if (_stateTimer >= _startAnimationTime1 && _stateTimer < _startAnimationTime1 + _startAnimationTime2)
        {
        }
        else if (_stateTimer >= _startAnimationTime3 + _startAnimationTime1 + _startAnimationTime2)
        {
            // This test comes before the pan branch, so the pan only gets times between the hold
            // and the total.
            GameManager.Instance.OnGameStart();
        }
        else
        {
            transform.localPosition = Util.LerpEaseInV3(new Vector3(RightBorder, StaticHeight, -10), new Vector3(LeftBorder, StaticHeight, -10), (_stateTimer - (_startAnimationTime2 + _startAnimationTime1)) / _startAnimationTime3);
            _camera.orthographicSize = MinSize;
        }
    }

    /// <summary>
    /// Gives the same arguments as the start animation's first phase at progress 0, with no timer,
    /// so every frame sets the same pose.
    /// </summary>
    private void UpdatePlayingPvPBattleInfo()
    {
        transform.localPosition = Util.LerpEaseInV3(InitPos1, new Vector3(RightBorder, StaticHeight, -10), 0);
        _camera.orthographicSize = Util.LerpEaseIn(MaxSize, MinSize, 0);

    }

    /// <summary>
    /// Arm scale above 1 is what starts the pull-back latch in LateUpdate.
    /// </summary>
    private bool _手指到动物长度大于阈值允许镜头移() {
        if (GameManager.Instance.armLongLocalScaleCurPulling.x >1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The lower threshold of 0.5 only controls whether the pull timer advances. With a scale of
    /// 1.2 the pull starts; at 0.7 it continues; at 0.4 the camera holds still.
    /// </summary>
    private bool _手指到动物长度大于阈值允许镜头移_min() {
        if (GameManager.Instance.armLongLocalScaleCurPulling.x> 0.5f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In non-teach mode, falling below the lower threshold returns before the camera is set, which
    /// freezes it where it is rather than reversing. It eases to MaxSize, LeftBorderFar and
    /// StaticHeightFar over _PollTransitionTime.
    /// </summary>
    private void UpdatePlayerPullingStone() {
        if (!GameManager.Instance.teachMode)
        {
            if(_手指到动物长度大于阈值允许镜头移_min()) {
                _stateTimer += Time.deltaTime;
            } else {
                return;
            }
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头向后移动
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MaxSize, _stateTimer / _PollTransitionTime);
        float posX = Util.LerpEaseIn(_lastPosX, LeftBorderFar, _stateTimer / _PollTransitionTime);
        float posY = Util.LerpEaseIn(_lastPosY, StaticHeightFar, _stateTimer / _PollTransitionTime);
        transform.localPosition = new Vector3(posX, posY, -10);
    }

    /// <summary>
    /// Same as the player version but toward RightBorderFar.
    /// </summary>
    private void UpdateEnemyPullingStone() {
        if (!GameManager.Instance.teachMode)
        {
            if(_手指到动物长度大于阈值允许镜头移_min()) {
                _stateTimer += Time.deltaTime;
            } else {
                return;
            }
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头向后移动
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MaxSize, _stateTimer / _PollTransitionTime);
        float posX = Util.LerpEaseIn(_lastPosX, RightBorderFar, _stateTimer / _PollTransitionTime);
        float posY = Util.LerpEaseIn(_lastPosY, StaticHeightFar, _stateTimer / _PollTransitionTime);
        transform.localPosition = new Vector3(posX, posY, -10);
    }

    /// <summary>
    /// 石头飞行，镜头拉近
    /// </summary>
    private void UpdateStoneMoving() {
        // Without a weapon the timer does not advance, so the transition waits.
        if(GameManager.Instance.CurrentWeapon == null) {
            return;
        }
        if (!GameManager.Instance.teachMode)
        {
            _stateTimer += Time.deltaTime;
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头锁定在行进方向上与炮弹中心或到达边界的点，取最小值
        if (_stateTimer < _StoneMovingTransitionTime)//镜头向前移动
        {
            _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MinSize, _stateTimer / _StoneMovingTransitionTime);
        }
       
        // The weapon's X is clamped to the near borders.
        float posX = Mathf.Min(GameManager.Instance.CurrentWeapon.transform.position.x, RightBorder);
        posX= Mathf.Max(posX, LeftBorder);
        // A saved X of 0 means there is no previous frame, because ChangeCameraState clears it. On
        // even turns X may only grow and on odd turns it may only shrink, so the camera never
        // moves back against the flight.
        if (_lastWeaponPosX != 0 && _lockWeaponFlyCam)
        {
            if (GameManager.Instance.Turns % 2 == 0)
            {
                posX = _lastWeaponPosX > posX ? _lastWeaponPosX : posX;
            }
            else
            {
                posX = _lastWeaponPosX < posX ? _lastWeaponPosX : posX;
            }
        }
       //重置
        float posY = Util.LerpEaseIn(_lastPosY, StaticHeight, _stateTimer / _StoneMovingTransitionTime);
        posX = Util.LerpEaseIn(_lastPosX, posX, _stateTimer / _StoneMovingTransitionTime);
        // For the 狙击 special type the progress is forced to 1, so the camera jumps straight to the
        // target X and StaticHeight.
        if (GameConfige._specialTypeList.Contains(SpecialGameType.狙击)) {
            posY = Util.LerpEaseIn(_lastPosY, StaticHeight, 1);
            posX = Util.LerpEaseIn(_lastPosX, posX, 1);
        }
        transform.localPosition = new Vector3(posX, posY, -10);
        // Saves the eased X, not the weapon's raw X, which makes the forward-only rule compare
        // camera positions.
        _lastWeaponPosX = posX;
    }

    /// <summary>
    /// Stops updating once the timer reaches _invisiableTransitionTime.
    /// GameManager.CheckPropWhenCamLookAt is therefore called once, on the frame the time is
    /// reached.
    /// </summary>
    private void UpdateInvisiableTransition() {
        if (_stateTimer < _invisiableTransitionTime)
        {
            if (!GameManager.Instance.teachMode)
            {
                _stateTimer += Time.deltaTime;
            }
            else
            {
                _stateTimer += Time.unscaledDeltaTime;
            }
            //相机向生物移动
            _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MinSize, _stateTimer / _invisiableTransitionTime);
            float borderX = RightBorder;
            // An even Turns count targets LeftBorder here, the reverse of AnimalsLaugh and
            // FireRain.
            if (GameManager.Instance.Turns % 2 == 0)
            {
                borderX = LeftBorder;
            }
            float posY = Util.LerpEaseIn(_lastPosY, StaticHeight, _stateTimer / _invisiableTransitionTime);
            borderX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / _invisiableTransitionTime);
            transform.localPosition = new Vector3(borderX, posY, -10);
            if (_stateTimer >= _invisiableTransitionTime)
            {
                GameManager.Instance.CheckPropWhenCamLookAt();
            }
        }
    }

    /// <summary>
    /// The camera eases over _fireRainTransitionTime, but the timer runs on for _fireWaitTime more.
    /// The progress ratio goes past 1 during the wait, and the prop check fires at 2.5 s with the
    /// default times.
    /// </summary>
    private void UpdateFireRainTransition() {
        if(_stateTimer < _fireRainTransitionTime + _fireWaitTime) {
            if (!GameManager.Instance.teachMode)
            {
                _stateTimer += Time.deltaTime;
            }
            else
            {
                _stateTimer += Time.unscaledDeltaTime;
            }
            //相机向生物移动
            _camera.orthographicSize = Util.LerpEaseIn(_lastSize, MinSize, _stateTimer / _fireRainTransitionTime);
            float borderX = RightBorder;
            if (GameManager.Instance.Turns % 2 != 0)
            {
                borderX = LeftBorder;
            }
            float posY = Util.LerpEaseIn(_lastPosY, StaticHeight, _stateTimer / _fireRainTransitionTime);
            borderX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / _fireRainTransitionTime);
            transform.localPosition = new Vector3(borderX, posY, -10);
            if(_stateTimer >= _fireRainTransitionTime + _fireWaitTime) {
                GameManager.Instance.CheckPropWhenCamLookAt();
            }
        }
    }

    /// <summary>
    /// 等待玩家输入
    /// </summary>
    private void UpdateWaitForPlayerInput() {
        // Left side. Normally it targets LeftBorder at _waitForInputHight with _waitForInputSize.
        if (!GameManager.Instance.teachMode)
        {
            _stateTimer += Time.deltaTime;
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头向后移动
        float borderX = LeftBorder;
        float posY = _waitForInputHight;
        // On screens narrower than 1.4:1 and after more than 8 battles, X and Y blend toward the
        // far values in proportion to _waitForInputSize / MaxSize. At half of MaxSize, X lies
        // halfway between LeftBorder and LeftBorderFar.
        if(Screen.width * 1.0f / Screen.height < 1.4f && PlayerData.Instance.SumBattleTimesFromBeginning > 8)
        {
            borderX = LeftBorder + (LeftBorderFar - LeftBorder) * (_waitForInputSize / MaxSize);
            posY = _waitForInputHight + (StaticHeightFar - _waitForInputHight) * (_waitForInputSize / MaxSize);
        }
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, _waitForInputSize, _stateTimer / _waitForInputTransitionTime);
        float posX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / _waitForInputTransitionTime);
        posY = Util.LerpEaseIn(_lastPosY, posY, _stateTimer / _waitForInputTransitionTime);
        transform.localPosition = new Vector3(posX, posY, -10);
    }

    /// <summary>
    /// Right-side counterpart of the player wait.
    /// </summary>
    private void UpdateWaitForEnemyInput(){
        if (!GameManager.Instance.teachMode)
        {
            _stateTimer += Time.deltaTime;
        }
        else
        {
            _stateTimer += Time.unscaledDeltaTime;
        }
        //镜头向后移动
        float borderX = RightBorder;
        float posY = _waitForInputHight;
        _camera.orthographicSize = Util.LerpEaseIn(_lastSize, _waitForInputSize, _stateTimer / _waitForInputTransitionTime);
        // Same narrow-screen blend toward RightBorderFar, but it applies after more than 3 battles
        // rather than 8.
        if(Screen.width * 1.0f / Screen.height < 1.4f && PlayerData.Instance.SumBattleTimesFromBeginning > 3)
        {
            borderX = RightBorder - (RightBorder - RightBorderFar) * (_waitForInputSize / MaxSize);
            posY = _waitForInputHight + (StaticHeightFar - _waitForInputHight) * (_waitForInputSize / MaxSize);
        } 
        float posX = Util.LerpEaseIn(_lastPosX, borderX, _stateTimer / _waitForInputTransitionTime);
        posY = Util.LerpEaseIn(_lastPosY, posY, _stateTimer / _waitForInputTransitionTime);
        transform.localPosition = new Vector3(posX, posY, -10);
    }
    
    /// <summary>
    /// Starts bullet time, which LateUpdate then counts down.
    /// </summary>
    public void GoToBulletTime() {
        _bulletTime = bulletFreams;
    }

    /// <summary>
    /// A repeated state does nothing unless forceRefresh is set, so the timer and the snapshot
    /// survive calls made every frame.
    /// </summary>
    public void ChangeCameraState(CameraState state, bool forceRefresh = false) {
        if(_cameraState == state && !forceRefresh) {
            return;
        }
        _stateTimer = 0;
        // Logs only when leaving FormationDestory, with the new state's value.
        if(_cameraState == CameraState.FormationDestory) {
            Util.WriteFileAppend("BattleExceptionLog", "battle_exception_log.txt", string.Format("time:{1}, cameraStageChange, value:{0}, name:{2}", state, System.DateTime.Now.ToString("yyyy/MM/dd HH:mm"), PlayerData.Instance.Name));
        }
        _cameraState = state;
        // The snapshot is taken before the new state moves anything, and every state method eases
        // from it.
        _lastSize = _camera.orthographicSize;
        _lastPosX = transform.localPosition.x;
        _lastPosY = transform.localPosition.y;
        _lastWeaponPosX = 0;
    }

    public CameraState GetCurrentState() {
        return _cameraState;
    }

    /// <summary>
    /// Restarts the one-second shake curve that LateUpdate applies to the parent.
    /// </summary>
    public void ShakeCamera() {
        _shakeCameratime = 0;
        _shakeHeight = transform.parent.position.y;
    }


    /// <summary>
    /// Projects through the UI camera, not the main camera. realRate is 1, so the screen point is
    /// returned as it is.
    /// </summary>
    public Vector3 GetWorldPosition(Vector3 pos) {
        float realRate = 1f;
        return UIFactory.Instance._UICamera.WorldToScreenPoint(pos)*realRate;
    }

    /// <summary>
    /// 直接返回一个世界坐标(将世界坐标转换到NGUI下)
    /// </summary>
    /// <param name="worldPos">怪物的世界坐标</param>
    /// <returns></returns>
    public Vector3 GetWorldPosToNGUIWorldPos(Vector3 worldPos)
    {
        //屏幕坐标
        Vector3 tScreenPos = Camera.main.WorldToScreenPoint(worldPos);
        // With z at 0 the point is placed on the UI camera's own plane, which drops the main
        // camera's depth.
        tScreenPos.z = 0;
        //NGUI世界坐标
        Vector3 tNguiWorldPos = UIFactory.Instance._UICamera.ScreenToWorldPoint(tScreenPos);
        return tNguiWorldPos;
    }
    /// <summary>
    /// Maps the point to UIRoot units centred on the screen. At 1920x1080 with minimumHeight 640,
    /// width2show is about 1137.8, the screen centre maps to (0, 0) and the right edge to x ≈
    /// 568.9.
    /// </summary>
    public Vector3 GetWorldToNGUIPoint(Vector3 pos)
    {
        UnityEngine.Camera camera = this._camera;
        //当前屏幕宽度缩放比率
        float widthRate = Screen.width*1f / Screen.height;
 
        //应该显示的屏幕宽度
        float width2show = widthRate * GameRoot.Root.GetComponent<UIRoot>().minimumHeight;
 
        //应该显示的屏幕高度
        float height2show = GameRoot.Root.GetComponent<UIRoot>().minimumHeight;
 
        //世界坐标
        float xs = camera.WorldToScreenPoint(pos).x / Screen.width;
        float xy = camera.WorldToScreenPoint(pos).y / Screen.height;
        float depth = camera.WorldToScreenPoint(pos).z;
         
        Vector3 targetPosv3 = new Vector3((xs - 0.5f) * width2show, (xy - 0.5f) * height2show);
        // A point behind the camera (negative depth) is mirrored through the centre.
        if (depth<0)
        {
            targetPosv3.x = -targetPosv3.x;
            targetPosv3.y = -targetPosv3.y;
        }
        return targetPosv3;
    }
}
