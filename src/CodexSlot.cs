/*
 * Keeps, for each player, a reference to the one codex item treated as equipped, and decides what
 * counts as a codex from its drop prefab name. Reads go through GetEquippedCodex. It trusts the
 * tracked item only while it is still a codex, is flagged equipped and is in the player's
 * inventory; otherwise it rescans the inventory for the first equipped codex. The Humanoid patches
 * register players on Awake, resync on Start, write the slot on equip and unequip, and unregister
 * on destroy.
 */
#nullable enable
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vikings_Magic
{
    // Dedicated AEPI slot for Codex items (RDM_codex_*): one equipped at a time. The item is
    // tracked by reference and resynced from the inventory when the tracked entry is stale.
    internal static class CodexSlot
    {
        /// <summary>
        /// Keys are Player instances only; a null value means the player is registered but has no
        /// codex.
        /// </summary>
        private static readonly Dictionary<Humanoid, ItemDrop.ItemData?> EquippedCodexByHumanoid = new();
        /// <summary>
        /// Cache keyed by the shared item data reference, so every item of one kind shares a single
        /// result.
        /// </summary>
        private static readonly Dictionary<ItemDrop.ItemData.SharedData, bool> CodexByShared = new();
        private const string CodexPrefabPrefix = "RDM_codex_";

        // Already-existing players may carry equipment before registration, so registration
        // also does a live resync.
        internal static void Register(Humanoid humanoid)
        {
            if (humanoid is not Player)
                return;

            // Placeholder entry that the resync below fills.
            if (!EquippedCodexByHumanoid.ContainsKey(humanoid))
                EquippedCodexByHumanoid[humanoid] = null;

            ResyncEquippedCodex(humanoid);
        }

        internal static void Unregister(Humanoid humanoid)
        {
            if (humanoid == null)
                return;

            EquippedCodexByHumanoid.Remove(humanoid);
        }

        internal static ItemDrop.ItemData? GetEquippedCodex(Humanoid humanoid)
        {
            if (humanoid is not Player)
                return null;

            // Untracked players are registered on demand, which also resyncs them.
            if (!EquippedCodexByHumanoid.TryGetValue(humanoid, out ItemDrop.ItemData? trackedItem))
            {
                Register(humanoid);
                EquippedCodexByHumanoid.TryGetValue(humanoid, out trackedItem);
            }

            if (IsValidEquippedCodex(humanoid, trackedItem))
                return trackedItem;

            // The entry is stale, e.g. the codex was unequipped or removed outside these patches.
            // Rescan, then validate again before returning.
            ResyncEquippedCodex(humanoid);
            EquippedCodexByHumanoid.TryGetValue(humanoid, out trackedItem);
            return IsValidEquippedCodex(humanoid, trackedItem) ? trackedItem : null;
        }

        internal static void SetEquippedCodex(Humanoid humanoid, ItemDrop.ItemData? item)
        {
            if (humanoid is not Player)
                return;

            // A non-codex item clears the slot instead of being stored.
            if (item is not null && !IsCodexItem(item))
            {
                EquippedCodexByHumanoid[humanoid] = null;
                return;
            }

            EquippedCodexByHumanoid[humanoid] = item;
        }

        internal static bool IsCodexItem(ItemDrop.ItemData? item)
        {
            // Matches the exact prefix "RDM_codex_" on the drop prefab name.
            // Memoized by shared data so repeated lookups skip the string build.
            if (item is null)
                return false;

            ItemDrop.ItemData.SharedData? shared = item.m_shared;
            if (shared is not null && CodexByShared.TryGetValue(shared, out bool cached))
                return cached;

            GameObject? dropPrefab = item.m_dropPrefab;
            // This case is not cached, so the same shared data can still be classified later once
            // a prefab is present.
            if (dropPrefab == null)
                return false;

            // The comparison is ordinal and case-sensitive, so "rdm_codex_a" does not match.
            bool result = Utils.GetPrefabName(dropPrefab.name).StartsWith(CodexPrefabPrefix, StringComparison.Ordinal);
            if (shared is not null)
                CodexByShared[shared] = result;

            return result;
        }

        internal static void ResyncEquippedCodex(Humanoid humanoid)
        {
            if (humanoid is not Player)
                return;

            Inventory? inventory = humanoid.GetInventory();
            if (inventory is null)
            {
                EquippedCodexByHumanoid[humanoid] = null;
                return;
            }

            List<ItemDrop.ItemData> items = inventory.GetAllItems();
            // If several codex items are flagged equipped, the first one in inventory order
            // becomes the tracked one.
            for (int index = 0; index < items.Count; index++)
            {
                ItemDrop.ItemData? item = items[index];
                if (item is null || !item.m_equipped || !IsCodexItem(item))
                    continue;

                EquippedCodexByHumanoid[humanoid] = item;
                return;
            }

            EquippedCodexByHumanoid[humanoid] = null;
        }

        /// <summary>
        /// Cheap checks run first; the inventory membership test runs last.
        /// </summary>
        private static bool IsValidEquippedCodex(Humanoid humanoid, ItemDrop.ItemData? item)
        {
            if (humanoid == null)
                return false;

            if (item == null)
                return false;

            if (!IsCodexItem(item))
                return false;

            if (!item.m_equipped)
                return false;

            Inventory? inventory = humanoid.GetInventory();
            if (inventory == null)
                return false;

            return inventory.ContainsItem(item);
        }
    }
}
