// Stand-in for the Unity engine (UnityEngine): Debug.Log and LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { UnityPlayer.Log(message == null ? "Null" : message.ToString()); }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ignore Raycast", 2 } };
        static int nextLayer = 8;

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        // each new name gets its own layer, from 8 upwards
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            int layer;
            // Unity returns -1 for a name that is not a defined layer; this stub makes a new layer
            // instead, so only null gives -1.
            if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = nextLayer++;
            return layer;
        }

        public static implicit operator int(LayerMask mask) { return mask.mask; }

        public static implicit operator LayerMask(int value)
        {
            LayerMask m = new LayerMask();
            m.mask = value;
            return m;
        }
    }
}
