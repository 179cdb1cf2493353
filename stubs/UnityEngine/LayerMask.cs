// Stand-in for UnityEngine (Unity engine): LayerMask, with Unity's built-in layers and the project's layers
// (the names of the project's ECLayer enum, as its tag manager would list them), and Resolution.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "Terrain";
            s_Names[9] = "Building";
            s_Names[10] = "Player";
            s_Names[11] = "NPC";
            s_Names[12] = "MiscObject";
            s_Names[13] = "Matter";
            s_Names[14] = "SmallBuilding";
            s_Names[15] = "FX";
            s_Names[16] = "FXCG";
            s_Names[17] = "HostPlayer";
            s_Names[18] = "UI_Forever";
            s_Names[19] = "UI_Model1";
            s_Names[20] = "UI2";
            s_Names[21] = "BigBuilding";
            s_Names[22] = "HomeObject";
            s_Names[29] = "UICG";
            s_Names[30] = "PateText";
            s_Names[31] = "Invisible";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31) return "";
            return s_Names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // A null list gives 0 in this stub; Unity throws an ArgumentNullException.
            if (layerNames == null) return 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }
}
