/*
 * Loads named sprites and prefabs from the mod's "rd_magic" asset bundle through ItemManager's
 * PrefabManager. It returns null when the bundle is unavailable or loading throws.
 */
#nullable enable
using UnityEngine;

namespace Vikings_Magic
{
    internal static class AssetLoader
    {
        private const string BundleName = "rd_magic";

        internal static Sprite? GetSprite(string name)
        {
            try
            {
                var bundle = ItemManager.PrefabManager.RegisterAssetBundle(BundleName, "assets");
                return bundle != null ? bundle.LoadAsset<Sprite>(name) : null;
            }
            catch
            {
                // Any exception becomes null, so callers handle a failed load with a null check
                // alone.
                return null;
            }
        }

        internal static GameObject? GetPrefab(string name)
        {
            try
            {
                var bundle = ItemManager.PrefabManager.RegisterAssetBundle(BundleName, "assets");
                return bundle != null ? bundle.LoadAsset<GameObject>(name) : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
