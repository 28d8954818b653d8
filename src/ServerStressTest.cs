/*
 * Drives many simulated clients against one server and shows their counts on labels. Awake flags
 * stress mode, sets the server URL, creates the first batch of role_entity clients and starts two
 * one-second timers. InvokeRepeatLogin tries to log in at most one client per tick, round robin,
 * and InvokeRepeat refreshes the labels and steps every client. Keys 1 and 2 add or remove a batch
 * of 500, and keys 3 and 4 move the login chance in steps of 0.1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ServerStressTest : MonoBehaviour
{
    /// <summary>
    /// Tracks how many clients are in _entities; Decrease500Role uses it as the list length when
    /// removing from the end.
    /// </summary>
    public int maxTraverseIdx = 0;
    public static int curLoginCount = 0;
    public static bool isStressNow = false;
    List<role_entity> _entities;

    UILabel _cur_count;
    UILabel _to_count;
    UILabel _delay;
    UILabel _login_rate;
    UILabel _quit_rate;

    /// <summary>
    /// The next index passed to InitNet. It only grows, so clients added after a removal get
    /// indexes not used before.
    /// </summary>
    int cur_idx = 0;
    int add_num = 500;
    int loginIdx = 0;

    public float percent_enter_game = 0.5f;

    void Awake()
    {
        ServerStressTest.isStressNow = true;
        PlayerData.Instance.InitDatas();
        SystemBasis<UIFactory>.Instance.Init();
        _entities = new List<role_entity>();

        NetWriter.SetUrl("203.0.113.10:9001");
        _cur_count = this.transform.Find("cur").GetComponent<UILabel>();
        _to_count = this.transform.Find("to").GetComponent<UILabel>();
        _delay = this.transform.Find("delay").GetComponent<UILabel>();

        _login_rate = this.transform.Find("enter_percent").GetComponent<UILabel>();
        _quit_rate = this.transform.Find("quit_percent").GetComponent<UILabel>();

        InvokeRepeating("InvokeRepeat", 1f, 1f);
        InvokeRepeating("InvokeRepeatLogin", 1f, 1f);

        Add500Role();
    }

    void Add500Role()
    {
        for (int i = 0; i < add_num; i++)
        {
            role_entity entity = new role_entity();
            entity.InitNet(cur_idx++);
            _entities.Add(entity);
        }

        maxTraverseIdx += add_num;
    }

    void Decrease500Role()
    {
        if (maxTraverseIdx - add_num >= 0)
        {
            // Removing from the end backwards keeps the remaining indexes valid. Nothing happens
            // when fewer than add_num clients exist.
            for (int i = maxTraverseIdx - 1; i >= maxTraverseIdx - add_num; i--)
            {
                _entities[i].CloseSocket();
                _entities.RemoveAt(i);
            }
            maxTraverseIdx -= add_num;
            if (maxTraverseIdx < 0)
            {
                maxTraverseIdx = 0;
            }
        }
    }

    void InvokeRepeatLogin()
    {
        if (_entities.Count == 0)
        {
            return;
        }

        // Wraps to the start, which also covers the list having shrunk below loginIdx.
        if (loginIdx >= _entities.Count)
        {
            loginIdx = 0;
        }

        role_entity entity = _entities[loginIdx];
        if (!entity.LoginOkay
            && Util.RandomRange(100) < percent_enter_game * 100f)
        {
            entity.Login();
        }

        loginIdx++;
    }

    void InvokeRepeat()
    {
        int ms = (int)(SocketConnect.AverageTimeOut * 1000);
        // The average socket timeout in seconds is shown divided by four: 0.2 s gives 200, then
        // 50ms.
        ms /= 4;
        _to_count.text = maxTraverseIdx.ToString();
        _cur_count.text = curLoginCount.ToString();
        _delay.text = ms + "ms";

        this._login_rate.text = ((int)(percent_enter_game * 100)) + "%";
        this._quit_rate.text = string.Empty;

        for (int i = 0; i < _entities.Count; i++)
        {
            role_entity entity = _entities[i];
            if (entity.LoginOkay)
            {
                if (!entity.InBattle)
                {
                    // Idle logged-in clients change formation only when RandomRange(60) returns
                    // below 1.
                    if (Util.RandomRange(60) < 1)
                    {
                        entity.ChangeFormation();
                    }
                }
                else
                {
                    entity.ContinueBattleTime();
                }
            }
            // Every client is updated on each tick, logged in or not.
            entity.Update();
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            Add500Role();
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            Decrease500Role();
        }

        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            // Float steps can drift slightly from exact tenths; the clamp keeps the value between
            // 0 and 1.
            this.percent_enter_game += 0.1f;
            if (this.percent_enter_game > 1)
            {
                this.percent_enter_game = 1;
            }
        }

        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            this.percent_enter_game -= 0.1f;
            if (this.percent_enter_game < 0)
            {
                this.percent_enter_game = 0;
            }
        }
    }
}
