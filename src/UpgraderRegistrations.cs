/*
 * Adds a tier-specific upgrader item as an extra requirement to the recipes of the listed armor
 * and weapons. Two Harmony postfixes on ItemManager.Item call Apply: one after
 * registerRecipesInObjectDB, and one after UpdateCraftConfig. Apply maps the item's prefab name to
 * a rank through ArmorTiers or WeaponTiers and finds the matching Upgrader prefab. It then
 * rewrites each recipe for that item so the recipe carries one upgrader requirement.
 */
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace Vikings_Magic {
  internal static class UpgraderRegistrations {
    /// <summary>
    /// Maps armor prefab names to ranks 0 through 6. The rank becomes the digit in the upgrader
    /// name, and being a key here selects the Armor suffix.
    /// </summary>
    private static readonly Dictionary<string, int> ArmorTiers = new Dictionary<string, int>() {
      { "RDM_meadows_hat", 0 },
      { "RDM_meadows_chest", 0 },
      { "RDM_meadows_legs", 0 },
      { "RDM_meadows_cape", 0 },
      { "RDM_bforest_hat", 1 },
      { "RDM_bforest_chest", 1 },
      { "RDM_bforest_legs", 1 },
      { "RDM_bforest_cape", 1 },
      { "RDM_swamp_hat", 2 },
      { "RDM_swamp_chest", 2 },
      { "RDM_swamp_legs", 2 },
      { "RDM_swamp_cape", 2 },
      { "RDM_mountain_hat", 3 },
      { "RDM_mountain_chest", 3 },
      { "RDM_mountain_legs", 3 },
      { "RDM_mountain_cape", 3 },
      { "RDM_plains_hat", 4 },
      { "RDM_plains_chest", 4 },
      { "RDM_plains_legs", 4 },
      { "RDM_plains_cape", 4 },
      { "RDM_mistlands_hat", 5 },
      { "RDM_mistlands_chest", 5 },
      { "RDM_mistlands_legs", 5 },
      { "RDM_mistlands_cape", 5 },
      { "RDM_ashlands_hat", 6 },
      { "RDM_ashlands_chest", 6 },
      { "RDM_ashlands_legs", 6 },
      { "RDM_ashlands_cape", 6 },
      { "RDM_bforest_healer_helmet", 1 },
      { "RDM_bforest_healer_chest", 1 },
      { "RDM_bforest_healer_legs", 1 },
      { "RDM_bforest_healer_cape", 1 },
      { "RDM_mountain_healer_helmet", 3 },
      { "RDM_mountain_healer_chest", 3 },
      { "RDM_mountain_healer_legs", 3 },
      { "RDM_mountain_healer_cape", 3 },
      { "RDM_mistlands_healer_helmet", 5 },
      { "RDM_mistlands_healer_chest", 5 },
      { "RDM_mistlands_healer_legs", 5 },
      { "RDM_mistlands_healer_cape", 5 }
    };
    /// <summary>
    /// Maps weapon prefab names to ranks. Apply only checks this table when the name is not in
    /// ArmorTiers.
    /// </summary>
    private static readonly Dictionary<string, int> WeaponTiers = new Dictionary<string, int>() {
      { "RDM_staff_begin", 0 },
      { "RDM_staff_meadows", 0 },
      { "RDM_staff_bforest", 1 },
      { "RDM_staff_swamp", 2 },
      { "RDM_staff_mountain", 3 },
      { "RDM_staff_plains", 4 },
      { "RDM_staff_mistlands", 5 },
      { "RDM_staff_ashlands", 6 },
      { "RDM_wand_bforest", 1 },
      { "RDM_wand_swamp", 2 },
      { "RDM_wand_mountain", 3 },
      { "RDM_wand_plains", 4 },
      { "RDM_protection_orb_bforest", 1 },
      { "RDM_protection_orb_swamp", 2 },
      { "RDM_protection_orb_mountain", 3 },
      { "RDM_protection_orb_plains", 4 }
    };
    [HarmonyPatch(typeof(ItemManager.Item), "registerRecipesInObjectDB")]
    private static class Patch_Item_RegisterRecipesInObjectDB {
      /// <summary>
      /// Runs after the original method and receives the same objectDB argument.
      /// </summary>
      private static void Postfix(ItemManager.Item __instance, ObjectDB objectDB)
        => Apply(__instance, objectDB);
    }

    [HarmonyPatch(typeof(ItemManager.Item), "UpdateCraftConfig")]
    private static class Patch_Item_UpdateCraftConfig {
      /// <summary>
      /// Uses ObjectDB.instance, which can be null when no database exists yet; Apply returns early
      /// in that case.
      /// </summary>
      private static void Postfix(ItemManager.Item __instance)
        => Apply(__instance, ObjectDB.instance);
    }

    private static void Apply(ItemManager.Item item, ObjectDB objectDB) {
      if (objectDB == null)
        return;
      // Items in neither table are left alone, so only the listed prefabs gain an upgrader.
      if (!ArmorTiers.TryGetValue(item.Prefab.name, out int rank) && !WeaponTiers.TryGetValue(item.Prefab.name, out rank))
        return;
      // Example: RDM_swamp_chest has rank 2 and is an armor key, which gives Upgrader2Armor.
      // RDM_wand_plains gives Upgrader4Weapon.
      string name = string.Format("Upgrader{0}{1}", rank, ArmorTiers.ContainsKey(item.Prefab.name) ? "Armor" : "Weapon");
      GameObject upgraderPrefab = objectDB.GetItemPrefab(name);
      ItemDrop upgraderDrop = upgraderPrefab != null
          ? upgraderPrefab.GetComponent<ItemDrop>()
          : null;
      ItemDrop itemDrop = item.Prefab.GetComponent<ItemDrop>();
      // These comparisons use Unity's null check. If either ItemDrop is missing, no recipe is
      // changed.
      if (upgraderDrop == null || itemDrop == null)
        return;
      foreach (Recipe recipe in objectDB.m_recipes) {
        // Only recipes whose output is this item's ItemDrop are changed.
        if (recipe.m_item == itemDrop) {
          List<Piece.Requirement> requirementList = new List<Piece.Requirement>(recipe.m_resources);
          // Earlier upgrader entries are removed before one is added, so repeated calls from
          // registration and config updates do not stack duplicates.
          requirementList.RemoveAll(requirement => requirement.m_upgraderResource);
          // Adds exactly one upgrader per recipe, with a per-level amount of zero.
          requirementList.Add(new Piece.Requirement() {
            m_resItem = upgraderDrop,
            m_amount = 1,
            m_amountPerLevel = 0,
            m_upgraderResource = true
          });
          recipe.m_resources = requirementList.ToArray();
        }
      }
    }
  }
}
