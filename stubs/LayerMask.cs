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
            layers["UI"] = 5;
        }

        public static void Register(string name, int layer) { layers[name] = layer; }

        // The layer's number, or -1 for an unknown name.
        public static int NameToLayer(string name)
        {
            int l;
            return name != null && layers.TryGetValue(name, out l) ? l : -1;
        }
    }
}
