using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using ImageAndVideoPicker;
#if GOOGLE_API
using Firebase.Analytics;
#endif
using Newtonsoft.Json.Linq;
using XLua;
using Newtonsoft.Json;

public partial class Util
{
    public static class GameObjectManager
    {
        static string[] list = new string[]{
            "BiQi",
            "Cabbage",
            "Carrot",
            "Mushroom",
            "Pepper",
            "Pod",
            "Potato",
            "Ternip"
        };
        private static bool chk(string name)
        {
            foreach (string s in list)
            {
                if (name.Contains(s))
                {
                    return true;
                }
            }
            return false;
        }

        public static void DestoryObject(UnityEngine.Object obj)
        {

            UnityEngine.Object.Destroy(obj);

        }



        public static void DestoryObject(UnityEngine.Object obj, float t)
        {

            UnityEngine.Object.Destroy(obj, t);

        }
    }



    static System.Security.Cryptography.RNGCryptoServiceProvider rngp = new System.Security.Cryptography.RNGCryptoServiceProvider();
    static byte[] rb = new byte[4];

    static System.Text.StringBuilder _sb_FastEncryptCaesar= new StringBuilder();
    static System.Text.StringBuilder sb = null;

    public static readonly string Color10First = "[FF0000]";
    public static readonly string Color10Second = "[FFF600]";
    public static readonly string Color10Third = "[0096FF]";
    public static readonly string Color10Others = "[000000]";

    static int noAnswerConter = 0;


    /// <summary>
    /// 白
    /// </summary>
    public static readonly string ColorWhite = "FFFFFF";
    /// <summary>
    /// 绿
    /// </summary>
    public static readonly string ColorGreen = "01D338";
    /// <summary>
    /// 蓝
    /// </summary>
    public static readonly string ColorBlue = "297AFF";
    /// <summary>
    /// 紫
    /// </summary>
    public static readonly string ColorPurple = "A329FF";
    /// <summary>
    /// 橙
    /// </summary>
    public static readonly string ColorOrange = "FF7900";

    /// <summary>
    /// 标签红
    /// </summary>
    public static readonly string ColorLabelRed = "[FF0000]";
    /// <summary>
    /// 标签橙
    /// </summary>
    public static readonly string ColorLabelOrange = "[FF7900]";
    /// <summary>
    /// 标签白
    /// </summary>
    public static readonly string ColorLabelWhite = "[FFFFFF]";
    /// <summary>
    /// 标签灰
    /// </summary>
    public static readonly string ColorLabelGray = "[ADADAD]";

    /// <summary>
    /// 绿
    /// </summary>
    public static readonly UnityEngine.Color32 Color32Green = new UnityEngine.Color32(100, 211, 38, 255);
    /// <summary>
    /// 蓝
    /// </summary>
    public static readonly UnityEngine.Color32 Color32Blue = new UnityEngine.Color32(41, 122, 255, 255);
    /// <summary>
    /// 橙
    /// </summary>
    public static readonly UnityEngine.Color32 Color32Orange = new UnityEngine.Color32(255, 162, 0, 255);
    /// <summary>
    /// 橙
    /// </summary>
    public static readonly UnityEngine.Color32 Color32DeepOrange = new UnityEngine.Color32(255, 0, 0, 255);
    /// <summary>
    /// 紫
    /// </summary>
    public static readonly UnityEngine.Color32 Color32Purple = new UnityEngine.Color32(163, 41, 255, 255);
    /// <summary>
    /// 紫
    /// </summary>
    public static readonly UnityEngine.Color BananaAttackColor = new UnityEngine.Color(0.8f, 0.4f, 0.8f);


    /// <summary>
    /// Gray
    /// </summary>
    public static readonly UnityEngine.Color ColorGray = new UnityEngine.Color(0/255f, 0/255f, 0/255f);


    /// <summary>
    /// Light
    /// </summary>
    public static readonly UnityEngine.Color ColorLight = new UnityEngine.Color(0, 1, 1f);


    /// <summary>
    /// Twinkle
    /// </summary>
    public static readonly UnityEngine.Color ColorTwinkle = new UnityEngine.Color(0, 0.44f, 1f);


    /// <summary>
    /// ColorGray32
    /// </summary>
    public static readonly UnityEngine.Color32 ColorGray32 = (UnityEngine.Color32)new UnityEngine.Color(0, 255, 255, 255);

    /// <summary>
    /// Black
    /// </summary>
    public static readonly UnityEngine.Color ColorBlack = new UnityEngine.Color(25.5f / 255, 25.5f / 255, 25.5f / 255);

    public static List<Texture2D> temp_chaptured_texs = new List<Texture2D>();
    static List<string> _trace_log = new List<string>();

}


public class RequireVar
{
    List<System.Func<bool>> _require = new List<System.Func<bool>>();

    public RequireVar()
    {
    }

    bool Pass()
    {
        foreach (var item in _require)
        {
            if (!item())
            {
                return false;
            }
        }
        return true;
    }


    public bool CheckBlock()
    {
        return !Pass();
    }

    public void Require(System.Func<bool> func)
    {
        _require.Add(func);
    }
}
