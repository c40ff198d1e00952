/*
 * Loads a sprite by name from the embedded asset bundle, returning null when the bundle or the
 * load fails.
 */
using UnityEngine;

namespace Vikings_Magic
{
    internal static class Magic_AssetLoader
    {
        private const string BundleName = "rd_magic";

        internal static Sprite GetSprite(string name)
        {
            try
            {
                var bundle = ItemManager.PrefabManager.RegisterAssetBundle(BundleName, "assets");
                return bundle != null ? bundle.LoadAsset<Sprite>(name) : null;
            }
            catch { return null; }
        }
    }
}
