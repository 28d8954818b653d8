/*
 * Keeps three shared name strings as static fields, readable without any instance.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{
    public static string ReplacedLabel = "replacedLabel";
    public static string ReplacedSprite = "replacedSprite";
    public static string ReplacedPrice = "replacedPrice";
}
