/// <summary>
/// Holds static version, server-path and channel settings, and derives channel and platform
/// identifiers from them. The resource server address is rebuilt on every read from the start URL,
/// the game version and GameID. CurChannel resolves the active channel, and GetChannelID and
/// GetPlatformName build on the same GameDefines flags.
/// </summary>
public class VersionInfo
{
	public static bool reloadTable = false;
    /// <summary>
    /// A nonzero value overrides the channel that CurChannel would otherwise derive from the
    /// GameDefines flags, and zero means unset.
    /// </summary>
    public static GameDefines.Channels java_to_unity_cannel = 0;
    private static string startUrl
    {
        get { return "en.updates.example/monkey_busy_path_mobile_android"; }
    }



	/// <summary>
	/// Concatenates with only one underscore, between the version and GameID, so any separator
	/// after startUrl must come from the version string itself. Because it is recomputed on each
	/// read, later changes to GameID show up here.
	/// </summary>
	public static string kResourcesServerAddr { get { return Util.ConcatString(startUrl, Util.GetGameVersion(), "_", GameID); } }
    public static string kForceUpdatePath { get { return VersionInfo.APKCdnUrl; } }
    public static string GameID = "10000";
    public static string ChannelNameStr = "ExampleChannel";
    public static string RentabexCurChannelID = "12999986";
	public static readonly int kMajorVersion = 2;
	public static readonly int kMinorVersion = 2;
	public static readonly int kModVersion = 2;
	public static string kUpdateDownloadPath = "www.updates.example/uploade_version_address.txt";
    public static string APKCdnUrl = "https://apk.updates.example/newestapk.apk";
	public static readonly int kResourcesServerAddrPort =  80;
	public static readonly string kResourcesServerAssetPath = "resources";
	public static readonly string kResourceServerAssetIdx = "asset.idx";
    public static readonly string kBulletinFileName = "bulletin.txt";
    public static readonly string kMajorVersionConfirm = "version.zip";
    public static readonly string kBulletinUpdate = "updatebulletin.txt";
    public static readonly string kServicebulletins = "servicebulletin.txt";
    public static string GooglePlayDownloadUrl = string.Empty;
    public static string AppleStoreDownloadUrl = string.Empty;
    public static string ForceUpdateString = string.Empty;
    public static string NextVersionString = string.Empty;
    public static string DownloadUrlNormal = string.Empty;
    public static string GetChannelID()
    {
        if(GameDefines.USING_RENTABEX_ONE_SDK)
        {
            return RentabexCurChannelID;
        }
        // Without the SDK flag, returns the numeric value of CurChannel as text, so an overridden
        // channel changes this ID.
        return  ((int)CurChannel).ToString();
    }

    public static string GetChannelName()
    {
        return ChannelNameStr;
    }

    public static string GetPlatformName()
    {        

        // This flag is checked before the SDK flag and wins when both are set. It needs
        // PlayerData.Instance to exist, because the player's country is appended to GameID.
        if(GameDefines.IOS_APPSTORE_OR_GOOGLEPLAY)
            return GameID + PlayerData.Instance.Country;
        if(GameDefines.USING_RENTABEX_ONE_SDK)
        {
            return GameID + RentabexCurChannelID;
        }
        return GameID;

    }
    public static GameDefines.Channels CurChannel
    {
        get 
        {
            if(java_to_unity_cannel != 0)
            {
                return java_to_unity_cannel;
            }
            else
            {
                // The flag checks follow the same order as in GetPlatformName, with _taldarel as
                // the fallback when neither flag is set.
                if(GameDefines.IOS_APPSTORE_OR_GOOGLEPLAY) return   GameDefines.Channels.GooglePlay;
                if(GameDefines.USING_RENTABEX_ONE_SDK) return GameDefines.Channels._sdk_rentabex;
                return GameDefines.Channels._taldarel;
            }
            
        }
    }
}
