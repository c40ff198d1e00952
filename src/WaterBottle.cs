/*
 * Turns the mod's empty water bottle into a full one when the local player uses it while standing
 * in water in the Meadows, Black Forest or Plains. A Harmony prefix on Humanoid.UseItem checks the
 * item, the biome and the player's height against the zone water level. It then swaps the stack
 * for a clone that carries the full bottle's prefab and shared data, in the same slot. A stack
 * larger than the full bottle's stack limit is split instead: one limit-sized full stack is added
 * and the empty stack shrinks by that amount. After a fill, the original use is skipped, a sound
 * is spawned, and further fills are held off for 0.25 seconds.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace Vikings_Magic;

internal static class WaterBottle
{
    // Empty item to intercept and full item to create when a biome-valid water fill succeeds.
    private const string EmptyPrefabName = "RDM_water_bootle_empty";
    private const string FullPrefabName = "RDM_water_bootle_full";
    // Existing sound prefab used for fill feedback.
    private const string FillSfxPrefabName = "sfx_water_bottle_rd_magic";
    // Allow normal biome water level snapping, but do not treat dry land above it as fillable water.
    private const float WaterEpsilon = 0.1f;
    private const float GroundEpsilon = 0.15f;
    // Prevent accidental double replacement if the native use path runs more than once in a frame.
    private static float _nextAllowedTime;

    /// <summary>
    /// These are bit flags, so IsAllowedBiome accepts a position whose biome shares any of these
    /// bits.
    /// </summary>
    private static readonly Heightmap.Biome AllowedBiomes =
        Heightmap.Biome.Meadows | Heightmap.Biome.BlackForest | Heightmap.Biome.Plains;

    // Detect the mod's unfilled water bottle by prefab first, then fall back to known localized name tokens.
    private static bool IsEmptyBottle(ItemDrop.ItemData item)
    {
        if (item == null) return false;

        if (item.m_dropPrefab != null && item.m_dropPrefab.name == EmptyPrefabName) return true;

        // The name fallback covers items whose drop prefab is missing or named differently.
        string shared = item.m_shared?.m_name;
        if (!string.IsNullOrEmpty(shared))
        {
            if (shared == "$item_RDM_water_bootle_empty") return true;
            if (shared == "$RDM_water_bootle_empty") return true;
            if (shared == EmptyPrefabName) return true;
        }

        return false;
    }

    private static bool IsAllowedBiome(Vector3 pos)
    {
        Heightmap.Biome biome = Heightmap.FindBiome(pos);
        return (biome & AllowedBiomes) != 0;
    }

    // Avoid counting shoreline or dry ground above the biome's configured water level.
    private static bool IsPlayerInWaterByLevel(Player player)
    {
        ZoneSystem zones = ZoneSystem.instance;
        if (zones == null) return false;

        float waterLevel = zones.m_waterLevel;
        Vector3 pos = player.transform.position;

        // Example with a water level of 30: a player at y 30.05 passes, while one at 30.2 is
        // rejected.
        if (pos.y > waterLevel + WaterEpsilon) return false;

        float groundHeight = zones.GetGroundHeight(pos);
        // The ground must lie at least 0.15 below the water level. For example, with a level of
        // 30, ground at 29.9 is rejected as shoreline and ground at 29.8 passes.
        if (groundHeight > waterLevel - GroundEpsilon) return false;

        return true;
    }

    // Spawn the mod's sound prefab for water fill feedback.
    private static void PlayFillSfx(Vector3 pos)
    {
        if (ZNetScene.instance == null) return;

        GameObject prefab = ZNetScene.instance.GetPrefab(FillSfxPrefabName);
        if (prefab == null) return;

        UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity);
    }

    // Clone the empty item data so existing quality state survives the replacement.
    [CanBeNull]
    private static ItemDrop.ItemData CreateFullItemData(int stack, ItemDrop.ItemData sourceItem)
    {
        if (ObjectDB.instance == null) return null;

        GameObject fullPrefab = ObjectDB.instance.GetItemPrefab(FullPrefabName);
        if (fullPrefab == null) return null;

        ItemDrop fullDrop = fullPrefab.GetComponent<ItemDrop>();
        if (fullDrop == null) return null;

        // Starts from the empty item, then overwrites only the shared data, prefab, stack and
        // equipped flag.
        ItemDrop.ItemData data = sourceItem.Clone();
        data.m_shared = fullDrop.m_itemData.m_shared;
        data.m_dropPrefab = fullPrefab;
        data.m_stack = stack;
        data.m_equipped = false;
        // GetMaxDurability now reads the full bottle's shared data, so durability is capped at the
        // full bottle's maximum. For example, 80 becomes 50 if the full bottle allows 50.
        data.m_durability = Mathf.Min(data.GetMaxDurability(), sourceItem.m_durability);

        return data;
    }

    // Match the replacement item to the existing full water bottle stack limit.
    private static int GetFullMaxStack()
    {
        GameObject fullPrefab = ObjectDB.instance != null ? ObjectDB.instance.GetItemPrefab(FullPrefabName) : null;
        ItemDrop fullDrop = fullPrefab != null ? fullPrefab.GetComponent<ItemDrop>() : null;

        // A missing full prefab yields int.MaxValue, so no stack counts as oversized;
        // CreateFullItemData then returns null and the fill is refused.
        return fullDrop != null ? Mathf.Max(1, fullDrop.m_itemData.m_shared.m_maxStackSize) : int.MaxValue;
    }

    // Replace the empty stack in its current slot so fuel slots, hotbar slots, and stack position survive.
    private static bool TryReplaceStackInSameSlot(Player player, Inventory inventory, ItemDrop.ItemData emptyItem)
    {
        // The 0.25 s window set after each fill rejects repeat calls, and the item must still be
        // in this inventory.
        if (Time.time < _nextAllowedTime || inventory == null) return false;
        if (!inventory.ContainsItem(emptyItem)) return false;

        int fullMaxStack = GetFullMaxStack();
        // Example: 15 empties with a full-bottle limit of 10 take the partial path, which makes 10
        // full and leaves 5 empty.
        if (emptyItem.m_stack > fullMaxStack)
            return TryFillPartialStack(player, inventory, emptyItem, fullMaxStack);

        ItemDrop.ItemData fullClone = CreateFullItemData(emptyItem.m_stack, emptyItem);
        if (fullClone == null || fullClone.m_stack <= 0) return false;

        // This intentionally edits the inventory list directly; Inventory.AddItem can move items into a new slot.
        List<ItemDrop.ItemData> all = inventory.GetAllItems();
        int index = all.IndexOf(emptyItem);
        if (index < 0) return false;

        all[index] = fullClone;
        // Raises the inventory's change notification after the direct list edit.
        inventory.Changed(false, false);

        _nextAllowedTime = Time.time + 0.25f;
        PlayFillSfx(player.transform.position);
        return true;
    }

    // Partial-stack fill creates one full stack, removes only that amount from the original stack, and stops cleanly.
    private static bool TryFillPartialStack(Player player, Inventory inventory, ItemDrop.ItemData emptyItem, int amount)
    {
        ItemDrop.ItemData fullClone = CreateFullItemData(amount, emptyItem);
        if (fullClone == null) return false;
        // Checked before touching the stack, so a full inventory leaves the empties as they were
        // and the fill is refused.
        if (!inventory.CanAddItem(fullClone, amount)) return false;

        // Shrinks the stack first and then adds the full stack; if AddItem still fails, the amount
        // is put back.
        emptyItem.m_stack -= amount;
        if (!inventory.AddItem(fullClone))
        {
            emptyItem.m_stack += amount;
            inventory.Changed(false, false);
            return false;
        }

        _nextAllowedTime = Time.time + 0.25f;
        PlayFillSfx(player.transform.position);
        return true;
    }


    // Interception is keyed by the mod's unfilled water bottle prefab.
    // If the water check passes, it always uses the full water bottle prefab.
    // No generic water filling, food filling, cauldrons, or boiling is allowed.
    [HarmonyPatch(typeof(Humanoid))]
    private static class Patch_Humanoid_UseItem
    {
        [HarmonyPatch("UseItem")]
        [HarmonyPatch(new Type[] { typeof(Inventory), typeof(ItemDrop.ItemData), typeof(bool) })]
        private static bool Prefix(Humanoid __instance, Inventory inventory, ItemDrop.ItemData item, bool fromInventoryGui)
        {
            // Only the local player's own uses are intercepted; every other use runs normally.
            if (__instance is not Player player) return true;
            if (Player.m_localPlayer != player) return true;
            if (!IsEmptyBottle(item)) return true;

            Vector3 pos = player.transform.position;

            if (!IsAllowedBiome(pos)) return true;
            if (!IsPlayerInWaterByLevel(player)) return true;

            // Returning false skips the game's own UseItem once the stack has been swapped. A
            // failed swap, including one inside the throttle window, lets the normal use run.
            if (TryReplaceStackInSameSlot(player, inventory ?? player.GetInventory(), item)) return false;

            return true;
        }
    }
}
