/*
 * Puts one cooldown on the secondary attack of seven staff weapons. A Harmony prefix on
 * Humanoid.StartAttack blocks a listed staff's secondary attack while more than 0.1 s of the
 * stored cooldown remains; the postfix, once an attack really started, records the use through
 * MagicCooldowns and shows a status effect for the configured seconds. All staves share one
 * cooldown id, so firing any staff's secondary holds back the others. A postfix on
 * Player.OnSpawned re-applies the status effect with the remaining time when a stored cooldown is
 * running and the effect isn't present.
 */
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vikings_Magic
{
    internal static class WeaponSecondaryCooldown
    {
        private const string CooldownId = "staff_secondary";
        private const string CustomDataKeyLast = "vmagic_cd_staff_secondary_last";
        private const string CustomDataKeyDuration = "vmagic_cd_staff_secondary_duration";
        private const string SeName = "SE_VMAGIC_CD_STAFF_SECONDARY";
        private const string SeToken = "$se_cooldown_global_staff";

        /// <summary>
        /// Compared ordinally with Utils.GetPrefabName of the weapon's drop prefab, so entries must
        /// match exactly.
        /// </summary>
        private static readonly HashSet<string> StaffPrefabs = new HashSet<string>(StringComparer.Ordinal)
        {
            "RDM_staff_meadows",
            "RDM_staff_bforest",
            "RDM_staff_swamp",
            "RDM_staff_mountain",
            "RDM_staff_plains",
            "RDM_staff_mistlands",
            "RDM_staff_ashlands",
        };

        // === CONFIG ===
        internal static ConfigEntry<bool> CE_Enable;
        /// <summary>
        /// Both entries start null and must be bound before the patches run, since they read .Value
        /// without null checks.
        /// </summary>
        internal static ConfigEntry<float> CE_Seconds;

        private const string CooldownIconSpriteName = "staff_cooldown_icon";
        private static Sprite _cooldownIcon;

        /// Apply staff secondary cooldown.
        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.StartAttack), new Type[] { typeof(Character), typeof(bool) })]
        internal static class Patch_Humanoid_StartAttack
        {
            private static bool Prefix(Humanoid __instance, Character target, bool secondaryAttack)
            {
                // Primary attacks are left alone here; WeaponPrimaryGlobalCooldown patches the
                // same method for them.
                if (!secondaryAttack)
                    return true;
                if (__instance == null || !__instance.IsPlayer())
                    return true;
                if (!WeaponSecondaryCooldown.CE_Enable.Value)
                    return true;

                Player player = __instance as Player;
                if (player == null)
                    return true;

                ItemDrop.ItemData weapon = __instance.GetCurrentWeapon();
                if (weapon == null)
                    return true;

                // Only in our list
                if (!IsListedStaff(weapon))
                    return true;

                // Enforce cooldown: clamp to >= 0
                var duration = Mathf.Max(0f, WeaponSecondaryCooldown.CE_Seconds.Value);
                // Seconds are read fresh on each attack, so a config change takes effect on the
                // next one.
                if (duration <= 0f) // treat "0" as disabled
                    return true;

                // If still cooling down -> block once
                if (IsOnCooldown(player, out var remaining) && remaining > 0.1f)
                    return false;

                // Cooldown done or never used -> allow & (Postfix will arm the cooldown)
                return true;
            }

            private static void Postfix(Humanoid __instance, Character target, bool secondaryAttack, bool __result)
            {
                if (!__result)
                    return; // Attack didn't actually start (cooldown/stamina/etc.) – don't set cooldown
                if (!secondaryAttack)
                    return;
                if (__instance == null || !__instance.IsPlayer())
                    return;
                if (!CE_Enable.Value)
                    return;

                Player player = __instance as Player;
                if (player == null)
                    return;

                ItemDrop.ItemData weapon = __instance.GetCurrentWeapon();
                if (weapon == null)
                    return;
                if (!IsListedStaff(weapon))
                    return;

                var duration = Mathf.Max(0f, WeaponSecondaryCooldown.CE_Seconds.Value);
                if (duration <= 0f)
                    return; // disabled

                // Stores this use under the shared id with the configured seconds; the prefix
                // later reads the remaining time back from MagicCooldowns by the same keys.
                RegisterUse(player, duration);

                // Ensure cooldown icon is loaded
                EnsureCooldownIcon();
                Sprite iconToUse = _cooldownIcon;

                // Fallback to weapon icon if cooldown icon not available
                if (iconToUse == null)
                {
                    try
                    {
                        // The null checks and the catch mean a missing icon leaves iconToUse null
                        // instead of stopping the cooldown.
                        if (weapon.m_shared?.m_icons != null && weapon.m_shared.m_icons.Length > 0)
                            iconToUse = weapon.m_shared.m_icons[0];
                    }
                    catch { }
                }

                ApplyCooldownStatusEffect(player, iconToUse, duration);
            }
        }

        /// <summary>
        /// Lazy-loads the cooldown icon from Magic_AssetLoader.
        /// </summary>
        private static void EnsureCooldownIcon()
        {
            // A null load isn't cached, so the sprite is asked for again on the next use.
            if (_cooldownIcon != null)
                return;

            _cooldownIcon = Magic_AssetLoader.GetSprite(CooldownIconSpriteName);
        }

        private static bool IsListedStaff(ItemDrop.ItemData weapon)
        {
            if (weapon?.m_dropPrefab == null)
                return false;

            // A null prefab name becomes empty, which is never in the set.
            string prefab = Utils.GetPrefabName(weapon.m_dropPrefab) ?? string.Empty;
            return StaffPrefabs.Contains(prefab);
        }

        private static bool IsOnCooldown(Player player, out float remaining)
            => MagicCooldowns.IsOnCooldown(player, CooldownId, CustomDataKeyLast, CustomDataKeyDuration, SeName, out remaining);

        private static void RegisterUse(Player player, float duration)
            => MagicCooldowns.RegisterUse(player, CooldownId, CustomDataKeyLast, CustomDataKeyDuration, duration);

        /// <summary>
        /// Applies cooldown status effect with the given icon.
        /// </summary>
        private static void ApplyCooldownStatusEffect(Player player, Sprite icon, float duration)
            => MagicCooldowns.ApplyStatusEffect(player, SeName, SeToken, icon, duration, activeSe: false);

        /// Restore cooldown status effect when player spawns/reloads the world.
        [HarmonyPatch(typeof(Player), nameof(Player.OnSpawned))]
        internal static class Patch_Player_OnSpawned
        {
            private static void Postfix(Player __instance)
            {
                if (__instance == null)
                    return;
                // Unlike the attack patches, this doesn't read CE_Seconds, so a running stored
                // cooldown is restored even if the configured seconds are now 0.
                if (!CE_Enable.Value)
                    return;

                // Check if player has a cooldown that should be active
                if (!IsOnCooldown(__instance, out float remaining))
                    return;

                // The check by the stable hash of SeName uses the same name
                // ApplyCooldownStatusEffect passes, so a spawn with the effect already running
                // adds no duplicate.
                SEMan sem = __instance.GetSEMan();
                if (sem == null)
                    return;

                // Don't re-add if already active
                if (sem.GetStatusEffect(StringExtensionMethods.GetStableHashCode(SeName)) != null)
                    return;

                // Ensure cooldown icon is loaded
                EnsureCooldownIcon();
                // No weapon icon fallback here, since no weapon is looked up; the effect gets a
                // null icon when the sprite isn't available.
                Sprite iconToUse = _cooldownIcon;

                // Passes the remaining seconds, not the configured ones: with 3 s left of a 10 s
                // cooldown, 3 is passed.
                ApplyCooldownStatusEffect(__instance, iconToUse, remaining);
            }
        }
    }
}
