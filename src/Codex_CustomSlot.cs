/*
 * Keeps a separate per-player Codex slot: any item whose drop prefab name begins with RDM_codex_
 * is held in a static dictionary keyed by the Humanoid, instead of one of the game's regular
 * equipment slots. Harmony patches on Humanoid register players on Awake, resync from the
 * inventory's m_equipped flags on Start, and drop their entries on OnDestroy. EquipItem and
 * UnequipItem prefixes take over Codex items, flip m_equipped and update the dictionary, then
 * rebuild equipment for the local player. Postfixes make IsItemEquiped, equipment weight and set
 * counts include the stored Codex, and the status-effect postfix adds its equip and set effects
 * while remembering their hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
    /// <summary>
    /// Static slot store. Reads go through GetEquippedCodex, which checks the stored entry against
    /// the live inventory and rescans when it is stale, so a wrong entry is corrected on the next
    /// read.
    /// </summary>
    internal static class CodexCustomSlotManager
    {
        // Store the currently equipped Codex per Humanoid instance (by reference).
        private static readonly Dictionary<Humanoid, ItemDrop.ItemData?> EquippedCodexByHumanoid =
            new Dictionary<Humanoid, ItemDrop.ItemData?>();

        // Prefab-based codex detection, cached per shared item data.
        private const string CodexPrefabPrefix = "RDM_codex_";
        /// <summary>
        /// Keyed by the SharedData reference and never cleared, so each shared item definition is
        /// classified only once. A result is cached only when the item has shared data and a drop
        /// prefab.
        /// </summary>
        private static readonly Dictionary<ItemDrop.ItemData.SharedData, bool> CodexByShared =
            new Dictionary<ItemDrop.ItemData.SharedData, bool>();

        /// <summary>
        /// Adds a null entry without overwriting an existing one. The resync then replaces it with
        /// any Codex already flagged equipped in the inventory, for example one restored from a
        /// save.
        /// </summary>
        internal static void Register(Humanoid humanoid)
        {
            // Non-players return before any dictionary write, so creatures never get entries.
            if (humanoid is not Player) return;
            if (!EquippedCodexByHumanoid.ContainsKey(humanoid)) EquippedCodexByHumanoid[humanoid] = null;

            // Pick up a Codex that is already marked as equipped in the inventory.
            ResyncEquippedCodex(humanoid);
        }

        internal static void Unregister(Humanoid humanoid)
        {
            if (humanoid == null) return;
            EquippedCodexByHumanoid.Remove(humanoid);
        }

        /// <summary>
        /// Resolves in this order: lazily register, return the stored item if it is still valid,
        /// otherwise rescan the inventory, otherwise return null. Example: the stored Codex has
        /// left the inventory, so IsValidEquippedCodex fails; the resync finds no other equipped
        /// Codex, stores null and returns false, and the method returns null.
        /// </summary>
        internal static ItemDrop.ItemData? GetEquippedCodex(Humanoid humanoid)
        {
            if (humanoid is not Player) return null;

            if (!EquippedCodexByHumanoid.TryGetValue(humanoid, out ItemDrop.ItemData? item))
            {
                Register(humanoid);
                EquippedCodexByHumanoid.TryGetValue(humanoid, out item);
            }

            if (IsValidEquippedCodex(humanoid, item)) return item;

            if (ResyncEquippedCodex(humanoid))
            {
                EquippedCodexByHumanoid.TryGetValue(humanoid, out item);
                // The rescanned candidate goes through the same validity check before it is
                // returned.
                return IsValidEquippedCodex(humanoid, item) ? item : null;
            }

            return null;
        }

        /// <summary>
        /// Writes only the dictionary and never touches m_equipped, so callers must set the flag
        /// themselves. A non-Codex item clears the slot instead of being ignored.
        /// </summary>
        internal static void SetEquippedCodex(Humanoid humanoid, ItemDrop.ItemData? item)
        {
            if (humanoid is not Player) return;

            // Safety: never store a non-codex prefab into the codex slot.
            if (item != null && !IsCodexPrefab(item))
            {
                EquippedCodexByHumanoid[humanoid] = null;
                return;
            }

            EquippedCodexByHumanoid[humanoid] = item;
        }

        /// <summary>
        /// Checks the cache first. On a miss it tests the prefab name from Utils.GetPrefabName
        /// against the prefix with an ordinal, case-sensitive StartsWith, then caches the result.
        /// </summary>
        internal static bool IsCodexPrefab(ItemDrop.ItemData? item)
        {
            if (item == null) return false;

            ItemDrop.ItemData.SharedData? shared = item.m_shared;
            if (shared is not null && CodexByShared.TryGetValue(shared, out bool cached)) return cached;

            GameObject? prefab = item.m_dropPrefab;
            // No cache entry is written here, so a later call for an item whose drop prefab is set
            // can still be classified.
            if (prefab == null) return false;
            bool isCodex = Utils.GetPrefabName(prefab.name).StartsWith(CodexPrefabPrefix, StringComparison.Ordinal);
            if (shared is not null) CodexByShared[shared] = isCodex;
            return isCodex;
        }

        /// <summary>
        /// Same test as IsCodexPrefab. It is also passed as the item predicate when the slot is
        /// registered.
        /// </summary>
        internal static bool IsCodexItem(ItemDrop.ItemData? item)
        {
            return IsCodexPrefab(item);
        }

        /// <summary>
        /// Clears the slot only if it holds this exact item reference. The item's m_equipped flag
        /// is left unchanged, and a humanoid with no entry is not registered.
        /// </summary>
        internal static void ClearIfMatches(Humanoid humanoid, ItemDrop.ItemData? item)
        {
            if (humanoid == null || item == null) return;

            if (!EquippedCodexByHumanoid.TryGetValue(humanoid, out ItemDrop.ItemData? eqItem)) return;
            if (!ReferenceEquals(eqItem, item)) return;

            EquippedCodexByHumanoid[humanoid] = null;
        }

        /// <summary>
        /// Takes the first item in GetAllItems order that is flagged equipped and is a Codex. If
        /// several are flagged, only that first one is stored and the others keep their flag.
        /// Returns true only when one is found; otherwise the entry becomes null.
        /// </summary>
        internal static bool ResyncEquippedCodex(Humanoid humanoid)
        {
            if (humanoid is not Player) return false;

            Inventory? inventory = humanoid.GetInventory();
            if (inventory == null)
            {
                EquippedCodexByHumanoid[humanoid] = null;
                return false;
            }

            List<ItemDrop.ItemData> items = inventory.GetAllItems();
            for (int i = 0; i < items.Count; i++)
            {
                ItemDrop.ItemData candidate = items[i];
                if (candidate == null) continue;
                if (!candidate.m_equipped) continue;
                if (!IsCodexPrefab(candidate)) continue;

                EquippedCodexByHumanoid[humanoid] = candidate;
                return true;
            }

            EquippedCodexByHumanoid[humanoid] = null;
            return false;
        }

        /// <summary>
        /// Valid means non-null, a Codex prefab, flagged equipped and still contained in the
        /// humanoid's current inventory. Failing any of these triggers the resync in
        /// GetEquippedCodex.
        /// </summary>
        private static bool IsValidEquippedCodex(Humanoid humanoid, ItemDrop.ItemData? item)
        {
            if (humanoid == null) return false;
            if (item == null) return false;
            if (!IsCodexPrefab(item)) return false;
            if (!item.m_equipped) return false;

            Inventory? inventory = humanoid.GetInventory();
            if (inventory == null) return false;
            return inventory.ContainsItem(item);
        }
    }

    /// <summary>
    /// Patches on Humanoid that route Codex items through CodexCustomSlotManager. Every patch
    /// returns early for non-players, so other humanoids keep vanilla behaviour.
    /// </summary>
    [HarmonyPatch(typeof(Humanoid))]
    internal static class CodexSlot_HumanoidPatches
    {
        /// <summary>
        /// For each player, the status-effect name hashes this code added in the last
        /// UpdateEquipmentStatusEffects pass, so the next pass can remove exactly those.
        /// </summary>
        private static readonly Dictionary<Humanoid, List<int>> LastAppliedCodexEffects =
            new Dictionary<Humanoid, List<int>>();

        /// <summary>
        /// Runtime equipment changes are applied only to the local player, and only once the game,
        /// network and ZDO managers exist. Remote players and early startup calls skip them.
        /// </summary>
        private static bool CanApplyRuntimeEquipmentEffects(Humanoid humanoid)
        {
            if (humanoid == null) return false;
            if (Game.instance == null) return false;
            if (ZNet.instance == null) return false;
            if (ZDOMan.instance == null) return false;
            if (Player.m_localPlayer == null) return false;
            if (!ReferenceEquals(humanoid, Player.m_localPlayer)) return false;
            return true;
        }

        /// <summary>
        /// SetupEquipment rebuilds the humanoid's equipment state. The equip effect is replayed
        /// only when requested and an item is given.
        /// </summary>
        internal static void RefreshRuntimeEquipment(Humanoid humanoid, ItemDrop.ItemData? item, bool triggerEquipEffects)
        {
            if (!CanApplyRuntimeEquipmentEffects(humanoid)) return;

            humanoid.SetupEquipment();

            if (triggerEquipEffects && item != null) humanoid.TriggerEquipEffect(item);
        }

        [HarmonyPatch(nameof(Humanoid.Awake)), HarmonyPostfix]
        private static void Awake_Postfix(Humanoid __instance)
        {
            if (!__instance.IsPlayer()) return;
            CodexCustomSlotManager.Register(__instance);
        }

        [HarmonyPatch(nameof(Humanoid.Start)), HarmonyPostfix]
        private static void Start_Postfix(Humanoid __instance)
        {
            if (!__instance.IsPlayer()) return;
            // Resync the Codex slot once the inventory has been restored.
            CodexCustomSlotManager.ResyncEquippedCodex(__instance);
        }

        [HarmonyPatch(nameof(Humanoid.OnDestroy)), HarmonyPostfix]
        private static void OnDestroy_Postfix(Humanoid __instance)
        {
            if (!__instance.IsPlayer()) return;
            CodexCustomSlotManager.Unregister(__instance);
            LastAppliedCodexEffects.Remove(__instance);
        }

        // Only redirect EquipItem for Codex items; run original logic for everything else.
        [HarmonyPatch(nameof(Humanoid.EquipItem))]
        [HarmonyPrefix]
        private static bool EquipItem_Prefix(ref bool __result, Humanoid __instance, ItemDrop.ItemData? item, bool triggerEquipEffects)
        {
            if (!__instance.IsPlayer()) return true;           // do nothing for non‑players
            if (item == null) return true;
            if (!CodexCustomSlotManager.IsCodexItem(item)) return true; // run original logic

            // Validate like vanilla
            if (__instance.GetInventory().ContainsItem(item) &&
                !__instance.InAttack() && !__instance.InDodge() &&
                (__instance.IsDead() || !__instance.IsSwimming() || __instance.IsOnGround()) &&
                (!item.m_shared.m_useDurability || item.m_durability > 0f) &&
                (string.IsNullOrEmpty(item.m_shared.m_dlc) || DLCMan.instance.IsDLCInstalled(item.m_shared.m_dlc)) &&
                !(Game.m_worldLevel > 0 && item.m_worldLevel < Game.m_worldLevel && (
                    item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Utility ||
                    item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Trinket)))
            {
                // Automatically deactivate the current Codex piece (if any)
                ItemDrop.ItemData? prev = CodexCustomSlotManager.GetEquippedCodex(__instance);
                // Swapping Codices clears the old item's flag and slot first. Re-equipping the
                // Codex already in the slot skips this block, so it is not unequipped.
                if (prev != null && !ReferenceEquals(prev, item))
                {
                    prev.m_equipped = false;
                    CodexCustomSlotManager.SetEquippedCodex(__instance, null);
                }

                // Mark it as equipped and store it
                CodexCustomSlotManager.SetEquippedCodex(__instance, item);
                item.m_equipped = true;
                // The equip effect plays only when the item differs from the previous Codex;
                // re-equipping the same one only rebuilds equipment.
                RefreshRuntimeEquipment(__instance, item, triggerEquipEffects && !ReferenceEquals(prev, item));
                __result = true;
                return false; // skip original
            }

            // Failed validation still skips vanilla EquipItem for Codex items, so they never reach
            // a regular equipment slot.
            __result = false;
            return false; // keep vanilla return-value semantics
        }

        // Only redirect UnequipItem for Codex items; run original logic for everything else.
        [HarmonyPatch(nameof(Humanoid.UnequipItem))]
        [HarmonyPrefix]
        private static bool UnequipItem_Prefix(Humanoid __instance, ItemDrop.ItemData? item, bool triggerEquipEffects, bool __runOriginal)
        {
            // __runOriginal is false when an earlier prefix already skipped the original;
            // returning false keeps it skipped.
            if (!__runOriginal) return false;
            if (!__instance.IsPlayer()) return true;           // do nothing for non‑players
            if (item == null) return true;
            if (!CodexCustomSlotManager.IsCodexItem(item)) return true; // run original logic

            ItemDrop.ItemData? eq = CodexCustomSlotManager.GetEquippedCodex(__instance);
            if (!ReferenceEquals(eq, item)) return true; // not our equipped Codex: run original logic

            // Unequip the Codex from our slot.
            CodexCustomSlotManager.SetEquippedCodex(__instance, null);
            item.m_equipped = false;
            RefreshRuntimeEquipment(__instance, item, triggerEquipEffects);
            return false; // block original for Codex so AzuEpi's transpiler doesn't see it
        }

        // If our Codex is equipped, IsItemEquiped returns true even when AzuEpi's native slot doesn't hold it.
        [HarmonyPatch(nameof(Humanoid.IsItemEquiped)), HarmonyPostfix]
        private static void IsItemEquipped_Postfix(ref bool __result, Humanoid __instance, ItemDrop.ItemData item)
        {
            // Only raises a false result to true; a true result from vanilla is never lowered.
            if (__result) return;
            if (!__instance.IsPlayer()) return;
            if (!CodexCustomSlotManager.IsCodexItem(item)) return;
            if (ReferenceEquals(CodexCustomSlotManager.GetEquippedCodex(__instance), item)) __result = true;
        }

        [HarmonyPatch(nameof(Humanoid.GetEquipmentWeight)), HarmonyPostfix]
        private static void GetEquipmentWeight_Postfix(ref float __result, Humanoid __instance)
        {
            if (!__instance.IsPlayer()) return;
            // Add Codex weight.
            ItemDrop.ItemData? eq = CodexCustomSlotManager.GetEquippedCodex(__instance);
            // Adds the Codex weight on top of the vanilla total.
            if (eq != null) __result += eq.m_shared.m_weight;
        }

        [HarmonyPatch(nameof(Humanoid.GetSetCount)), HarmonyPostfix]
        private static void GetSetCount_Postfix(ref int __result, Humanoid __instance, string setName)
        {
            if (!__instance.IsPlayer()) return;
            ItemDrop.ItemData? eq = CodexCustomSlotManager.GetEquippedCodex(__instance);
            if (eq == null) return;
            // Example: vanilla counts two worn pieces of a set and the Codex has the same set
            // name, so the count becomes 3. The status-effect postfix below compares this count
            // with m_setSize.
            if (eq.m_shared.m_setName == setName) ++__result;
        }

        [HarmonyPatch(nameof(Humanoid.UnequipAllItems)), HarmonyPrefix]
        private static void UnequipAllItems_Prefix(Humanoid __instance)
        {
            if (!__instance.IsPlayer()) return;
            // Unequip only our Codex before vanilla UnequipAllItems runs
            ItemDrop.ItemData? eq = CodexCustomSlotManager.GetEquippedCodex(__instance);
            // This call goes through UnequipItem_Prefix, which clears the slot and flag before
            // vanilla unequips the rest. No equip effect is triggered.
            if (eq != null) __instance.UnequipItem(eq, false);
        }

        // Unequip a dropped Codex before the drop logic runs
        [HarmonyPatch(nameof(Humanoid.DropItem)), HarmonyPrefix]
        private static void DropItem_Prefix(Humanoid __instance, Inventory inventory, ItemDrop.ItemData item, int amount)
        {
            if (!__instance.IsPlayer()) return;
            if (item == null) return;
            if (!CodexCustomSlotManager.IsCodexItem(item)) return;

            // replicate vanilla condition
            if (amount <= 0 || item.m_shared.m_questItem) return;

            // use the given inventory if provided, else the humanoid's own
            Inventory? inv = inventory ?? __instance.GetInventory();
            // Skips the unequip when the item is not in the inventory being dropped from.
            if (inv == null || !inv.ContainsItem(item)) return;

            // Routed through UnequipItem_Prefix, so the slot is cleared before the drop logic
            // runs.
            __instance.UnequipItem(item, false);
        }

        // Fires when vanilla re-applies equipment/set status effects.
        [HarmonyPatch("UpdateEquipmentStatusEffects")]
        [HarmonyPostfix]
        private static void UpdateEquipmentStatusEffects_Postfix(Humanoid __instance)
        {
            // Same local-player and manager checks as the runtime refresh, so remote players never
            // get Codex effects added here.
            if (!CanApplyRuntimeEquipmentEffects(__instance)) return;

            SEMan? seMan = __instance.m_seman;
            if (seMan == null) return;

            // Remove ONLY the Codex statuses we previously added (do not touch other sources,
            // so one that vanilla still applies for worn equipment stays)
            if (LastAppliedCodexEffects.TryGetValue(__instance, out List<int>? last) && last != null)
            {
                // A remembered hash is kept if vanilla's m_equipmentStatusEffects still lists it.
                // Example: an armor set effect that is also the Codex set effect stays active
                // after the Codex is removed.
                for (int i = 0; i < last.Count; i++)
                    if (!__instance.m_equipmentStatusEffects.Any(se => se.NameHash() == last[i]))
                        seMan.RemoveStatusEffect(last[i], false);
                // The list is cleared and reused for this pass's hashes.
                last.Clear();
            }
            else
            {
                last = new List<int>();
            }

            // Equip + set (only for the equipped Codex)
            ItemDrop.ItemData? eq = CodexCustomSlotManager.GetEquippedCodex(__instance);
            // With no Codex equipped, nothing is added; the list stays empty and the dictionary
            // entry is removed below.
            if (eq != null)
            {
                ItemDrop.ItemData.SharedData? shared = eq.m_shared;
                if (shared is not null)
                {
                    // Equip effect
                    StatusEffect? equipSE = shared.m_equipStatusEffect;
                    if (equipSE != null)
                    {
                        int seHash = equipSE.name.GetStableHashCode();
                        seMan.AddStatusEffect(seHash, false, eq.m_quality, 0f, -1);
                        last.Add(seHash);
                    }

                    // Set effect: only if we meet the minimum
                    StatusEffect? setSE = shared.m_setStatusEffect;
                    if (setSE != null && !string.IsNullOrEmpty(shared.m_setName))
                    {
                        // The count includes the Codex itself through GetSetCount_Postfix.
                        // Example: m_setSize 4, three worn pieces plus the Codex gives 4, so the
                        // set effect is added.
                        int setCount = __instance.GetSetCount(shared.m_setName);
                        if (setCount >= shared.m_setSize)
                        {
                            int seHash = setSE.name.GetStableHashCode();
                            seMan.AddStatusEffect(seHash, false, eq.m_quality, 0f, -1);
                            last.Add(seHash);
                        }
                    }
                }
            }

            // Store applied hashes for next pass (or forget if empty)
            if (last.Count > 0)
                LastAppliedCodexEffects[__instance] = last;
            else
                LastAppliedCodexEffects.Remove(__instance);
        }
    }
}
