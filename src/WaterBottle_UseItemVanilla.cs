/*
 * Lets the local player fill empty water bottles by using them while standing in water in the
 * Meadows, BlackForest or Plains biomes. A Harmony prefix on Humanoid.UseItem runs the checks and,
 * on success, turns empties into full bottles and returns false, so the original UseItem is
 * skipped; any failed check lets it run. Stacks that fit the full bottle's max stack are swapped
 * in place, larger ones give up one max-size chunk. A shared timestamp limits fills to one per
 * 0.25 seconds.
 */
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class WaterBottle_UseItemVanilla
    {
        private const string EmptyPrefabName = "RDM_water_bootle_empty";
        private const string FullPrefabName = "RDM_water_bootle_full";
        private const string FillSfxPrefabName = "sfx_water_bottle_rd_magic";

        private const Heightmap.Biome AllowedBiomes = Heightmap.Biome.Meadows | Heightmap.Biome.BlackForest | Heightmap.Biome.Plains;
        /// <summary>
        /// The player's Y may be at most this far above sea level to count as in water.
        /// </summary>
        private const float WaterEpsilon = 0.10f;
        /// <summary>
        /// The ground must lie at least this far below sea level, so standing at the shoreline
        /// doesn't count.
        /// </summary>
        private const float GroundEpsilon = 0.15f;

        /// <summary>
        /// Time.time before which fills are refused; moved 0.25 s ahead after each successful fill.
        /// </summary>
        private static float _nextAllowedTime;

        [HarmonyPatch(typeof(Humanoid))]
        private static class Humanoid_UseItem_Patch
        {
            [HarmonyPatch("UseItem", new[] { typeof(Inventory), typeof(ItemDrop.ItemData), typeof(bool) })]
            private static bool Prefix(Humanoid __instance, Inventory inventory, ItemDrop.ItemData item, bool fromInventoryGui)
            {
                Player player = __instance as Player;
                // Only the local player's own use is intercepted; other humanoids go through the
                // original UseItem.
                if (player == null || Player.m_localPlayer != player) return true;
                if (!IsEmptyBottle(item)) return true;

                Vector3 pos = player.transform.position;
                if (!IsAllowedBiome(pos)) return true;
                if (!IsPlayerInWaterByLevel(player)) return true;

                Inventory targetInvetory = inventory ?? player.GetInventory();
                if (TryReplaceStackInSameSlot(player, targetInvetory, item))
                    return false;

                return true;
            }
        }

        private static bool IsEmptyBottle(ItemDrop.ItemData item)
        {
            if (item == null) return false;
            // Recognised by its drop prefab name or by one of three accepted m_shared.m_name
            // values.
            if (item.m_dropPrefab != null && item.m_dropPrefab.name == EmptyPrefabName) return true;

            string tok = item.m_shared != null ? item.m_shared.m_name : null;
            if (!string.IsNullOrEmpty(tok))
            {
                if (tok == "$item_RDM_water_bootle_empty") return true;
                if (tok == "$RDM_water_bootle_empty") return true;
                if (tok == EmptyPrefabName) return true;
            }
            return false;
        }

        private static bool IsAllowedBiome(Vector3 pos)
        {
            var biome = Heightmap.FindBiome(pos);
            // Bitmask test: true when the biome at pos shares any flag with the allowed set;
            // Swamp, for example, gives 0 and the use passes through.
            return (biome & AllowedBiomes) != 0;
        }

        private static bool IsPlayerInWaterByLevel(Player player)
        {
            ZoneSystem zs = ZoneSystem.instance;
            if (zs == null) return false;

            float waterY = zs.m_waterLevel;
            Vector3 p = player.transform.position;
            if (p.y > waterY + WaterEpsilon) return false;

            // Example with sea level 30: a player at Y 30.05 passes; ground at 29.9 then fails,
            // being above 29.85, while ground at 29.5 passes.
            float groundY = zs.GetGroundHeight(p);
            if (groundY > waterY - GroundEpsilon) return false;

            return true;
        }

        private static void PlayFillSfx(Vector3 pos)
        {
            if (ZNetScene.instance == null) return;
            var prefab = ZNetScene.instance.GetPrefab(FillSfxPrefabName);
            if (prefab == null) return;
            Object.Instantiate(prefab, pos, Quaternion.identity);
        }

        private static ItemDrop.ItemData CreateFullItemData(int stack, ItemDrop.ItemData sourceItem)
        {
            ObjectDB odb = ObjectDB.instance;
            if (odb == null) return null;

            GameObject fullPrefab = odb.GetItemPrefab(FullPrefabName);
            if (fullPrefab == null) return null;

            var drop = fullPrefab.GetComponent<ItemDrop>();
            if (drop == null) return null;

            // Starts from a clone of the empty item, then swaps in the full bottle's shared data
            // and prefab and clamps durability to the full bottle's max.
            ItemDrop.ItemData one = sourceItem.Clone();
            one.m_shared = drop.m_itemData.m_shared;
            one.m_dropPrefab = fullPrefab;
            one.m_stack = stack;
            one.m_equipped = false;
            one.m_durability = Mathf.Min(one.GetMaxDurability(), sourceItem.m_durability);
            return one;
        }

        private static int GetFullMaxStack()
        {
            GameObject fullPrefab = ObjectDB.instance != null ? ObjectDB.instance.GetItemPrefab(FullPrefabName) : null;
            ItemDrop fullDrop = fullPrefab != null ? fullPrefab.GetComponent<ItemDrop>() : null;
            // Gives int.MaxValue when the full prefab can't be found, so no split happens and
            // CreateFullItemData returns null, leaving the use unhandled.
            return fullDrop != null ? Mathf.Max(1, fullDrop.m_itemData.m_shared.m_maxStackSize) : int.MaxValue;
        }

        private static bool TryReplaceStackInSameSlot(Player player, Inventory inventory, ItemDrop.ItemData emptyItem)
        {
            if (Time.time < _nextAllowedTime || inventory == null || !inventory.ContainsItem(emptyItem))
                return false;

            int fullMaxStack = GetFullMaxStack();
            if (emptyItem.m_stack > fullMaxStack)
                return TryFillPartialStack(player, inventory, emptyItem, fullMaxStack);

            ItemDrop.ItemData fullItem = CreateFullItemData(emptyItem.m_stack, emptyItem);
            if (fullItem == null || fullItem.m_stack <= 0)
                return false;

            List<ItemDrop.ItemData> allItems = inventory.GetAllItems();
            int slotIndex = allItems.IndexOf(emptyItem);
            if (slotIndex < 0)
                return false;

            // Puts the full item in the empty one's place in the item list and marks the inventory
            // changed; the count is kept, so 4 empties become 4 full.
            allItems[slotIndex] = fullItem;
            inventory.Changed(false, false);
            _nextAllowedTime = Time.time + 0.25f;
            PlayFillSfx(player.transform.position);
            return true;
        }

        private static bool TryFillPartialStack(Player player, Inventory inventory, ItemDrop.ItemData emptyItem, int amount)
        {
            ItemDrop.ItemData fullChunk = CreateFullItemData(amount, emptyItem);
            // CanAddItem is checked before the empty stack is reduced, so a full inventory leaves
            // everything untouched.
            if (fullChunk == null || !inventory.CanAddItem(fullChunk, amount))
                return false;

            // Example: 12 empties with a full max of 5 leave 7 empty and add 5 full; if AddItem
            // still fails, the 5 are given back.
            emptyItem.m_stack -= amount;
            if (!inventory.AddItem(fullChunk))
            {
                emptyItem.m_stack += amount;
                inventory.Changed(false, false);
                return false;
            }

            _nextAllowedTime = Time.time + 0.25f;
            PlayFillSfx(player.transform.position);
            return true;
        }
    }
}
