// Codex slot integration: registration + equip/unequip lifecycle + set-effect hooks.
#nullable enable
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;

namespace Vikings_Magic
{
    [HarmonyPatch(typeof(Humanoid))]
    internal static class CodexSlotPatches
    {
        /// <summary>
        /// Holds, per player, the stable hashes of the status effects this class added on the last
        /// update, so the next update removes those, unless the worn equipment still gives them,
        /// before re-adding.
        /// </summary>
        private static readonly Dictionary<Humanoid, List<int>> LastAppliedCodexEffects = new();

        /// <summary>
        /// True only for the local player, and only while Game, ZNet and ZDOMan instances exist.
        /// Otherwise equipment refresh and codex status effects are skipped.
        /// </summary>
        private static bool CanApplyRuntimeEquipmentEffects(Humanoid humanoid)
        {
            if (humanoid == null)
                return false;

            if (Game.instance == null)
                return false;

            if (ZNet.instance == null)
                return false;

            if (ZDOMan.instance == null)
                return false;

            if (Player.m_localPlayer == null)
                return false;

            return humanoid == Player.m_localPlayer;
        }

        /// <summary>
        /// Rebuilds the humanoid's equipment after a codex slot change. Equip effects play only
        /// when requested and an item is given.
        /// </summary>
        internal static void RefreshRuntimeEquipment(Humanoid humanoid, ItemDrop.ItemData? item, bool triggerEquipEffects)
        {
            if (!CanApplyRuntimeEquipmentEffects(humanoid))
                return;

            humanoid.SetupEquipment();

            if (triggerEquipEffects && item is not null)
                humanoid.TriggerEquipEffect(item);
        }

        // Existing players can appear with equipped items never processed through the equip
        // lifecycle, so a resync re-derives the slot from the real inventory state.
        [HarmonyPatch(nameof(Humanoid.Awake))]
        [HarmonyPostfix]
        private static void Awake_Postfix(Humanoid __instance)
        {
            if (__instance is not Player)
                return;

            CodexSlot.Register(__instance);
        }

        [HarmonyPatch(nameof(Humanoid.Start))]
        [HarmonyPostfix]
        private static void Start_Postfix(Humanoid __instance)
        {
            if (__instance is not Player)
                return;

            // A second resync at Start re-reads the equipped flags as they stand at that point.
            CodexSlot.ResyncEquippedCodex(__instance);
        }

        [HarmonyPostfix]
        [HarmonyPatch(nameof(Humanoid.OnDestroy))]
        private static void OnDestroy_Postfix(Humanoid __instance)
        {
            if (__instance is not Player)
                return;

            CodexSlot.Unregister(__instance);
            // Drops the player from both per-player dictionaries so destroyed players are not kept
            // referenced.
            LastAppliedCodexEffects.Remove(__instance);
        }

        /// <summary>
        /// For codex items this prefix replaces equipping. It always returns false so the original
        /// does not run, and it reports success through __result. Non-players, null items and
        /// non-codex items go to the original.
        /// </summary>
        [HarmonyPrefix]
        [HarmonyPatch(nameof(Humanoid.EquipItem))]
        private static bool EquipItem_Prefix(ref bool __result, Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects)
        {
            if (__instance is not Player player)
                return true;

            if (item is null)
                return true;

            if (!CodexSlot.IsCodexItem(item))
                return true;

            if (!player.GetInventory().ContainsItem(item))
            {
                __result = false;
                return false;
            }

            if (player.InAttack() || player.InDodge())
            {
                __result = false;
                return false;
            }

            // Equipping proceeds only when dead, not swimming, or on the ground. The durability,
            // DLC and world-level checks must then also pass, and any failure falls through to
            // __result false.
            if (player.IsDead() || !player.IsSwimming() || player.IsOnGround())
            {
                if (!item.m_shared.m_useDurability || item.m_durability > 0f)
                {
                    if (string.IsNullOrEmpty(item.m_shared.m_dlc) || DLCMan.instance.IsDLCInstalled(item.m_shared.m_dlc))
                    {
                        // Rejects Utility or Trinket items whose world level is below the current
                        // one when the world level is above zero. For example, world level 2
                        // rejects an item of level 1.
                        bool isBelowWorldLevel = Game.m_worldLevel > 0 &&
                                              item.m_worldLevel < Game.m_worldLevel &&
                                              (item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Utility ||
                                               item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Trinket);

                        if (!isBelowWorldLevel)
                        {
                            ItemDrop.ItemData? previousItem = CodexSlot.GetEquippedCodex(player);
                            // Only one codex at a time: a different tracked codex is unflagged and
                            // the slot cleared before the new one is stored.
                            if (previousItem is not null && !ReferenceEquals(previousItem, item))
                            {
                                previousItem.m_equipped = false;
                                CodexSlot.SetEquippedCodex(player, null);
                            }

                            CodexSlot.SetEquippedCodex(player, item);
                            item.m_equipped = true;

                            // Re-equipping the codex that is already tracked refreshes equipment
                            // without replaying equip effects.
                            RefreshRuntimeEquipment(player, item, triggerEquipEffects && !ReferenceEquals(previousItem, item));
                            __result = true;
                            return false;
                        }
                    }
                }
            }

            __result = false;
            return false;
        }

        /// <summary>
        /// Handles only the codex currently tracked for this player. Any other item, including an
        /// untracked codex, goes to the original method.
        /// </summary>
        [HarmonyPatch(nameof(Humanoid.UnequipItem))]
        [HarmonyPrefix]
        private static bool UnequipItem_Prefix(Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects, bool __runOriginal)
        {
            // If an earlier prefix already cancelled the original, it stays cancelled.
            if (!__runOriginal)
                return false;

            if (__instance is not Player)
                return true;

            if (item is null)
                return true;

            if (!CodexSlot.IsCodexItem(item))
                return true;

            ItemDrop.ItemData? currentEquippedItem = CodexSlot.GetEquippedCodex(__instance);
            if (!ReferenceEquals(currentEquippedItem, item))
                return true;

            CodexSlot.SetEquippedCodex(__instance, null);
            // Slot and flag are both cleared before the refresh, so the rebuilt equipment no
            // longer includes the codex.
            item.m_equipped = false;
            RefreshRuntimeEquipment(__instance, item, triggerEquipEffects);

            return false;
        }

        [HarmonyPatch(nameof(Humanoid.IsItemEquiped))]
        [HarmonyPostfix]
        private static void IsItemEquipped_Postfix(ref bool __result, Humanoid __instance, ItemDrop.ItemData item)
        {
            // Only turns a false answer into true; a true from the original stands.
            if (__result)
                return;

            if (__instance is not Player)
                return;

            if (!CodexSlot.IsCodexItem(item))
                return;

            ItemDrop.ItemData? codex = CodexSlot.GetEquippedCodex(__instance);
            if (ReferenceEquals(codex, item))
                __result = true;
        }

        [HarmonyPatch(nameof(Humanoid.GetEquipmentWeight))]
        [HarmonyPostfix]
        private static void GetEquipmentWeight_Postfix(ref float __result, Humanoid __instance)
        {
            if (__instance is not Player)
                return;

            ItemDrop.ItemData? codex = CodexSlot.GetEquippedCodex(__instance);
            // The codex's shared weight is added on top of what the original computed.
            if (codex is not null)
                __result += codex.m_shared.m_weight;
        }

        [HarmonyPostfix]
        [HarmonyPatch(nameof(Humanoid.GetSetCount))]
        private static void GetSetCount_Postfix(ref int __result, Humanoid __instance, string setName)
        {
            if (__instance is not Player)
                return;

            ItemDrop.ItemData? codex = CodexSlot.GetEquippedCodex(__instance);
            if (codex is null)
                return;

            // Counts the codex as one more piece of its set. For example, two armour pieces of a
            // set plus a codex of the same set return 3.
            if (codex.m_shared.m_setName == setName)
                __result++;
        }

        /// <summary>
        /// Runs before the original so the codex is unequipped, without equip effects, through the
        /// patched UnequipItem.
        /// </summary>
        [HarmonyPatch(nameof(Humanoid.UnequipAllItems))]
        [HarmonyPrefix]
        private static void UnequipAllItems_Prefix(Humanoid __instance)
        {
            if (__instance is not Player)
                return;

            ItemDrop.ItemData? codex = CodexSlot.GetEquippedCodex(__instance);
            if (codex is not null)
                __instance.UnequipItem(codex, triggerEquipEffects: false);
        }

        [HarmonyPatch(nameof(Humanoid.DropItem))]
        [HarmonyPrefix]
        private static void DropItem_Prefix(Humanoid __instance, Inventory inventory, ItemDrop.ItemData item, int amount)
        {
            if (__instance is not Player)
                return;

            if (item is null)
                return;

            if (!CodexSlot.IsCodexItem(item))
                return;

            // Skipped for non-positive amounts and quest items.
            if (amount <= 0 || item.m_shared.m_questItem)
                return;

            // A null inventory argument falls back to the player's own. The codex is unequipped
            // only if it is really in that inventory, so a drop does not leave a stale slot.
            Inventory? actualInventory = inventory ?? __instance.GetInventory();
            if (actualInventory == null || !actualInventory.ContainsItem(item))
                return;

            __instance.UnequipItem(item, triggerEquipEffects: false);
        }

        /// <summary>
        /// After the original rebuilds equipment effects, this re-applies the codex's equip effect
        /// and, when its set is complete, its set effect, both at the codex's quality.
        /// </summary>
        [HarmonyPatch(nameof(Humanoid.UpdateEquipmentStatusEffects))]
        [HarmonyPostfix]
        private static void UpdateEquipmentStatusEffects_Postfix(Humanoid __instance)
        {
            if (!CanApplyRuntimeEquipmentEffects(__instance))
                return;

            SEMan? seman = __instance.m_seman;
            if (seman == null)
                return;

            // Effects from the previous update are removed first, so a swapped or removed codex
            // loses its effects; one that the original still applies for worn equipment stays.
            if (LastAppliedCodexEffects.TryGetValue(__instance, out List<int>? oldCodexEffects) && oldCodexEffects != null)
            {
                for (int i = 0; i < oldCodexEffects.Count; i++)
                    if (!__instance.m_equipmentStatusEffects.Any(se => se.NameHash() == oldCodexEffects[i]))
                        seman.RemoveStatusEffect(oldCodexEffects[i]);

                oldCodexEffects.Clear();
            }
            else
            {
                oldCodexEffects = new List<int>();
            }

            ItemDrop.ItemData? equippedCodex = CodexSlot.GetEquippedCodex(__instance);
            if (equippedCodex != null)
            {
                ItemDrop.ItemData.SharedData? shared = equippedCodex.m_shared;
                if (shared is not null)
                {
                    StatusEffect? equipEffect = shared.m_equipStatusEffect;
                    if (equipEffect != null)
                    {
                        int hash = equipEffect.name.GetStableHashCode();
                        seman.AddStatusEffect(hash, resetTime: false, itemLevel: equippedCodex.m_quality);
                        oldCodexEffects.Add(hash);
                    }

                    StatusEffect? setEffect = shared.m_setStatusEffect;
                    if (setEffect != null &&
                        !string.IsNullOrEmpty(shared.m_setName) &&
                        __instance.GetSetCount(shared.m_setName) >= shared.m_setSize)
                    {
                        int hash = setEffect.name.GetStableHashCode();
                        seman.AddStatusEffect(hash, resetTime: false, itemLevel: equippedCodex.m_quality);
                        oldCodexEffects.Add(hash);
                    }
                }
            }

            // Empty lists are not kept, so players without codex effects have no entry.
            if (oldCodexEffects.Count > 0)
                LastAppliedCodexEffects[__instance] = oldCodexEffects;
            else
                LastAppliedCodexEffects.Remove(__instance);
        }
    }
}
