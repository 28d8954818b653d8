/*
 * Creates two random identifiers on first request: a 39-character uppercase alphanumeric string
 * and a "GUE"-prefixed guest ID. Each is stored in PlayerPrefs and returned from there on later
 * calls, so it stays the same across sessions.
 */
using UnityEngine;
public class NetHelper
{

    /// <summary>
    /// Set to true only when GenerateGUID creates a new guest ID.
    /// </summary>
    public static bool SHOW_GUEST_ID_BACKUP_SCREENSHOT = false;
    public static string getMacAddress()
    {
        string mac_address = string.Empty;
        if (PlayerPrefs.HasKey("mac_address"))
            mac_address = PlayerPrefs.GetString("mac_address");
        else
        {
            // Random characters are used here, and no hardware address is read.
            mac_address = getString(39);
            PlayerPrefs.SetString("mac_address", mac_address);
        }

        return mac_address;
    }

    public static string GenerateGUID()
    {
        string guid = string.Empty;
        if (PlayerPrefs.HasKey("guest_guid"))
            guid = PlayerPrefs.GetString("guest_guid");
        else
        {
            // The 3-character prefix plus 29 random characters makes a 32-character ID.
            guid = "GUE" + Util.GetRandomString(29, alphabets: true, numbers: true, marks: true, allowNoneAll: false);
            PlayerPrefs.SetString("guest_guid", guid);
            SHOW_GUEST_ID_BACKUP_SCREENSHOT = true;
        }
        return guid;
    }

    static string getString(int count)
    {

        int randomdNum;
        string r = string.Empty;
        System.Random rd = new System.Random();
        for (int i = 0; i < count; i++)
        {
            randomdNum = rd.Next();
            // Next() is non-negative, so this gives a value from 0 to 35.
            randomdNum %= 36;

            if (randomdNum<10)
            {
                randomdNum += '0';
            }
            else
            {
                // '7' is 55, so 10 becomes 65 ('A') and 35 becomes 90 ('Z').
                randomdNum += '7';
            }

            r += ((char)(randomdNum)).ToString();
        }
        return r;
    }
}
