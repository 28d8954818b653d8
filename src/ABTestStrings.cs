/// <summary>
/// To manage all the strings used in the AB test for preventing manual error
/// </summary>
public class ABTestStrings
{
    public static string ad_test = "TestAdEnable";
    public static string early_banana_battle = "early_banana_battle";  //以下为各个ABtest的名称
    public static string hero_skin_testing = "hero_skin_testing";
    /// <summary>
    /// The field name differs from its value. The key used is "chameleon_live_test".
    /// </summary>
    public static string chameleon_random_test = "chameleon_live_test";
    public static string interstitial_frequency = "Interstitial_frequency";
    public static string test_economy = "TestEconomyValue";

    public ABTestStrings()
    {

    }

}
