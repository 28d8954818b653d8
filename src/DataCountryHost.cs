/*
 * Keeps a table of game-server hosts keyed by id and picks one to connect to. InitPing first drops
 * hosts banned through AddBanIdx. If the caller passed a list, it draws one host at random,
 * weighted by the weight field; otherwise it pings every remaining host and takes the fastest.
 * Either way it writes the chosen host into GameDefines and PlayerData and calls
 * NetManager.Instance.FinishPingServers. Ping timings stay in pingDic for getLowestPingServer, and
 * GetSuitableServer filters the table by country code to build a list a caller can pass to
 * InitPing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataCountryHost
{
    public uint id;
    public string host;
    public int serverName;
    public int weight;
    /// <summary>
    /// Country codes this host serves; GetSuitableServer compares each entry against a code
    /// exactly.
    /// </summary>
    public string[] countrys;
}

public class TableCountryHost : DataTableBase<DataCountryHost>
{
    /// <summary>
    /// Maps host id to the timeout measured in the latest ping round; it is cleared at the start of
    /// every InitPing call.
    /// </summary>
    private Dictionary<uint, int> pingDic = new Dictionary<uint, int>();
    /// <summary>
    /// Host ids excluded from selection. They persist across InitPing calls and are compared
    /// against each host's uint id cast to int.
    /// </summary>
    private List<int> banIdx = new List<int>();

    public TableCountryHost()
    {
        _data_dummy = new Dictionary<uint, DataCountryHost>();
    }

    public static TableCountryHost Instance
    {
        get
        {
            return Singleton<TableCountryHost>.Instance;
        }
    }

    public void AddBanIdx(int idx)
    {
        if (banIdx.Contains(idx))
        {
            return;
        }
        banIdx.Add(idx);

        // Each new ban also clears the stored country code; a repeated idx returns early and
        // leaves the code untouched.
        ThirdPlatformSDKManager._countryCode = string.Empty;
    }

    public void InitPing(List<DataCountryHost> hosts = null)
    {
        pingDic.Clear();
        List<DataCountryHost> allHost;
        if (hosts == null || hosts.Count == 0)
        {
            // A null or empty list falls back to a copy of every host in the table, so the
            // removals below leave the table itself intact.
            allHost = new List<DataCountryHost>(this._data_dummy.Values);
        }
        else
        {
            // The caller's list is used directly, so the ban removals below also remove entries
            // from that list.
            allHost = hosts;
        }

        // Set from null-ness only: an empty list still counts as a choice, so it leads to the
        // weighted draw over all table hosts.
        bool isChose = (hosts != null);
        for (int i = 0; i < banIdx.Count; i++)
        {
            allHost.RemoveAll(host => (int)host.id == banIdx[i]);
        }

        if (allHost.Count == 0)
        {
            // This stops whenever no host is left to try, saved host id or not.
            int prefId = UnityEngine.PlayerPrefs.GetInt("lastHostId");
            if (prefId == 0 || allHost.Count == 0)
            {
                Debug.LogError("all server can't connect");
                Util.ShowMessageYesNo(TipType.Okay, Util.GetLocalisedLanguageStr(20143), null, () =>
                {
                    NetManager.Instance.RequestRelogin();
                }, null, null);
                return;
            }
        }

        // Weighted draw example with weights 3 and 1, so the sum is 4. A randNum of 2 stops at the
        // first host (running total 3 > 2). A randNum of 3 passes it and stops at the second (4 >
        // 3).
        if (isChose)
        {
            int toPingId = 0;
            float sumWeight = 0;
            for (int i = 0; i < allHost.Count; i++)
            {
                sumWeight += allHost[i].weight;
            }
            int randNum = Util.RandomRange((int)sumWeight);
            float curWeight = 0;
            for (int i = 0; i < allHost.Count; i++)
            {
                curWeight += allHost[i].weight;
                if (curWeight > randNum)
                {
                    toPingId = (int)allHost[i].id;
                    break;
                }
            }

            DataCountryHost host = this.GetData(toPingId);
            // The selection is written to shared globals: BlockId and SectionId are set to 1, and
            // BlockId_logic takes the host id.
            GameDefines._gameserver_url = host.host;

            GameDefines.BlockId = 1;
            GameDefines.BlockId_logic = (int)host.id;
            GameDefines.SectionId = 1;
            PlayerData.Instance.curSectionName = Util.GetLanguageStr(host.serverName);
            PlayerData.Instance.curServerName = Util.GetLanguageStr(host.serverName);

            // Signals the network manager that a host is chosen; the ping branch below ends with
            // the same call.
            NetManager.Instance.FinishPingServers();
            return;
        }

        bool pingFinished = false;
        for (int i = 0; i < allHost.Count; i++)
        {
            // Only the part before ':' is pinged, so a host written as name:port is probed by name
            // alone. The callbacks may arrive in any order.
            GameRoot.Root.PingTest(allHost[i].host.Split(':')[0], 2, (timeout_str) =>
            {
                // The callback string carries the address and the timeout separated by a comma.
                // The host is found as the first entry whose host contains that address; if none
                // does, curId stays 0.
                string ip = timeout_str.Split(',')[0];
                int timeout = int.Parse(timeout_str.Split(',')[1]);
                uint curId = 0;
                for (int j = 0; j < allHost.Count; j++)
                {
                    if (allHost[j].host.Contains(ip))
                    {
                        curId = allHost[j].id;
                        break;
                    }
                }

                // Only the first result for each host id is kept.
                if (!pingDic.ContainsKey(curId))
                {
                    pingDic.Add(curId, timeout);
                }

                // Selection happens once, as soon as every host has reported or any single reply
                // exceeds 1500. In the second case it picks only among the hosts heard from so
                // far. pingFinished stops later callbacks from selecting again.
                if (!pingFinished && (pingDic.Count == allHost.Count || timeout > 1500))
                {
                    pingFinished = true;
                    uint finalDataId = 0;
                    int minTimeOut = int.MaxValue;
                    foreach (var item in pingDic)
                    {
                        // The strict comparison keeps the earlier entry when two timeouts are
                        // equal.
                        if (minTimeOut > item.Value)
                        {
                            finalDataId = item.Key;
                            minTimeOut = item.Value;
                            Debug.LogError(minTimeOut);
                        }
                    }

                    DataCountryHost host = this.GetData((int)finalDataId);
                    GameDefines._gameserver_url = host.host;

                    GameDefines.BlockId = 1;
                    GameDefines.BlockId_logic = (int)host.id;
                    GameDefines.SectionId = 1;
                    PlayerData.Instance.curSectionName = Util.GetLanguageStr(host.serverName);
                    PlayerData.Instance.curServerName = Util.GetLanguageStr(host.serverName);

                    NetManager.Instance.FinishPingServers();
                }
            });
        }
    }


    public List<DataCountryHost> GetSuitableServer(string CountryCode)
    {
        List<DataCountryHost> afterChoose = new List<DataCountryHost>();
        // Iterates a copy of all table hosts; the ban list is not applied here.
        List<DataCountryHost> _allServers = new List<DataCountryHost>(this._data_dummy.Values);
        for (int i = 0; i < _allServers.Count; i++)
        {
            for (int j = 0; j < _allServers[i].countrys.Length; j++)
            {
                if (_allServers[i].countrys[j] == CountryCode)
                {
                    afterChoose.Add(_allServers[i]);
                    // Breaks after the first match, so a host that lists the code twice is added
                    // once.
                    break;
                }
            }
        }

        return afterChoose;
    }

    public DataCountryHost getLowestPingServer(List<DataCountryHost> hosts = null)
    {
        int lowestTimeout = Int32.MaxValue;
        uint retId = 0;
        // Without a list, the fastest host in pingDic is returned, and ties keep the one met
        // first.
        if (hosts == null)
        {
            foreach (var item in pingDic)
            {
                if (item.Value < lowestTimeout)
                {
                    retId = item.Key;
                    lowestTimeout = item.Value;
                }
            }
        }
        else
        {
            for (int i = 0; i < hosts.Count; i++)
            {
                // Every listed host must have a ping entry, or the dictionary indexer throws
                // KeyNotFoundException.
                int curTimeOut = pingDic[hosts[i].id];
                if (curTimeOut < lowestTimeout)
                {
                    retId = hosts[i].id;
                    lowestTimeout = curTimeOut;
                }
            }
        }

        // If nothing was compared, retId stays 0 and GetData(0) decides the result.
        DataCountryHost retHost = this.GetData((int)retId);
        return retHost;
    }
}
