/*
 * Component holding one Sprite reference, read through a placed instance.
 */
using UnityEngine;

public class SpriteDefines : MonoBehaviour
{
    public Sprite Bingkuai;
}
