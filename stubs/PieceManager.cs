// Small working replacement for the PieceManager library (no registry serves it): a BuildPiece
// loads its prefab from the plug-in's asset bundle and records its build station, category and
// costs; the piece is added to ZNetScene through ItemManager's prefab registration, and its station
// and costs are resolved when ObjectDB awakes. MaterialReplacer keeps the prefabs registered for a
// shader swap.
#nullable enable
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
    public enum CraftingTable
    {
        None,
        Workbench,
        Forge,
        Stonecutter,
        Cauldron,
        ArtisanTable,
        BlackForge,
        GaldrTable,
        Custom
    }

    public class BuildPiece
    {
        internal static readonly List<BuildPiece> RegisteredPieces = new();
        private static bool _patched;

        public readonly GameObject Prefab;
        public readonly RequiredResourcesList RequiredItems = new();
        public readonly CraftingStationList Crafting = new();
        public readonly BuildingPieceCategoryList Category = new();
        public readonly SpecialPropertiesConfig SpecialProperties = new();

        public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            Prefab = ItemManager.PrefabManager.RegisterPrefab(assetBundleFileName, prefabName, folderName);
            RegisteredPieces.Add(this);
            if (_patched) return;
            _patched = true;
            new Harmony("org.bepinex.helpers.PieceManager").Patch(AccessTools.Method(typeof(ObjectDB), "Awake"),
                postfix: new HarmonyMethod(typeof(BuildPiece), nameof(Patch_ObjectDBAwake)));
        }

        /// <summary>
        /// The piece is never added to a build tool's piece table here, and AdminOnly is never
        /// read, whereas the library puts the piece into the hammer's list and hides admin-only
        /// pieces from other players.
        /// </summary>
        private static void Patch_ObjectDBAwake(ObjectDB __instance)
        {
            foreach (BuildPiece buildPiece in RegisteredPieces)
            {
                Piece piece = buildPiece.Prefab.GetComponent<Piece>()!;
                piece.m_category = buildPiece.Category.Category;
                CraftingTable table = buildPiece.Crafting.Table;
                string stationName = table == CraftingTable.Custom ? buildPiece.Crafting.custom! : "piece_" + table.ToString().ToLowerInvariant();
                piece.m_craftingStation = table == CraftingTable.None ? null : ZNetScene.instance.GetPrefab(stationName)?.GetComponent<CraftingStation>();
                piece.m_resources = buildPiece.RequiredItems.Requirements
                    .Select(r => (r, item: __instance.GetItemPrefab(r.itemName)?.GetComponent<ItemDrop>()))
                    .Where(x => x.item != null)
                    .Select(x => new Piece.Requirement { m_resItem = x.item!, m_amount = x.r.amount, m_recover = x.r.recover })
                    .ToArray();
            }
        }
    }

    public class RequiredResourcesList
    {
        public readonly List<Requirement> Requirements = new();

        public void Add(string item, int amount, bool recover) => Requirements.Add(new Requirement { itemName = item, amount = amount, recover = recover });
    }

    public struct Requirement
    {
        public string itemName;
        public int amount;
        public bool recover;
    }

    public class CraftingStationList
    {
        public CraftingTable Table = CraftingTable.None;
        public string? custom;

        public void Set(CraftingTable table) => Table = table;
        public void Set(string customTable)
        {
            Table = CraftingTable.Custom;
            custom = customTable;
        }
    }

    public class BuildingPieceCategoryList
    {
        public string Category = "";

        public void Set(string customCategory) => Category = customCategory;
    }

    public class SpecialPropertiesConfig
    {
        public bool AdminOnly;
    }

    public static class MaterialReplacer
    {
        public enum ShaderType
        {
            PieceShader,
            VegetationShader,
            RockShader,
            RugShader,
            GrassShader,
            CustomCreature,
            UseUnityShader
        }

        public static readonly Dictionary<GameObject, ShaderType> ObjectsForShaderReplace = new();

        /// <summary>
        /// The object and shader type are only recorded; no shader is swapped, unlike the library,
        /// which replaces the materials' shaders once the game has loaded.
        /// </summary>
        public static void RegisterGameObjectForShaderSwap(GameObject go, ShaderType type) => ObjectsForShaderReplace[go] = type;
    }
}
