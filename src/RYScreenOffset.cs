/*
 * Shifts a UIAnchor's pixel offset once at wake time when the device model is one of a fixed list.
 * Left-side anchors are pushed 40 pixels along x and bottom anchors 30 pixels along y, while other
 * sides are left unchanged. An object without a UIAnchor only logs an error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RYScreenOffset : MonoBehaviour
{
    private bool IsHairHead
    {
        get
        {

            // The list is rebuilt on every access and compared by exact string equality with
            // SystemInfo.deviceModel.
            List<string> listReplays = new List<string>()
            {
                "iPhone10,3",
                "iPhone10,6",
                "iPhone11,2",
                "iPhone11,4",
                "iPhone11,6",
                "iPhone11,8",
                "vivo vivo Y85A"
            };

            return listReplays.Contains(SystemInfo.deviceModel);

        }
    }

    /// <summary>
    /// 刘海屏幕适配，某些锚点可能需要微调
    /// </summary>
    private void Awake()
    {
        UIAnchor mAnchor = GetComponent<UIAnchor>();
        if (mAnchor)
        {
            if (IsHairHead)
            {
                // The offset is assigned rather than added, so any existing x offset is replaced.
                // BottomLeft anchors get only the x change.
                if (mAnchor.side == UIAnchor.Side.Left || mAnchor.side == UIAnchor.Side.TopLeft || mAnchor.side == UIAnchor.Side.BottomLeft)
                    mAnchor.pixelOffset.x = 40;
                else
                {
                    if (mAnchor.side == UIAnchor.Side.Bottom)
                        mAnchor.pixelOffset.y = 30;
                }
            }
           
        }
        else
        {
            Debug.LogError(gameObject.name + "不需要这个脚本");
        }
    }

}
