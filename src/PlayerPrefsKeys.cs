/*
 * Key names append the player ID read when this class is first initialized.
 */
using UnityEngine;

public class PlayerPrefsKeys
{
    public PlayerPrefsKeys()
    {

    }

    public static string bOpenJoin = "bOpenJoin" + PlayerData.Instance.ID;

    //lasb show sping day
    public static string LastShowSpringDay = "LsShowSpringDay" + PlayerData.Instance.ID;


}
