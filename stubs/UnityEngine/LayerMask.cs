// Stand-in for the Unity engine (math/physics): UnityEngine.LayerMask, layer names. The host
// names layers with SetLayerName (not Unity API); 0 "Default", Unity's own layer, is preset.
namespace UnityEngine
{
    public struct LayerMask
    {
        static string[] mNames = CreateNames();

        static string[] CreateNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
                names[i] = "";
            names[0] = "Default";
            return names;
        }

        public static void SetLayerName(int layer, string name)
        {
            mNames[layer] = name ?? "";
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < mNames.Length ? mNames[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(mNames, layerName);
        }
    }
}
