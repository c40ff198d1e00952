// Small working replacement for the ItemManager library (no registry serves it): an Item loads its
// prefab from the plug-in's asset bundle and records its crafting stations and costs. When
// ZNetScene.Awake and ObjectDB.Awake run, the items and registered prefabs are added to the game,
// and each item's recipes are created (registerRecipesInObjectDB) and given their costs
// (UpdateCraftConfig): m_amount to craft, m_amountPerLevel to upgrade.
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
    public enum CraftingTable
    {
        Disabled,
        Inventory,
        Workbench,
        Cauldron,
        Forge,
        ArtisanTable,
        StoneCutter,
        MageTable,
        BlackForge,
        Custom
    }

    public class RequiredResourceList
    {
        public readonly List<Requirement> Requirements = new();

        public void Add(string itemName, int amount, int quality = 0, bool recover = true) =>
            Requirements.Add(new Requirement { itemName = itemName, amount = amount, quality = quality, recover = recover });
    }

    public struct Requirement
    {
        public string itemName;
        public int amount;
        public int quality;
        public bool recover;
    }

    public class CraftingStationList
    {
        public readonly List<CraftingStationConfig> Stations = new();

        public void Add(CraftingTable table, int level) => Stations.Add(new CraftingStationConfig { Table = table, level = level });
        public void Add(string customTable, int level) => Stations.Add(new CraftingStationConfig { Table = CraftingTable.Custom, level = level, custom = customTable });
    }

    public struct CraftingStationConfig
    {
        public CraftingTable Table;
        public int level;
        public string? custom;
    }

    public class Item
    {
        internal static readonly List<Item> RegisteredItems = new();
        private readonly List<Recipe> _recipes = new();

        public readonly GameObject Prefab;
        public readonly CraftingStationList Crafting = new();
        public readonly RequiredResourceList RequiredItems = new();
        public readonly RequiredResourceList RequiredUpgradeItems = new();
        public int CraftAmount = 1;

        public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            Prefab = PrefabManager.RegisterPrefab(assetBundleFileName, prefabName, folderName, addToObjectDb: true);
            RegisteredItems.Add(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void registerRecipesInObjectDB(ObjectDB objectDB)
        {
            ItemDrop item = Prefab.GetComponent<ItemDrop>()!;
            foreach (CraftingStationConfig station in Crafting.Stations.Where(s => s.Table != CraftingTable.Disabled))
            {
                Recipe recipe = ScriptableObject.CreateInstance<Recipe>();
                recipe.name = $"{Prefab.name}_Recipe_{station.custom ?? station.Table.ToString()}";
                recipe.m_item = item;
                recipe.m_craftingStation = station.Table switch
                {
                    CraftingTable.Inventory => null,
                    CraftingTable.Custom => ZNetScene.instance.GetPrefab(station.custom!)?.GetComponent<CraftingStation>(),
                    _ => ZNetScene.instance.GetPrefab(StationPrefabName(station.Table))?.GetComponent<CraftingStation>()
                };
                recipe.m_minStationLevel = station.level;
                objectDB.m_recipes.Add(recipe);
                _recipes.Add(recipe);
            }
            UpdateCraftConfig();
        }

        private static string StationPrefabName(CraftingTable table) => table switch
        {
            CraftingTable.ArtisanTable => "piece_artisanstation",
            CraftingTable.MageTable => "piece_magetable",
            CraftingTable.BlackForge => "blackforge",
            _ => "piece_" + table.ToString().ToLowerInvariant()
        };

        /// <summary>Writes the craft amount and the craft and upgrade costs into this item's recipes.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateCraftConfig()
        {
            var resources = new List<Piece.Requirement>();
            foreach (string name in RequiredItems.Requirements.Concat(RequiredUpgradeItems.Requirements).Select(r => r.itemName).Distinct())
            {
                ItemDrop? resItem = ObjectDB.instance.GetItemPrefab(name)?.GetComponent<ItemDrop>();
                if (resItem == null) continue;
                resources.Add(new Piece.Requirement
                {
                    m_resItem = resItem,
                    m_amount = RequiredItems.Requirements.Where(r => r.itemName == name).Sum(r => r.amount),
                    m_amountPerLevel = RequiredUpgradeItems.Requirements.Where(r => r.itemName == name).Sum(r => r.amount),
                    m_recover = RequiredItems.Requirements.Concat(RequiredUpgradeItems.Requirements).First(r => r.itemName == name).recover
                });
            }
            foreach (Recipe recipe in _recipes)
            {
                recipe.m_amount = CraftAmount;
                recipe.m_resources = resources.ToArray();
            }
        }

        internal static void RegisterRecipes(ObjectDB objectDB)
        {
            foreach (Item item in RegisteredItems)
            {
                item._recipes.Clear();
                item.registerRecipesInObjectDB(objectDB);
            }
        }
    }

    public static class PrefabManager
    {
        internal static readonly List<GameObject> ZnetOnlyPrefabs = new();
        internal static readonly List<GameObject> ObjectDBPrefabs = new();
        private static bool _patched;

        public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets") =>
            AssetBundle.LoadEmbedded(assetBundleFileName, folderName)
            ?? throw new InvalidOperationException($"Asset bundle {assetBundleFileName} is not embedded in any loaded assembly.");

        public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName = "assets") =>
            RegisterPrefab(assetBundleFileName, prefabName, folderName, addToObjectDb: false);

        internal static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName, bool addToObjectDb)
        {
            GameObject prefab = RegisterAssetBundle(assetBundleFileName, folderName).LoadAsset<GameObject>(prefabName)
                ?? throw new InvalidOperationException($"Prefab {prefabName} is not in asset bundle {assetBundleFileName}.");
            (addToObjectDb ? ObjectDBPrefabs : ZnetOnlyPrefabs).Add(prefab);
            Patch();
            return prefab;
        }

        private static void Patch()
        {
            if (_patched) return;
            _patched = true;
            var harmony = new Harmony("org.bepinex.helpers.ItemManager");
            harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"), prefix: new HarmonyMethod(typeof(PrefabManager), nameof(Patch_ZNetSceneAwake)));
            harmony.Patch(AccessTools.Method(typeof(ObjectDB), "Awake"),
                prefix: new HarmonyMethod(typeof(PrefabManager), nameof(Patch_ObjectDBAwake)),
                postfix: new HarmonyMethod(typeof(PrefabManager), nameof(Patch_ObjectDBAwakePostfix)));
        }

        private static void Patch_ZNetSceneAwake(ZNetScene __instance)
        {
            foreach (GameObject prefab in ZnetOnlyPrefabs.Concat(ObjectDBPrefabs).Where(p => !__instance.m_prefabs.Contains(p)))
                __instance.m_prefabs.Add(prefab);
        }

        private static void Patch_ObjectDBAwake(ObjectDB __instance)
        {
            foreach (GameObject prefab in ObjectDBPrefabs.Where(p => !__instance.m_items.Contains(p)))
            {
                __instance.m_items.Add(prefab);
                ItemDrop.ItemData.SharedData shared = prefab.GetComponent<ItemDrop>()!.m_itemData.m_shared;
                foreach (StatusEffect? effect in new[] { shared.m_attackStatusEffect, shared.m_equipStatusEffect, shared.m_setStatusEffect, shared.m_consumeStatusEffect })
                    if (effect != null && !__instance.m_StatusEffects.Contains(effect))
                        __instance.m_StatusEffects.Add(effect);
            }
        }

        private static void Patch_ObjectDBAwakePostfix(ObjectDB __instance) => Item.RegisterRecipes(__instance);
    }
}
