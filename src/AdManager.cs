using System.Collections.Generic;
using UnityEngine;

using AdColony;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;


/// <summary>
/// 刷新广告
/// aderror: http://sdkdocs.adcolony.com/unity/classAdColony_1_1_a_d_error.html
/// </summary>
public class AdManager : SystemBasis<AdManager>
{
    enum ADsOrder
    {
        Adcolony = 1,
        UnityAd,
    }
	public bool show_msg_decrease_30min = false;

    System.Action _play_ad_success_cb = null;

    #region -- adcolony
    const string colonyad_appid = "YOUR_ADCOLONY_APP_ID";
    const string colonyad_zoneid = "YOUR_ADCOLONY_ZONE_ID";
    private AdColony.InterstitialAd _ad_colony;
    private bool is_ad_colony_requesting = false;
    private bool is_ad_colony_configured = false;


    bool is_ad_colony_available
    {
        get
        {
            return _ad_colony != null;
        }
    }
    #endregion



    public override void Init()
    {
        init_colonyads();
        init_unityads();
    }

    public override void Update()
    {
        base.Update();

        if (is_ad_colony_configured && !is_ad_colony_requesting && !is_ad_colony_available)
        {
            is_ad_colony_requesting = true;
            request_colonyad();
        }
    }

    /// <summary>
    /// 注意：locationID只作统计使用，SDK里面的广告是随机的
    /// </summary>
    /// <param name="locationID">1初始界面，2结算界面，3宝箱界面</param>
    /// <param name="_success_cb">成功的回掉</param>
    public void ShowAd(int locationID, System.Action _success_cb)
    {
		if ( unityads_isready() && is_ad_colony_available)
        {
            if (GameDefines.ads_order_arr[0] == (int)ADsOrder.Adcolony)
            {
                Debug.Log("show adcolony ad");
                _play_ad_success_cb = _success_cb;
                play_colonyad();
            }
            else
            {
                Debug.Log("show unityads");
                _play_ad_success_cb = _success_cb;
                show_unityads();
            }
			
        }
        else if (is_ad_colony_available || unityads_isready())
        {
            if (is_ad_colony_available)
            {
                Debug.Log("show adcolony ad");
                _play_ad_success_cb = _success_cb;
                play_colonyad();
            }
            else if (unityads_isready())
            {
                Debug.Log("show unityads");
                _play_ad_success_cb = _success_cb;
                show_unityads();
                is_ad_colony_requesting = false;
                _ad_colony = null;
            }            
        }
        else
        {
            FloatWord.text = " ads not ready yet" ;
            is_ad_colony_requesting = false;
            _ad_colony = null;
			if( show_msg_decrease_30min == true )
			{
				show_msg_decrease_30min = false;
			}
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("Location", locationID.ToString());
        dic.Add("Current_banana", PlayerData.Instance.Money.ToString());
        dic.Add("Current_level", PlayerData.Instance.Level.ToString());
        dic.Add("Current_rank", PlayerData.Instance.Group.ToString());
        if (locationID==2)//结算界面
        {
            string gametype = string.Empty;
            if (GameConfige._gameType == GameType.Rank)
            {
                gametype = "rankded";
            }
            else if (GameConfige._gameType == GameType.Arcade)
            {
                gametype = "banana";
            }
            else if (GameConfige._gameType == GameType.Stage_balloon || GameConfige._gameType == GameType.Stage_New_Balloon || GameConfige._gameType == GameType.Stage_stone || GameConfige._gameType == GameType.Stage_tree)
            {
                gametype = "adventure";
            }

            if (gametype != string.Empty)
            {
                dic.Add("Game_mode", gametype);
            }
        }
        else if (locationID == 3)
        {
            dic.Add("Game_mode", "ChestCD");
        }
        else
        {
            dic.Add("Game_mode", "UIMain");
        }

        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Watch_ad.ToString(), dic);
    }

    #region -- ad colony
    public void init_colonyads()
    {
        Debug.Log("**** Configure ADC SDK ****");
        AdColony.Ads.Configure(colonyad_appid, null, new string[] { colonyad_zoneid });
        AdColony.Ads.OnConfigurationCompleted += (List<Zone> zones_) =>
        {
            Debug.Log("AdColony.Ads.OnConfigurationCompleted called");
            is_ad_colony_configured = true;
        };
        AdColony.Ads.OnRequestInterstitial += (ad) =>
        {
            _ad_colony = ad;
            is_ad_colony_requesting = false;
            Debug.LogError("获取到广告(准备就绪)");

        };
        AdColony.Ads.OnOpened += (ad_) =>
        {
            Debug.Log("AdColony.Ads.OnOpened called");
            is_ad_colony_requesting = false;
        };
        AdColony.Ads.OnRequestInterstitialFailed += () =>
        {
            Debug.Log("获取广告失败");
        };
        AdColony.Ads.OnRequestInterstitialFailedWithZone += (string id) =>
        {
            Debug.Log("获取zone_id广告失败 : " + id);
        };

        AdColony.Ads.OnClosed += (ad_) =>
        {
            Debug.Log("AdColony.Ads.OnClosed called, expired: " + ad_.Expired);
            is_ad_colony_requesting = false;
            if (_play_ad_success_cb != null)
            {
                _play_ad_success_cb();
            }
            _play_ad_success_cb = null;
            
        };
        AdColony.Ads.OnExpiring += (ad) =>
        {
            Debug.Log("广告过期");
            _ad_colony = null;
            is_ad_colony_requesting = false;
        };
        AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
        {
            Debug.Log(string.Format("AdColony.Ads.OnRewardGranted called\n\tzoneId: {0}\n\tsuccess: {1}\n\tname: {2}\n\tamount: {3}", zoneId, success, name, amount));
        };
    }
    public void request_colonyad()
    {
        AdOptions op = new AdOptions();
        op.ShowPrePopup = true;
        op.ShowPostPopup = true;
        AdColony.Ads.RequestInterstitialAd(colonyad_zoneid, op);
    }

    public void play_colonyad()
    {
        if (_ad_colony != null)
        {
            AdColony.Ads.ShowAd(_ad_colony);
            _ad_colony = null;
        }
        else
        {
            Debug.LogError("adc == null");
        }
    }
    #endregion
    #region -- unity ads
    private const bool unityad_enable_testmode = false;

    private const string unityad_gameid_ios = "YOUR_UNITY_ADS_IOS_GAME_ID";

    private const string unityad_gameid_android = "YOUR_UNITY_ADS_ANDROID_GAME_ID";    

    public void init_unityads()
    {
        Debug.Log("Running precheck for Unity Ads initialization...");
        string gameID = null;

#if UNITY_ANDROID
        gameID = unityad_gameid_android;
#elif (UNITY_IOS || UNITY_IPHONE)
		gameID = unityad_gameid_ios;
#endif

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unity Ads is not supported on the current runtime platform.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.LogWarning("Unity Ads is already initialized.");
        }
        else if (string.IsNullOrEmpty(gameID))
        {
            Debug.LogError("The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
        }
        else
        {
            Advertisement.Initialize(gameID, unityad_enable_testmode);
        }

	}
    public bool unityads_isready()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    public bool show_unityads()
    {
        if (Advertisement.IsReady())
        {
            Debug.Log("Showing ad now...");
            Advertisement.Show(new ShowOptions() { resultCallback = HandleShowResult });

            return true;
        }
        else
        {
            Debug.LogError(string.Format("Unable to show ad. The unity ad is not ready."));
        }

        return false;
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (_play_ad_success_cb != null)
                {
                    _play_ad_success_cb();
                }
                _play_ad_success_cb = null;
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    #endregion
}
