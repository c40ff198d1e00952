/*
 * Locks healer armor from being re-equipped for a time after a piece is removed while a healer set
 * bonus is active. The unequip prefix records in Harmony state whether the item is an equipped
 * listed piece with a set effect present. If so, and the item is now off, the postfix stores a
 * CE_Seconds cooldown through MagicCooldowns and shows its status effect. The equip prefix blocks
 * any listed piece while more than 0.1 seconds remain. All twelve pieces share one group, so the
 * lock covers the whole set, and spawning restores the effect from saved data.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class SetEquipCooldown
    {
        /// <summary>
        /// This is passed as the id argument only; the stored keys and effect name are built from
        /// GroupId.
        /// </summary>
        private const string CooldownId = "healer_armor_equip_global";
        private const string GroupId = "global";
        private const string CustomKeyPrefix = "vmagic_cd_healer_armor_equip_";
        private const string SePrefix = "SE_VMAGIC_CD_HEALER_ARMOR_EQUIP_";
        private const string SeToken = "$se_equip_healer";
        private const string CooldownIconSpriteName = "armor_cooldown_icon";

        /// <summary>
        /// Both entries are dereferenced with ! in the patches. A null throws inside their try
        /// blocks, so the patches fall back to the game's default behavior.
        /// </summary>
        internal static ConfigEntry<bool>? CE_Enable = null;
        internal static ConfigEntry<float>? CE_Seconds = null;

        private static readonly HashSet<string> Pieces = new HashSet<string>(StringComparer.Ordinal)
        {
            "QUARORO_bforest_healer_helmet",
            "QUARORO_bforest_healer_chest",
            "QUARORO_bforest_healer_legs",
            "QUARORO_bforest_healer_cape",
            "QUARORO_mountain_healer_helmet",
            "QUARORO_mountain_healer_chest",
            "QUARORO_mountain_healer_legs",
            "QUARORO_mountain_healer_cape",
            "QUARORO_mistlands_healer_helmet",
            "QUARORO_mistlands_healer_chest",
            "QUARORO_mistlands_healer_legs",
            "QUARORO_mistlands_healer_cape"
        };

        private static readonly int[] HealerSetEffectHashes =
        {
            "SetEffect_healer_bforest".GetStableHashCode(),
            "SetEffect_healer_mountain".GetStableHashCode(),
            "SetEffect_healer_mistlands".GetStableHashCode()
        };

        private static Sprite? _cooldownIcon;

        private static void EnsureIcon()
        {
            if (_cooldownIcon != null) return;
            _cooldownIcon = Magic_AssetLoader.GetSprite(CooldownIconSpriteName);
        }

        /// <summary>
        /// With the single group "global", these give vmagic_cd_healer_armor_equip_global_last,
        /// vmagic_cd_healer_armor_equip_global_duration and SE_VMAGIC_CD_HEALER_ARMOR_EQUIP_GLOBAL.
        /// </summary>
        private static string LastKey(string groupId) => CustomKeyPrefix + MagicCooldowns.SanitizeKey(groupId) + "_last";
        private static string DurationKey(string groupId) => CustomKeyPrefix + MagicCooldowns.SanitizeKey(groupId) + "_duration";
        private static string SeName(string groupId) => SePrefix + MagicCooldowns.SanitizeKey(groupId).ToUpperInvariant();

        private static bool TryGetGroupFromItem(ItemDrop.ItemData item, out string groupId)
        {
            groupId = string.Empty;
            if (item?.m_dropPrefab == null) return false;

            // Matches on the drop prefab's name, so an item without a drop prefab is never locked.
            string pn = Utils.GetPrefabName(item.m_dropPrefab) ?? string.Empty;
            if (pn.Length == 0) return false;

            if (!Pieces.Contains(pn)) return false;
            groupId = GroupId;
            return true;
        }

        /// <summary>
        /// Treats the set bonus as active if any of the three set-effect hashes is on the
        /// character; any exception counts as no bonus.
        /// </summary>
        private static bool HasHealerSetEffect(Humanoid humanoid)
        {
            if (humanoid == null) return false;

            try
            {
                var inv = ((Character)humanoid).GetSEMan();
                if (inv == null) return false;

                for (int i = 0; i < HealerSetEffectHashes.Length; i++)
                {
                    if (inv.GetStatusEffect(HealerSetEffectHashes[i]) != null)
                        return true;
                }
            }
            catch { }

            return false;
        }
        private static bool IsOnCooldown(Player player, string groupId, out float remaining)
        {
            remaining = 0f;
            if (string.IsNullOrEmpty(groupId)) return false;

            return MagicCooldowns.IsOnCooldown(
				player,
				CooldownId,
                LastKey(groupId),
                DurationKey(groupId),
				SeName(groupId),
                out remaining);
        }

        private static void RegisterRemoval(Player player, string groupId, float duration)
        {
            if (string.IsNullOrEmpty(groupId)) return;

            MagicCooldowns.RegisterUse(
                player,
				CooldownId,
                LastKey(groupId),
                DurationKey(groupId),
				duration);
        }

        private static void ApplyCooldownStatusEffect(Player player, string groupId, float duration)
        {
            if (string.IsNullOrEmpty(groupId)) return;

            EnsureIcon();
            MagicCooldowns.ApplyStatusEffect(
                player,
                SeName(groupId),
                SeToken,
                _cooldownIcon,
                duration,
                ceilDuration: true);
        }

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.EquipItem))]
        internal static class Patch_EquipItem
        {
            private static bool Prefix(ref bool __result, Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects)
            {
                try
                {
                    if (__instance == null || !((Character)__instance).IsPlayer()) return true;
                    if (!CE_Enable!.Value) return true;
                    if (!TryGetGroupFromItem(item, out string groupId)) return true;
                    if (!(__instance is Player player)) return true;

                    // Allows equipping once 0.1 seconds or less remain.
                    if (IsOnCooldown(player, groupId, out float remaining) && remaining > 0.1f)
                    {
                        // Skipping the original with __result false reports the equip as failed to
                        // the caller.
                        __result = false;
                        ApplyCooldownStatusEffect(player, groupId, remaining);
                        return false;
                    }

                    return true;
                }
                catch
                {
                    return true;
                }
            }
        }

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.UnequipItem))]
        internal static class Patch_UnequipItem
        {
            private static void Prefix(Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects, ref bool __state)
            {
                __state = false;
                try
                {
                    if (__instance == null || !((Character)__instance).IsPlayer()) return;
                    if (!CE_Enable!.Value) return;
                    if (!TryGetGroupFromItem(item, out string groupId)) return;
                    // Equipped state and set bonus are checked before the original runs; the
                    // postfix then confirms the piece actually came off.
                    if (!__instance.IsItemEquiped(item)) return;
                    if (!HasHealerSetEffect(__instance)) return;

                    __state = true;
                }
                catch
                {
                    __state = false;
                }
            }

            private static void Postfix(Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects, bool __state)
            {
                try
                {
                    if (!__state) return;
                    if (__instance == null || !((Character)__instance).IsPlayer()) return;
                    if (!CE_Enable!.Value) return;
                    if (!TryGetGroupFromItem(item, out string groupId)) return;
                    if (__instance.IsItemEquiped(item)) return;
                    if (!(__instance is Player player)) return;

                    // A zero or negative setting turns the lock off; otherwise the full configured
                    // time is stored and shown.
                    float seconds = Mathf.Max(0f, CE_Seconds!.Value);
                    if (seconds <= 0f) return;

                    RegisterRemoval(player, groupId, seconds);
                    ApplyCooldownStatusEffect(player, groupId, seconds);
                }
                catch { }
            }
        }

        [HarmonyPatch(typeof(Player), nameof(Player.OnSpawned))]
        internal static class Patch_Player_OnSpawned
        {
            private static void Postfix(Player __instance)
            {
                try
                {
                    if (__instance == null) return;
                    if (!CE_Enable!.Value) return;

                    // The cooldown lives in custom data, so on spawn the effect is re-added with
                    // the time left, and expired or malformed data is cleared by the check itself.
                    if (IsOnCooldown(__instance, GroupId, out float remaining) && remaining > 0.1f)
                    {
                        ApplyCooldownStatusEffect(__instance, GroupId, remaining);
                    }
                }
                catch { }
            }
        }
    }
}
