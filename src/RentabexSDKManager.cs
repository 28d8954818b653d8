/*
 * Forwards login, exit, logout, payment and role-update requests from C# to static methods of a
 * Java class through Unity's Android bridge. Each request passes its arguments as a string array
 * built from the recharge record, player data and game defines. The Java class handle is static
 * and is created when this class is first used, and getInstance hands out one shared manager.
 */
using UnityEngine;

public class RentabexSDKManager
{
    static AndroidJavaClass ValmeRia_SDK = new AndroidJavaClass("com.util.RentabexSDK");
    static AndroidJavaObject m_curActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    /// <summary>
    /// ValmeRia SDK登录接口
    /// </summary>
    public void RENTABEX_SDK_LOGIN()
    {
        ValmeRia_SDK.CallStatic("RENTABEX_SDK_LOGIN");
    }

    /// <summary>
    /// Taran SDK 退出接口
    /// </summary>
    public void RENTABEX_SDK_EXIT()
    {
        ValmeRia_SDK.CallStatic("RENTABEX_SDK_EXIT");
    }

    /// <summary>
    /// Taran sdk 登出接口
    /// </summary>
    public void RENTABEX_SDK_LOGOUT()
    {
        ValmeRia_SDK.CallStatic("RENTABEX_SDK_LOGOUT");
    }

    /// <summary>
    /// ValmeRia SDK 支付
    /// </summary>
    public void RENTABEX_SDK_PAY(DataRecharge pay)
    {
        // The cost is cast to int before formatting, so a fractional cost such as 6.9 would be
        // sent as "6".
        ValmeRia_SDK.CallStatic("RENTABEX_SDK_PAY", new string[] { pay.id.ToString(), pay.type_str, (pay.type_str), ((int)pay.cost).ToString(), PlayerData.Instance.RmbDiamond.ToString(), pay.gain.ToString(), "钻石", "10", GameDefines.ServerIP_Port });
    }
    /// <summary>
    /// ValmeRia SDK创角接口  //updateType 0 创角 1 等级 2改名
    /// </summary>
    public void RENTABEX_SDK_UPDATE_ROLE(int updateType = (int)UPDATEROLETYPE.CREATE_ROLE)
    {
        // The first element is the enum's numeric value as text, so the default CREATE_ROLE sends
        // "0", LEVEL_UP "1" and NAME_UPDATA "2".
        ValmeRia_SDK.CallStatic("RENTABEX_SDK_UPDATE_ROLE", new string[] {updateType.ToString(), PlayerData.Instance.ID.ToString(), PlayerData.Instance.Name, PlayerData.Instance.Level.ToString(), (PlayerData.Instance.PurchaseVipLevel).ToString(), GameDefines.BlockId_logic.ToString(), "null", PlayerData.Instance.curServerName });
    }


    static RentabexSDKManager _instance = null;
    /// <summary>
    /// Creates the manager on the first call and returns that same object on every later call.
    /// </summary>
    public static RentabexSDKManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new RentabexSDKManager();
        }
        return _instance;
    }
}

/// <summary>
/// The member order fixes the numbers sent in the role update, so reordering changes what the Java
/// side receives.
/// </summary>
public enum UPDATEROLETYPE
{ CREATE_ROLE,LEVEL_UP,NAME_UPDATA }
