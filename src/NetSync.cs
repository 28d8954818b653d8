/*
 * Keeps a two-side physics battle in step between peers and builds the per-turn replay record.
 * When a shot is fired, SendSyncOnAttack snapshots every rigidbody of both sides plus the
 * projectile, props and shot vector, serializes them with Util and sends them through NetManager.
 * When the turn settles, SendSyncOnAttackOver sends hp, damage and body state for both sides. The
 * Receive methods only store incoming data, and FixedUpdate's CheckList applies it on the physics
 * step: it replays the shot through EnemyAI and overwrites local hp and body state, rebuilding a
 * side from its prefab when a locally dead piece is alive in the received data. Sending and
 * receiving both record the strings in PlayerData's replay dictionary keyed by turn, with entry 1
 * for the shot and entry 2 for the settled state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// NetSync must share its GameObject with an EnemyAI component, because CheckList fetches EnemyAI
/// with GetComponent to replay a received shot.
/// </summary>
public class NetSync : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled lazily by Instance.
    /// </summary>
    private static NetSync _instance;

    /// <summary>
    /// Pending reconnection string; empty means nothing is pending, and CheckList clears it after
    /// one attempt whether or not applying it throws.
    /// </summary>
    private string _receiveReconnectionStr = string.Empty;

    /// <summary>
    /// Pending attack-over strings for the two sides, set by ReceiveSyncOnAttackOver and consumed
    /// by CheckList; an empty first string means no update is pending.
    /// </summary>
    private string _attackOverNetInfoStr = string.Empty;
    private string _attackOverNetInfoStr2 = string.Empty;
	
	/// <summary>
	/// Prefabs cloned by InstatiateNewTree to replace a whole side's root.
	/// </summary>
	public GameObject _originalTree_Left;
    public GameObject _originalTree_Right;
    /// <summary>
    /// Parsed shot data waiting for the next FixedUpdate; a non-null first value means a shot is
    /// pending. The second holds only the other side's body states.
    /// </summary>
    private AttackNetInfo _attackNetInfo;
    private AttackNetInfo _attackNetInfo2;

    /// <summary>
    /// Looks for an existing NetSync in the scene first, and only if none exists adds one to the
    /// main camera's GameObject, which needs a camera tagged MainCamera.
    /// </summary>
    public static NetSync Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<NetSync>();
            if (_instance == null)
            {
                _instance = Camera.main.gameObject.AddComponent<NetSync>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Applies data queued by the Receive methods once per physics step.
    /// </summary>
    public void FixedUpdate()
    {
        CheckList();
    }

    public void SendSyncOnAttackOver()
    {
        // Turn parity picks the first snapshot: the right list on even turns, the left list on odd
        // turns; the second snapshot below uses the opposite list.
        List<GameObject> list = GameManager.Instance._leftList;

        if(GameManager.Instance.Turns % 2 == 0)
            list = GameManager.Instance._rightList;
        AttackOverNetInfo _attackOverNetInfo = GetInfo(list);
        AttackOverNetInfo _attackOverNetInfo2 = null;
        string attackOverInfoStr = string.Empty;
        string attackOverInfoStr2 = string.Empty;

        // Flags are encoded as 1/0 for the string format; AttackOverNetSet decodes them by
        // comparing with 1.
        _attackOverNetInfo._getOneMoreAttackThisAround = GameManager.Instance._getOneMoreTurnThisRound?1:0;
        _attackOverNetInfo._hasTuziDeathThisAround = GameManager.Instance._ThisTurnTuZiDeathState;
        _attackOverNetInfo._forceInsProp = GameManager.Instance._forceInsProp ? 1 : 0;
        // On even turns this takes the left side's count, while the first snapshot above is of the
        // right list.
        _attackOverNetInfo._JuJiTimes = GameManager.Instance.Turns % 2 == 0 ? GameManager.Instance._leftJuJiTimes : GameManager.Instance._rightJuJiTimes;

         attackOverInfoStr = Util.ConverToString_SyncAttackInfo(_attackOverNetInfo,',');
         list = GameManager.Instance._leftList;
        if (GameManager.Instance.Turns % 2!=0)
            list = GameManager.Instance._rightList;
        _attackOverNetInfo2 = GetInfo(list);

        attackOverInfoStr2 = Util.ConverToString_SyncAttackInfo(_attackOverNetInfo2,',');
        // Only a live PVP match against a human sends; AI and replay games still build the strings
        // for the replay record.
        if(GameConfige._isPVP && !GameConfige.isReplay && !GameConfige._isPlayWithAI)
            NetManager.Instance.SyncOnAttackOver(attackOverInfoStr,attackOverInfoStr2);
		
		// Replay record: each turn has an inner dictionary where key 2 holds both attack-over
		// strings joined by '&'. An existing entry for the turn, usually holding the shot under
		// key 1, gets key 2 only once; otherwise a new inner dictionary is created for the turn.
		if(!GameConfige.isReplay)
		{
		if(PlayerData.Instance._rePlayBattleDataDic.ContainsKey(GameManager.Instance.Turns))
		{
			Dictionary<int,string> dic = PlayerData.Instance._rePlayBattleDataDic[GameManager.Instance.Turns];
			if(!dic.ContainsKey(2))
				dic.Add(2,attackOverInfoStr + "&" + attackOverInfoStr2);
                }else
                {
			Dictionary<int,string> dic = new Dictionary<int, string>();
			if(!dic.ContainsKey(2))
			{
				dic.Add(2,attackOverInfoStr + "&" + attackOverInfoStr2);
				PlayerData.Instance._rePlayBattleDataDic.Add(GameManager.Instance.Turns,dic);
			}
			}
		}
    }

    /// <summary>
    /// Snapshots one side. It records hp, the direct-death flag and continuous damage of every
    /// ATKAndDamage under each object, plus per-object lists of each child Rigidbody2D's velocity,
    /// position, rotation and angular velocity, keyed by the object's ObjIndex posID. Body lists
    /// follow GetComponentsInChildren order, which SetInfo relies on to match entries back to
    /// bodies by index.
    /// </summary>
    private AttackOverNetInfo GetInfo(List<GameObject> list)
    {
        List<HpInfo> _hpInfoList = new List<HpInfo>();
        AttackOverNetInfo _attackOverNetInfo = new AttackOverNetInfo();
        foreach (GameObject child in list)
        {
            ATKAndDamage[] atkScripts = child.GetComponentsInChildren<ATKAndDamage>();
            foreach (ATKAndDamage scrip in atkScripts)
            {
                HpInfo info = new HpInfo();
                info.atkID = scrip.ATKID;
                info.hp = (float)scrip.Hp;
                
                // Bool encoded as 1/0 for the string format.
                info.dirDeath = scrip._directDeath?1:0;
                info.continueDamageList = scrip.GetContinueDamageInfoList();
                _hpInfoList.Add(info);
            }
            List<RYVector3> _velocity = new List<RYVector3>();
            List<RYVector3> _worldPos = new List<RYVector3>();
            List<RYVector3> _worldRot = new List<RYVector3>();
            List<float> _angularVelocity = new List<float>();
            Rigidbody2D[] rigidbodys = child.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D body in rigidbodys)
            {
                RYVector3 v3 = new RYVector3();
                v3.x = body.velocity.x;
                v3.y = body.velocity.y;
                // Writing back the values just read leaves position and velocity unchanged.
                // Angular velocity is written back after rounding to two decimals, for example
                // 3.14159 becomes 3.14, so the local body continues with the same value that is
                // sent.
                body.velocity = new Vector2(v3.x, v3.y);
                v3.z = 0;
                _velocity.Add(v3);
                v3.x = body.position.x;
                v3.y = body.position.y;
                body.position = new Vector2(v3.x, v3.y);
                _worldPos.Add(v3);
                // Rotation is a single angle carried in x; SetInfo reads only x back.
                v3.x = body.rotation;
                body.rotation = v3.x;
                _worldRot.Add(v3);
                float v = body.angularVelocity;
                v = (float)Math.Round(v, 2);
                _angularVelocity.Add(v);
                body.angularVelocity = v;
            }
            _attackOverNetInfo._objList.Add(new RigidbodyStateInfo() { _psoID = child.GetComponent<ObjIndex>().posID, _worldPos = _worldPos, _worldRot = _worldRot, _velocity = _velocity, _angularVelocity = _angularVelocity });
            // _hpInfoList collects entries across every object in the list, so after the loop the
            // info holds all ATKAndDamage of the side.
            _attackOverNetInfo._hpInfoList = _hpInfoList;
        }
        return _attackOverNetInfo;
    }

    /// <summary>
    /// Called by the shooter when a shot is fired. netList's bodies, the projectile, props,
    /// direction, magnitude and shooter posID go into the first string, and only the opposite
    /// side's bodies go into the second. Live PVP sends both through NetManager, and the receiving
    /// peer replays them through ReceiveSyncOnAttack and CheckList.
    /// </summary>
    public void SendSyncOnAttack(GameObject weapon, List<GameObject> netList, Transform monkey, Vector3 direction, double magnitude)
    {
        AttackNetInfo _attackNetInfo = new AttackNetInfo();
        AttackNetInfo _attackNetInfo2 = new AttackNetInfo();
        List<GameObject> list = GameManager.Instance._leftList;
        // The second snapshot covers whichever side netList is not: when netList is the left list
        // the right list is used, and any other netList selects the left list.
        if (netList == GameManager.Instance._leftList)
            list = GameManager.Instance._rightList;
        foreach (GameObject child in netList)
        {
            List<RYVector3> _velocity = new List<RYVector3>();
            List<RYVector3> _worldPos = new List<RYVector3>();
            List<RYVector3> _worldRot = new List<RYVector3>();
            List<float> _angularVelocity = new List<float>();
            Rigidbody2D[] rigidbodys = child.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D body in rigidbodys)
            {
                RYVector3 v3 = new RYVector3();
                v3.x = body.velocity.x;
                v3.y = body.velocity.y;
                body.velocity = new Vector2(v3.x, v3.y);
                v3.z = 0;
                _velocity.Add(v3);
                v3.x = body.position.x;
                v3.y = body.position.y;
                body.position = new Vector2(v3.x, v3.y);
                _worldPos.Add(v3);
                v3.x = body.rotation;
                body.rotation = v3.x;
                _worldRot.Add(v3);
                float v = body.angularVelocity;
                v = (float)Math.Round(v, 2);
                _angularVelocity.Add(v);
                body.angularVelocity = v;
            }
            _attackNetInfo._objList.Add(new RigidbodyStateInfo() { _psoID = child.GetComponent<ObjIndex>().posID, _worldPos = _worldPos, _worldRot = _worldRot, _velocity = _velocity, _angularVelocity = _angularVelocity });
        }
        RYVector3 _stonePos = new RYVector3();
        _stonePos.x = weapon.transform.position.x;
        _stonePos.y = weapon.transform.position.y;
        _stonePos.z = weapon.transform.position.z;
        _attackNetInfo._stonePos = _stonePos;

        // Only x and y are written to the 2D body; z stays in the string.
        weapon.GetComponent<Rigidbody2D>().position = new Vector2(_stonePos.x, _stonePos.y);

        // Props are encoded in two forms. With live props, each entry is (x, y, prop ID), taken in
        // parallel from CurrentPropList and _propIDList, with a velocity entry at the same index;
        // a destroyed prop becomes (-100, -100, 1) with zero velocity, so indices stay aligned.
        // With no live props, each entry is (0, _propTimer, prop ID), which CheckList recognises
        // by x == 0.
        if (GameManager.Instance.CurrentPropList.Count != 0)
        {
            for (int i = 0; i < GameManager.Instance.CurrentPropList.Count; ++i)
            {
                if (GameManager.Instance.CurrentPropList[i] != null)
                {
                    RYVector3 _propPos = new RYVector3();

                    _propPos.x = GameManager.Instance.CurrentPropList[i].transform.position.x;
                    _propPos.y = GameManager.Instance.CurrentPropList[i].transform.position.y;
                    _propPos.z = GameManager.Instance._propIDList[i];
                    _attackNetInfo._propPosList.Add(_propPos);
                    GameManager.Instance.CurrentPropList[i].GetComponent<Rigidbody2D>().position = new Vector2(_propPos.x, _propPos.y);

                    Vector3 propV = GameManager.Instance.CurrentPropList[i].GetComponent<Rigidbody2D>().velocity;
                    _attackNetInfo._propVelocityList.Add(new RYVector3() { x = propV.x, y = propV.y, z = 0 });

                    // Reading the velocity back at index i works because each iteration adds
                    // exactly one entry to _propVelocityList.
                    GameManager.Instance.CurrentPropList[i].GetComponent<Rigidbody2D>().velocity = new Vector2(_attackNetInfo._propVelocityList[i].x, _attackNetInfo._propVelocityList[i].y);
                }
                else
                {
                    RYVector3 _propPos = new RYVector3();

                    _propPos.x = -100;
                    _propPos.y = -100;
                    _propPos.z = 1;
                    _attackNetInfo._propPosList.Add(_propPos);
                    _attackNetInfo._propVelocityList.Add(new RYVector3());
                }
            }
        }
        else
        {
            // For example, timer 3 and IDs [4, 7] give (0, 3, 4) and (0, 3, 7); the receiver
            // rebuilds its ID list and timer from these.
            for (int i = 0; i < GameManager.Instance._propIDList.Count; ++i)
            {
                RYVector3 _propPos = new RYVector3() { x = 0, y = GameManager.Instance._propTimer, z = GameManager.Instance._propIDList[i] };
                _attackNetInfo._propPosList.Add(_propPos);
                GameManager.Instance._propTimer = _attackNetInfo._propPosList[i].y;
            }
        }

        RYVector3 _dir = new RYVector3();
        _dir.x = direction.x;
        _dir.y = direction.y;
        _dir.z = direction.z;
        _attackNetInfo._dir = _dir;
        // Magnitude is rounded to two decimals, so 7.4689 is sent as 7.47.
        _attackNetInfo._magnitude = (float)Math.Round(magnitude, 2);
        _attackNetInfo._monkeyID = monkey.GetComponent<ObjIndex>().posID;

        string currentShootInfoStr = Util.ConvertToString_AttackInfo(_attackNetInfo,',');
        foreach (GameObject child in list)
        {
            List<RYVector3> _velocity = new List<RYVector3>();
            List<RYVector3> _worldPos = new List<RYVector3>();
            List<RYVector3> _worldRot = new List<RYVector3>();
            List<float> _angularVelocity = new List<float>();
            Rigidbody2D[] rigidbodys = child.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D body in rigidbodys)
            {
                RYVector3 v3 = new RYVector3();
                v3.x = body.velocity.x;
                v3.y = body.velocity.y;
                body.velocity = new Vector2(v3.x, v3.y);
                v3.z = 0;
                _velocity.Add(v3);
                v3.x = body.position.x;
                v3.y = body.position.y;
                body.position = new Vector2(v3.x, v3.y);
                _worldPos.Add(v3);
                v3.x = body.rotation;
                body.rotation = v3.x;
                _worldRot.Add(v3);
                float v = body.angularVelocity;
                v = (float)Math.Round(v, 2);
                _angularVelocity.Add(v);
                body.angularVelocity = v;
            }

            _attackNetInfo2._objList.Add(new RigidbodyStateInfo() { _psoID = child.GetComponent<ObjIndex>().posID, _worldPos = _worldPos, _worldRot = _worldRot, _velocity = _velocity, _angularVelocity = _angularVelocity });
        }

        // The second info carries only bodies; the stone, prop and direction fields are set to
        // empty values so the serializer has something to write.
        _attackNetInfo2._stonePos = new RYVector3();
        _attackNetInfo2._propPosList = new List<RYVector3>();
        _attackNetInfo2._dir = new RYVector3();

        string lastShootInfoStr = Util.ConvertToString_AttackInfo(_attackNetInfo2,',');
        
        if(GameConfige._isPVP && !GameConfige.isReplay && !GameConfige._isPlayWithAI)
            NetManager.Instance.SycnOnAttack(currentShootInfoStr,lastShootInfoStr);
		
		// The shot opens the turn's replay entry under key 1; attack-over data later adds key 2 to
		// the same inner dictionary.
		if(!GameConfige.isReplay)
		{
		Dictionary<int,string> dic = new Dictionary<int, string>();
		dic.Add(1,currentShootInfoStr + "&" + lastShootInfoStr);
		PlayerData.Instance._rePlayBattleDataDic.Add(GameManager.Instance.Turns,dic);
		}
    }

    /// <summary>
    /// Parses at once but leaves applying the data to CheckList; a second call before the next
    /// FixedUpdate replaces the pending shot.
    /// </summary>
    public void ReceiveSyncOnAttack(string info, string info2)
    {
        _attackNetInfo = Util.ConvertToInfo_AttackInfo(info,',');
        _attackNetInfo2 = Util.ConvertToInfo_AttackInfo(info2,',');
		
		if(!GameConfige.isReplay)
		{
		Dictionary<int,string> dic = new Dictionary<int, string>();
		dic.Add(1,info + "&" + info2);
		PlayerData.Instance._rePlayBattleDataDic.Add(GameManager.Instance.Turns,dic);
		}
    }

    /// <summary>
    /// Stores the raw strings for CheckList, which parses them; a newer pair overwrites one not yet
    /// applied.
    /// </summary>
    public void ReceiveSyncOnAttackOver(string info, string info2)
    {
        _attackOverNetInfoStr = info;
        _attackOverNetInfoStr2 = info2;

        // Same replay rule as SendSyncOnAttackOver: key 2 is added to the turn's entry only if it
        // is absent.
        if(!GameConfige.isReplay)
        {
        if(PlayerData.Instance._rePlayBattleDataDic.ContainsKey(GameManager.Instance.Turns))
        {
            Dictionary<int,string> dic = PlayerData.Instance._rePlayBattleDataDic[GameManager.Instance.Turns];
            if(!dic.ContainsKey(2))
                dic.Add(2,info + "&" + info2);
        }else
        {
            Dictionary<int,string> dic = new Dictionary<int, string>();
            if(!dic.ContainsKey(2))
            {
                dic.Add(2,info + "&" + info2);
                PlayerData.Instance._rePlayBattleDataDic.Add(GameManager.Instance.Turns,dic);
            }
            }
        }
        
    }

    /// <summary>
    /// Queued for CheckList, which applies it through ReceiveReconnectionNetSet.
    /// </summary>
    public void ReceiveReconnectionSyncEnemy(string info)
    {
        _receiveReconnectionStr = info;
    }
    /// <summary>
    /// Drains the three queues in order: shot, then attack-over, then reconnection.
    /// </summary>
    void CheckList()
    {
        if (_attackNetInfo != null)
        {
            // Hands the shot to EnemyAI together with both sides' body lists.
            GetComponent<EnemyAI>().AttackNetSet(_attackNetInfo._monkeyID, new Vector3(_attackNetInfo._dir.x, _attackNetInfo._dir.y, _attackNetInfo._dir.z), _attackNetInfo._magnitude, new Vector3(_attackNetInfo._stonePos.x, _attackNetInfo._stonePos.y, _attackNetInfo._stonePos.z),_attackNetInfo._objList,_attackNetInfo2._objList);

            for (int i = 0; i < _attackNetInfo._propPosList.Count; ++i)
            {
                // x == 0 marks the timer form written when no props were live. Only the entry at
                // index 0 clears the local ID list before IDs are added, so (0,3,4),(0,3,7) leaves
                // timer 3 and IDs [4, 7].
                if (_attackNetInfo._propPosList[i].x == 0)
                {
                    if (i == 0)
                        GameManager.Instance._propIDList.Clear();
                    GameManager.Instance._propTimer = _attackNetInfo._propPosList[i].y;
                    GameManager.Instance._propIDList.Add((int)_attackNetInfo._propPosList[i].z);
                }
                else
                {
                    // Other entries spawn the prop by ID at the sent position and velocity; the
                    // (-100, -100, 1) placeholder also takes this branch.
                    var prop = GameManager.Instance.InstantiateProp((int)_attackNetInfo._propPosList[i].z, false);
                    prop.GetComponent<Rigidbody2D>().position = new Vector3(_attackNetInfo._propPosList[i].x, _attackNetInfo._propPosList[i].y);
                    prop.GetComponent<Rigidbody2D>().velocity = new Vector3(_attackNetInfo._propVelocityList[i].x, _attackNetInfo._propVelocityList[i].y);
                }
            }
        }
        // Cleared unconditionally, so each received shot is replayed at most once.
        _attackNetInfo = null;
        
        if(_attackOverNetInfoStr != string.Empty)
        {
            try
            {
                // The label check must run before AttackOverNetSet, because it compares incoming
                // hp with local hp that AttackOverNetSet then overwrites.
                bool _showLabel = CheckShowLabel(_attackOverNetInfoStr,_attackOverNetInfoStr2);
                if(_showLabel)
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShowSyncLabel);
                AttackOverNetSet(_attackOverNetInfoStr,_attackOverNetInfoStr2);
                GameManager.Instance.LastNetInfoStr_Self = _attackOverNetInfoStr;
                _attackOverNetInfoStr = string.Empty;
                _attackOverNetInfoStr2 = string.Empty;
            }catch
            {
                // On any parse or apply failure the pending strings are still dropped, so a bad
                // update is not retried every physics step; LastNetInfoStr_Self keeps its previous
                // value.
                _attackOverNetInfoStr = string.Empty;
                _attackOverNetInfoStr2 = string.Empty;
            }
        }

        if(_receiveReconnectionStr != string.Empty)
        {
            try
            {
                ReceiveReconnectionNetSet(_receiveReconnectionStr);
                _receiveReconnectionStr = string.Empty;
            }catch
            {
                _receiveReconnectionStr = string.Empty;
            }
        }

    }

    /// <summary>
    /// Returns true if a piece with a matching ATKID is alive on one side of the comparison and
    /// dead on the other (one hp ≤ 0, the other &gt; 0), for example local hp 5 against received 0.
    /// The first string is checked against the right root on the host and the left root on the
    /// client, and the second string against the other root. It also sets the JuJiTimes count as a
    /// side effect.
    /// </summary>
    public bool CheckShowLabel(string infoStr, string infoStr2)
    {
        
        if(infoStr != string.Empty)
        {
            AttackOverNetInfo _attackOverNetInfo = Util.ConvertToInfo_SyncAttackInfo(infoStr,',');
            if(!GameConfige._isClient)
            {
                GameManager.Instance._leftJuJiTimes = _attackOverNetInfo._JuJiTimes;
            }else
            {
                GameManager.Instance._rightJuJiTimes = _attackOverNetInfo._JuJiTimes;
            }
            GameObject root = GameManager.Instance._leftRoot;
            if(!GameConfige._isClient)
            {
                root = GameManager.Instance._rightRoot;
            }
            foreach(HpInfo info in _attackOverNetInfo._hpInfoList)
            {
                
                ATKAndDamage[] atkScripts = root.GetComponentsInChildren<ATKAndDamage>();
                foreach(ATKAndDamage scrip in atkScripts)
                {
                    if(scrip.ATKID.CompareTo(info.atkID) == 0)
                    {
                        if((scrip.Hp <=0 && info.hp >0) || (scrip.Hp >0 && info.hp <=0))
                        {
                            return true;
                        }
                    }
                }
            }

            // The second string is examined only when the first is non-empty and showed no
            // mismatch.
            if(infoStr2 != string.Empty)
            {
                AttackOverNetInfo _attackOverNetInfo2 = Util.ConvertToInfo_SyncAttackInfo(infoStr2,',');
                root = GameManager.Instance._leftRoot;
                if(GameConfige._isClient)
                {
                    root = GameManager.Instance._rightRoot;
                }
                foreach(HpInfo info in _attackOverNetInfo2._hpInfoList)
                {
                    
                    ATKAndDamage[] atkScripts = root.GetComponentsInChildren<ATKAndDamage>();
                    foreach(ATKAndDamage scrip in atkScripts)
                    {
                        if(scrip.ATKID.CompareTo(info.atkID) == 0)
                        {
                            if((scrip.Hp <=0 && info.hp >0) || (scrip.Hp >0 && info.hp <=0))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            
            
        }
        return false;
    }
    

    /// <summary>
    /// Applies a reconnection snapshot to one side: the left root on the host, the right root on
    /// the client. The log reads the first object's posID, so an empty object list throws here, and
    /// CheckList catches it.
    /// </summary>
    public void ReceiveReconnectionNetSet(string infoStr)
    {
        
        AttackOverNetInfo _attackOverNetInfo = Util.ConvertToInfo_SyncAttackInfo(infoStr,',');
        LogManager.LogError("ReceiveReconnectionInfoPosID: " + _attackOverNetInfo._objList[0]._psoID);
        GameObject root = GameManager.Instance._leftRoot;
        if(GameConfige._isClient)
        {
            root = GameManager.Instance._rightRoot;
        }
        // A rebuild from the prefab happens when any piece is dead locally but alive in the data;
        // isSelf false selects the same side as the root chosen above.
        bool instatiateNewTree = CheckNeedInstatiateNewTree(root,_attackOverNetInfo);
        if(instatiateNewTree)
        {
            root = InstatiateNewTree(_attackOverNetInfo, false);
        }
        foreach(HpInfo info in _attackOverNetInfo._hpInfoList)
        {
            
            ATKAndDamage[] atkScripts = root.GetComponentsInChildren<ATKAndDamage>();
            foreach(ATKAndDamage scrip in atkScripts)
            {
                if(scrip.ATKID.CompareTo(info.atkID) == 0)
                {
                    // Without a rebuild, a piece that is alive locally but dead in the data is
                    // hidden by moving it and all its children to the _cannotSee layer.
                    if(!instatiateNewTree &&  scrip.Hp > 0 && info.hp <= 0)
                    {
                        Transform[] trans = scrip.GetComponentsInChildren<Transform>();
                        foreach(Transform childTran in trans)
                        {
                            childTran.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
                        }
                    }
                    scrip.Hp =(ObscuredFloat)info.hp;
                    scrip._continueDamageList = info.continueDamageList;
                    
                    // Only the first matching ATKID is updated for each entry.
                    break;
                }
            }
        }
        // Boards re-check their state after hp has been set.
        BoardMassManage[] boards = root.GetComponentsInChildren<BoardMassManage>();
        foreach(BoardMassManage board in boards)
        {
            board.CheckState();
        }
    }

    /// <summary>
    /// Applies the settled-turn state. The first string goes to this peer's own side (left on the
    /// client, right on the host) and may force a rebuild; the second goes to the opposite side. In
    /// replay mode it also schedules the next turn, even when infoStr is empty.
    /// </summary>
    public void AttackOverNetSet(string infoStr, string infoStr2, bool forceInsNewTree = false)
    {
        
        if(infoStr != string.Empty)
        {
            AttackOverNetInfo _attackOverNetInfo = Util.ConvertToInfo_SyncAttackInfo(infoStr,',');
            // Flags are decoded from the 1/0 encoding.
            GameManager.Instance._getOneMoreTurnThisRound = _attackOverNetInfo._getOneMoreAttackThisAround == 1;
            GameManager.Instance._ThisTurnTuZiDeathState = _attackOverNetInfo._hasTuziDeathThisAround;
            GameManager.Instance._forceInsProp = _attackOverNetInfo._forceInsProp==1;
            if(!GameConfige._isClient)
            {
                GameManager.Instance._leftJuJiTimes = _attackOverNetInfo._JuJiTimes;
            }else
            {
                GameManager.Instance._rightJuJiTimes = _attackOverNetInfo._JuJiTimes;
            }
            // All live props are destroyed and the timer is reset to -1, so no prop from the shot
            // survives into the settled state.
            GameManager.Instance._propTimer = -1;
            if(GameManager.Instance.CurrentPropList.Count != 0)
            {
                foreach(GameObject prop in GameManager.Instance.CurrentPropList)
                {
                    Object.Destroy(prop);
                }
                GameManager.Instance.CurrentPropList.Clear();
            }
            GameObject selfRoot = GameManager.Instance._leftRoot;
            if(!GameConfige._isClient)
            {
                selfRoot = GameManager.Instance._rightRoot;
            }
            // forceInsNewTree rebuilds regardless of hp; otherwise a rebuild happens only for a
            // locally dead piece that the data shows alive.
            bool instatiateNewTree = forceInsNewTree || CheckNeedInstatiateNewTree(selfRoot,_attackOverNetInfo);
            if(instatiateNewTree)
            {
                selfRoot = InstatiateNewTree(_attackOverNetInfo);
            }
            foreach(HpInfo info in _attackOverNetInfo._hpInfoList)
            {
                
                ATKAndDamage[] atkScripts = selfRoot.GetComponentsInChildren<ATKAndDamage>();
                foreach(ATKAndDamage scrip in atkScripts)
                {
                    if(scrip.ATKID.CompareTo(info.atkID) == 0)
                    {
                        // The damage list is set before CheckCancelAllBuff runs; hp and the
                        // direct-death flag follow.
                        scrip._continueDamageList = info.continueDamageList;
                        scrip.CheckCancelAllBuff();
                        scrip.Hp = (ObscuredFloat)info.hp;
                        scrip._directDeath = (info.dirDeath == 1);
                        scrip._continueDamageList = info.continueDamageList;
                        break;
                    }
                }
            }
            BoardMassManage[] boards = selfRoot.GetComponentsInChildren<BoardMassManage>();
            foreach(BoardMassManage board in boards)
            {
                board.CheckState();
            }

            // Opposite side: the left root on the host and the right root on the client, rebuilt
            // with isSelf false when needed.
            if(infoStr2 != string.Empty)
            {
                AttackOverNetInfo _attackOverNetInfo2 = Util.ConvertToInfo_SyncAttackInfo(infoStr2,',');
                selfRoot = GameManager.Instance._leftRoot;
                if(GameConfige._isClient)
                {
                    selfRoot = GameManager.Instance._rightRoot;
                }
                instatiateNewTree = CheckNeedInstatiateNewTree(selfRoot,_attackOverNetInfo2);
                if(instatiateNewTree)
                {
                    selfRoot = InstatiateNewTree(_attackOverNetInfo2, false);
                }
                foreach(HpInfo info in _attackOverNetInfo2._hpInfoList)
                {
                    
                    ATKAndDamage[] atkScripts = selfRoot.GetComponentsInChildren<ATKAndDamage>();
                    foreach(ATKAndDamage scrip in atkScripts)
                    {
                        if(scrip.ATKID.CompareTo(info.atkID) == 0)
                        {
                            scrip._continueDamageList = info.continueDamageList;
                            scrip.CheckCancelAllBuff();
                            scrip.Hp = (ObscuredFloat)info.hp;
                            scrip._directDeath = (info.dirDeath == 1);
                            break;
                        }
                    }
                }
                boards = selfRoot.GetComponentsInChildren<BoardMassManage>();
                foreach(BoardMassManage board in boards)
                {
                    board.CheckState();
                }
            }
        }
        // In replay mode the next turn is scheduled here as Turns + 1, so turn 6 leads to 7.
        if(GameConfige.isReplay)
        {
            GameManager.Instance.GameState = GameState.CheckGotoNextTurn;
            GameManager.Instance._canGoToNextTurn = true;        
            GameManager.Instance._nextGoToTurn = GameManager.Instance.Turns + 1;
        }
        
    }
    /// <summary>
    /// True if any matched piece has Hp ≤ 0 locally but hp &gt; 0 in the data. A piece alive
    /// locally and dead in the data never triggers it; callers handle that case by setting Hp.
    /// </summary>
    private bool CheckNeedInstatiateNewTree(GameObject tree,AttackOverNetInfo _attackOverNetInfo)
    {
        foreach(HpInfo info in _attackOverNetInfo._hpInfoList)
        {
            
            ATKAndDamage[] atkScripts = tree.GetComponentsInChildren<ATKAndDamage>();
            foreach(ATKAndDamage scrip in atkScripts)
            {
                if(scrip.ATKID.CompareTo(info.atkID) == 0)
                {
                    if(scrip.Hp <=0 && info.hp > 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces a whole side. Client with isSelf, or host without isSelf, selects the left prefab;
    /// every other case selects the right. The clone is created at Vector2.down * 50, moved to the
    /// old root's position and activated. Animal counters carry over by ATKID, and the old root is
    /// destroyed and replaced in GameManager.
    /// </summary>
    private GameObject InstatiateNewTree(AttackOverNetInfo _attackOverNetInfo, bool isSelf = true)
    {
        GameObject newTree = null;
        if((GameConfige._isClient && isSelf) || (!isSelf && !GameConfige._isClient))
        {
            newTree = GameObject.Instantiate(_originalTree_Left,Vector2.down * 50,Quaternion.identity);
            newTree.transform.position = GameManager.Instance._leftRoot.transform.position;
            newTree.gameObject.SetActive(true);

            foreach(GameObject animal in GameManager.Instance._leftAnimalList)
            {
                if(animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    Object.Destroy(animal.GetComponent<AnimalATKAndDamage>()._face.gameObject as GameObject);
                }
                // AttackTimes and SleepParticleID carry over to the new animal with the same
                // ATKID; inactive children are searched too.
                foreach(AnimalATKAndDamage animalMonkey in newTree.GetComponentsInChildren<AnimalATKAndDamage>(true))
                {
                    if(animalMonkey.ATKID == animal.GetComponent<AnimalATKAndDamage>().ATKID)
                    {
                        animalMonkey.AttackTimes = animal.GetComponent<AnimalATKAndDamage>().AttackTimes;
                        animalMonkey.SleepParticleID = animal.GetComponent<AnimalATKAndDamage>().SleepParticleID;
                    }
                }

                // On the left side, fire particle effects still running on the old animals are
                // ended before the old root is destroyed.
                foreach(ATKAndDamage atk in animal.GetComponentsInChildren<ATKAndDamage>(true))
                {
                    if(atk.longBaoBaoFireID != 0)
                    {
                        SystemBasis<ParticleManager>.Instance.EndParticleEffect(atk.longBaoBaoFireID);
                    }
                }
            }

            // Object.Destroy takes effect at the end of the frame, so the old root still exists
            // until then, but GameManager already points at the new tree.
            Object.Destroy(GameManager.Instance._leftRoot);
            GameManager.Instance._leftRoot = newTree;
        }
        else
        {
            newTree = GameObject.Instantiate(_originalTree_Right,Vector2.down * 50,Quaternion.identity);
            newTree.transform.position = GameManager.Instance._rightRoot.transform.position;
            newTree.gameObject.SetActive(true);

            foreach(GameObject animal in GameManager.Instance._rightAnimalList)
            {
                if(animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    Object.Destroy(animal.GetComponent<AnimalATKAndDamage>()._face.gameObject as GameObject);
                }
                foreach(AnimalATKAndDamage animalMonkey in newTree.GetComponentsInChildren<AnimalATKAndDamage>(true))
                {
                    if(animalMonkey.ATKID == animal.GetComponent<AnimalATKAndDamage>().ATKID)
                    {
                        animalMonkey.AttackTimes = animal.GetComponent<AnimalATKAndDamage>().AttackTimes;
                        animalMonkey.SleepParticleID = animal.GetComponent<AnimalATKAndDamage>().SleepParticleID;
                    }
                }
            }

            Object.Destroy(GameManager.Instance._rightRoot);
            GameManager.Instance._rightRoot = newTree;
        }

        // The layer of the new tree's first ObjIndex decides which side's lists are cleared; a
        // tree with no ObjIndex throws here.
        if(newTree.GetComponentsInChildren<ObjIndex>()[0].gameObject.layer == LayerMask.NameToLayer(Layers._right))
        {
            GameManager.Instance._rightList.Clear();
            GameManager.Instance._rightAnimalList.Clear();
        }else
        {
            GameManager.Instance._leftList.Clear();
            GameManager.Instance._leftAnimalList.Clear();
        }
        ObjIndex[] allScripts = newTree.GetComponentsInChildren<ObjIndex>();
        // Lists are rebuilt by each object's layer: the right layer goes to the right lists and
        // anything else to the left lists. Objects with AnimalATKAndDamage also go into the animal
        // lists.
        foreach(ObjIndex scrip in allScripts)
        {
            if(scrip.gameObject.layer == LayerMask.NameToLayer(Layers._right))
            {
                GameManager.Instance._rightList.Add(scrip.gameObject);
            }else
            {
                GameManager.Instance._leftList.Add(scrip.gameObject);
            }
            if(scrip.gameObject.GetComponent<AnimalATKAndDamage>())
            {
                
                if(scrip.gameObject.layer == LayerMask.NameToLayer(Layers._right))
                {
                    GameManager.Instance._rightAnimalList.Add(scrip.gameObject);
                }
                else
                {
                    GameManager.Instance._leftAnimalList.Add(scrip.gameObject);
                }
                GameManager.Instance.bInitAnimalFace = true;
            }
            
        }

        // Body states are applied by posID match; objects absent from the data keep the prefab's
        // initial state.
        foreach(RigidbodyStateInfo info in _attackOverNetInfo._objList)
        {
            
            ObjIndex[] allObj = newTree.GetComponentsInChildren<ObjIndex>();
            foreach(ObjIndex child in allObj)
            {
                if(child.posID.CompareTo(info._psoID) == 0)
                {
                    Instance.SetInfo(info, child.gameObject,false);
                    break;
                }
            }
        }
        return newTree;
    }

    /// <summary>
    /// Restores bodies by index: the i-th Rigidbody2D from GetComponentsInChildren takes the i-th
    /// recorded entry, so the hierarchy must match the captured one, and fewer entries than bodies
    /// throws. With ignoreOutWorldBody set, bodies whose recorded y is at or below
    /// GameDefines.DownBoard are left unchanged.
    /// </summary>
    public void SetInfo(RigidbodyStateInfo info, GameObject obj,bool ignoreOutWorldBody)
    {
        Rigidbody2D[] rigidbodys = obj.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rigidbodys.Length; ++i)
        {
            Rigidbody2D body = rigidbodys[i];
            if(ignoreOutWorldBody)
            {
                if(info._worldPos[i].y <= GameDefines.DownBoard)
                    continue;
            }
            Vector2 v2 = Vector2.zero;
            Vector3 v3 = Vector3.zero;
            v2.x = info._velocity[i].x;
            v2.y = info._velocity[i].y;
            body.velocity = v2;
            v3.x = info._worldPos[i].x;
            v3.y = info._worldPos[i].y;
            v3.z = info._worldPos[i].z;
            // Assigning to the 2D position drops z.
            body.position = v3;
            v3.x = info._worldRot[i].x;
            v3.y = info._worldRot[i].y;
            v3.z = info._worldRot[i].z;
            // Only x of the rotation entry is used as the angle.
            body.rotation = v3.x;
            body.angularVelocity = info._angularVelocity[i];
        }
    }
}
