/*
 * Times each turn of a local AI match by the wall clock and turns deadlines into callbacks on the
 * ILocalAI given to init. These are a prop callback once per turn, a skip request when a player
 * turn idles, an attack request when the AI's time comes, and a network-error callback when a turn
 * runs too long. Every public method returns at once unless init was called with isLocalAI true.
 * StartTurn must begin each turn, and onUpdate must be called every frame to drive the timers.
 */
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

class LocalAIManager
{
    /// <summary>
    /// Multiplies the prop, skip and AI attack thresholds, so at 1 they are plain seconds; the two
    /// timeout limits are not scaled.
    /// </summary>
    public const float _debugTimeRatio = 1;

    public const float _客户端发送跳回合时间 = 11;

    /// <summary>
    /// After _max回合时间 seconds, a turn with no turn switch or attack under way is treated as a
    /// network error; past _max最大回合时间 it is treated as one in every case.
    /// </summary>
    public const float _max回合时间 = 16;

    public const float _max最大回合时间 = 25;

    public enum TurnType
    {
        Player,
        AI
    }

    private static bool _isLocalAI = false;

    static LocalAIManager _instace = null;

    //---以下数据仅客户端 需求注意网络同步
    ILocalAI _localAI;

    bool _切回合中;
    bool _AI攻击中;
    bool _玩家攻击中;

    bool _b机器人本回合发过攻击请求;
    bool _b发过请求跳回合;
    bool _b出过道具在本回合;

    double _f机器人攻击时间;
    Double _客户端计时;

    double _计时器_随home暂停;

    public TurnType _currTrun;

    /// <summary>
    /// Without a prior init, this logs an error and creates an instance whose _localAI is null.
    /// </summary>
    public static LocalAIManager getInstance()
    {
        if (_instace == null)
        {
            LogManager.LogError("LocalAIManager 没有初始化");
            _instace = new LocalAIManager();
        }
        return _instace;
    }

	public static void init(ILocalAI localAI, bool isLocalAI)
    {
        _instace = new LocalAIManager();
        _instace._localAI = localAI;
		_isLocalAI = isLocalAI;
    }


    DateTime _turnBeginTime;

    bool _isRunning = false;
    bool _首次调用Turn = true;
    /// <summary>
    /// After GameOver or a network error, _isRunning stays false, so later turns are ignored until
    /// init makes a new instance. An AI time of -1 becomes float.MaxValue, so the clock never
    /// triggers an AI attack. Example: StartTurn(TurnType.AI, 3) makes onUpdate call cbSend(2)
    /// once, when more than 3 s have passed.
    /// </summary>
    public void StartTurn(TurnType type, float f机器人攻击时间)
    {
		if (!_isLocalAI)
           return;

        if (_首次调用Turn)
        {
            _首次调用Turn = false;
            _isRunning = true;
        }
        if (!_isRunning)
            return;

        _currTrun = type;

        if (f机器人攻击时间 == -1)
            _f机器人攻击时间 = float.MaxValue;
        else
            _f机器人攻击时间 = f机器人攻击时间;

        _turnBeginTime = DateTime.Now;

        _客户端计时 = (DateTime.Now - _turnBeginTime).TotalSeconds;

        _b发过请求跳回合 = false;
        _b机器人本回合发过攻击请求 = false;

        _切回合中 = false;
        _玩家攻击中 = false;
        _AI攻击中 = false;

        _计时器_随home暂停 = 0;
        _b出过道具在本回合 = false;

        onUpdate(1f / 60);

        Log("\t轮到:" + type, 1);
    }

    public double GetTime()
    {
		if (!_isLocalAI)
           return 5;

        return _客户端计时;
    }

    public void onReceivePackage(int type)
    {
		if (!_isLocalAI)
           return;

        if (!_isRunning)
            return;

        // Type 1 marks a turn switch as under way, which also stops the _max回合时间 timeout; type 2
        // makes the AI attack at once.
        if (type == 1)
        {
            _切回合中 = true;
            _切回合();
        }

        if (type == 2)
        {
            _AI立即攻击();
        }
    }

    public void onUpdate(float deltaTime)
    {
		if (!_isLocalAI)
           return;

        // _客户端计时 is wall-clock time since StartTurn, so it keeps running through a pause.
        // _计时器_随home暂停 grows only by the deltaTime passed in.
        _客户端计时 = (DateTime.Now - _turnBeginTime).TotalSeconds;

        if (!_isRunning)
            return;
			
        if (_客户端计时 >= _max回合时间 && !_切回合中 && !_AI攻击中 && !_玩家攻击中)
        {
            _网络异常();
            return;
        }

        if (_客户端计时 > _max最大回合时间)
        {
            _网络异常();
            return;
        }

        _计时器_随home暂停 += deltaTime;
        // The prop callback fires once per turn, after one second of accumulated deltaTime.
        if (_计时器_随home暂停 >= 1*_debugTimeRatio && !_b出过道具在本回合)
        {
            _b出过道具在本回合 = true;
            _localAI.cb出道具();
        }

        // On a player turn idle past _客户端发送跳回合时间 with no attack under way, a skip request is sent.
        if (_currTrun == TurnType.Player && _客户端计时 > _客户端发送跳回合时间*_debugTimeRatio && !_b发过请求跳回合 && !_AI攻击中 && !_玩家攻击中)
        {
            _发请求跳回合();
            return;
        }
        if (_currTrun == TurnType.AI && _客户端计时 > _f机器人攻击时间 * _debugTimeRatio && !_b机器人本回合发过攻击请求)
        {
            _发请求AI攻击();
        }
    }


    public void onResume()
    {
		if (!_isLocalAI)
           return;

        //由于home暂停，重新设置时间，
        onUpdate(1f / 60);
    }

    public void GameOver()
    {
		if (!_isLocalAI)
           return;

        _isRunning = false;
    }

    public void AI攻击开始()
    {
		if (!_isLocalAI)
           return;

        _AI攻击中 = true;
    }

    public void 玩家攻击开始()
    {
		if (!_isLocalAI)
           return;

        _玩家攻击中 = true;
    }


    public void 玩家攻击结束()
    {
		if (!_isLocalAI)
           return;

        _发请求跳回合();
    }

    public void AI攻击结束()
    {
		if (!_isLocalAI)
           return;

        _发请求跳回合();
    }


    static int[] UnitTestArr = { 1, 3, 7, 9, 5, 8, 1, 4, 7, 10, 6, 11, 3, 7, 9, 5, 8 };
    static int idx = 0;
    static int 轮 = 0;


    public static void Log(string str, int i, bool line = true)
    {
    }

    //--------------调用方法

    void _网络异常()
    {
		if (!_isLocalAI)
           return;

        _isRunning = false;
        Log("\t@ _网络异常", 2);

        _localAI.cb网络异常();
    }

    /// <summary>
    /// _b发过请求跳回合 limits the skip request to one per turn, whether the timer or an attack ending
    /// sends it.
    /// </summary>
    public void _发请求跳回合()
    {
		if (!_isLocalAI)
           return;

        if (_b发过请求跳回合)
            return;
        _b发过请求跳回合 = true;

        Log("\t@ _发请求跳回合", 3);
        _localAI.cbSend(1);
    }

    // call once
    void _发请求AI攻击()
    {
		if (!_isLocalAI)
           return;

        _b机器人本回合发过攻击请求 = true;
        Log("\t@ _发请求AI攻击", 4);
        _localAI.cbSend(2);
    }

    void _切回合()
    {
		if (!_isLocalAI)
           return;

        Log("\t@ _切回合", 5);
        _localAI.cb切回合();
    }

    void _AI立即攻击()
    {
		if (!_isLocalAI)
           return;

        Log("\t@ _AI立即攻击", 6);
        _localAI.cbAI攻击();
    }

}



/// <summary>
/// Implements ILocalAI with callbacks that do nothing.
/// </summary>
public class TestLocalAIManager : MonoBehaviour, ILocalAI
{

    void aStart()
    {

        LocalAIManager.init(this,true);
        LocalAIManager.getInstance().onUpdate(UnityEngine.Time.deltaTime);
        LocalAIManager.getInstance().onResume();
        LocalAIManager.getInstance().onReceivePackage(2);

        LocalAIManager.getInstance().StartTurn(LocalAIManager.TurnType.Player, 0);
        LocalAIManager.getInstance().StartTurn(LocalAIManager.TurnType.Player, 5);

        LocalAIManager.getInstance().玩家攻击开始();
        LocalAIManager.getInstance().玩家攻击结束();

        LocalAIManager.getInstance().AI攻击结束();

    }

    public void cb出道具()
    {
    }

    public void cbSend(int i)
    {
    }

    public void cbAI攻击()
    {
    }

    public void cb切回合()
    {
    }

    public void cb网络异常()
    {
    }
}
