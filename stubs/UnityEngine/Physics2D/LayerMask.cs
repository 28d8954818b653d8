// Stand-in for the Unity engine: LayerMask and the project's layer names (the game's layers from src/Layers.cs).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own (src/Layers.cs) from the first user layer, 8.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Left", "Right", "CannotSee", "LeftStone", "RightStone", "Death", "StageStoneCenter", "ArmHang",
            "UI_NewbeeGuide", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
        };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.mask = v; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }
    }
}
