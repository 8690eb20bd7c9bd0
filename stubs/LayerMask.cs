// Stand-in for Unity's LayerMask (UnityEngine): layer names, with the project's layers registered by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        static LayerMask()
        {
            layers["Default"] = 0;
            layers["TransparentFX"] = 1;
            layers["Ignore Raycast"] = 2;
            layers["Water"] = 4;
            layers["UI"] = 5;
        }

        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }

        public static void Register(string name, int layer) { layers[name] = layer; }

        public static int NameToLayer(string name)
        {
            int l;
            return name != null && layers.TryGetValue(name, out l) ? l : -1;
        }
    }
}
