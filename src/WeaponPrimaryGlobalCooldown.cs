/*
 * Puts one shared cooldown on the primary attack of three healing book weapons. A Harmony prefix
 * on Humanoid.StartAttack blocks a primary attack while more than 0.1 s of cooldown remains; the
 * postfix, only after an attack really started, stores the use through MagicCooldowns and shows a
 * status effect for its duration. The duration comes from config and is multiplied down while any
 * of three healer set effects is active. A postfix on Player.OnSpawned re-applies the status
 * effect with the remaining time if a stored cooldown is still running.
 */
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class WeaponPrimaryGlobalCooldown
    {
        /// <summary>
        /// These keys and the effect name identify the cooldown in MagicCooldowns; all three books
        /// use them, so using one book also cools down the others.
        /// </summary>
        private const string CooldownId = "healing_books";
        private const string CustomDataKeyLast = "vmagic_cd_healing_books_last";
        private const string CustomDataKeyDuration = "vmagic_cd_healing_books_duration";
        private const string SeName = "SE_VMAGIC_CD_HEALING_BOOKS";
        private const string SeToken = "$se_cooldown_healing_book";

        private static readonly string[] BookPrefabs = new[]
        {
            "RDM_book_heal_01",
            "RDM_book_heal_02",
            "RDM_book_heal_03"
        };

        /// <summary>
        /// Lookup form of BookPrefabs, compared ordinally with Utils.GetPrefabName of the weapon's
        /// drop prefab.
        /// </summary>
        private static readonly HashSet<string> BookPrefabSet = new HashSet<string>(BookPrefabs, StringComparer.Ordinal);

        // Set effect SE hashes that reduce cooldown
        private static readonly int[] ReduceCooldownSeHashes = new int[]
        {
            StringExtensionMethods.GetStableHashCode("SetEffect_healer_bforest"),
            StringExtensionMethods.GetStableHashCode("SetEffect_healer_mountain"),
            StringExtensionMethods.GetStableHashCode("SetEffect_healer_mistlands")
        };

        // === CONFIG ===
        internal sealed class Cfg
        {
            public ConfigEntry<bool> Enable;
            public ConfigEntry<float> CooldownSeconds;
            public ConfigEntry<float> HealerSetCooldownMultiplier;
        }
        /// <summary>
        /// The entries start null and must be bound before any patch runs, since the patches read
        /// their .Value without null checks.
        /// </summary>
        internal static readonly Cfg _cfg = new Cfg();

        private const string CooldownIconSpriteName = "cooldown_icon";
        private static Sprite _cooldownIcon;

        /// Apply book-type cooldown on the primary weapon.
        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.StartAttack), new Type[] { typeof(Character), typeof(bool) })]
        internal static class Patch_Humanoid_StartAttack_GlobalPrimary
        {
            private static bool Prefix(Humanoid __instance, Character target, bool secondaryAttack)
            {
                // Secondary attacks are left to WeaponSecondaryCooldown, which patches the same
                // method.
                if (secondaryAttack)
                    return true;
                if (__instance == null || !__instance.IsPlayer())
                    return true;
                if (!_cfg.Enable.Value)
                    return true;

                Player player = __instance as Player;
                if (player == null)
                    return true;

                ItemDrop.ItemData weapon = __instance.GetCurrentWeapon();
                if (weapon == null)
                    return true;

                if (!IsTrackedWeapon(weapon))
                    return true;

                // Get effective cooldown (reduced if wearing healer set pieces)
                float duration = GetEffectiveCooldownSeconds(player);
                // A zero duration, from config or from a zero multiplier, switches the cooldown
                // off for this attack.
                if (duration <= 0f)
                    return true;

                // Returning false skips StartAttack; 0.1 s or less left is let through, so 0.08 s
                // remaining still allows the attack.
                if (IsOnCooldown(player, out float remaining) && remaining > 0.1f)
                    return false;

                return true;
            }

            private static void Postfix(Humanoid __instance, Character target, bool secondaryAttack, bool __result)
            {
                // __result is false when no attack started, including when the prefix blocked it,
                // so no cooldown is armed then.
                if (!__result)
                    return;
                if (secondaryAttack)
                    return;
                if (__instance == null || !__instance.IsPlayer())
                    return;
                if (!_cfg.Enable.Value)
                    return;

                Player player = __instance as Player;
                if (player == null)
                    return;

                ItemDrop.ItemData weapon = __instance.GetCurrentWeapon();
                if (weapon == null)
                    return;
                if (!IsTrackedWeapon(weapon))
                    return;

                // Get effective cooldown (reduced if wearing healer set pieces)
                float duration = GetEffectiveCooldownSeconds(player);
                if (duration <= 0f)
                    return;

                // The duration is recomputed here, so the set reduction in force at the moment of
                // the attack is what gets stored.
                RegisterUse(player, duration);

                // Ensure we have the cooldown icon
                EnsureCooldownIcon();
                // Falls back to the first book's item icon when the cooldown sprite isn't loaded;
                // the result can still be null.
                Sprite icon = _cooldownIcon ?? GetAnyBookFallbackIcon();

                ApplyCooldownStatusEffect(player, icon, duration);
            }
        }

        /// <summary>
        /// Calculates effective cooldown, reduced if player wears healer set pieces.
        /// Uses HealerSetCooldownMultiplier config (0.5 = half cooldown when wearing any healer piece).
        /// </summary>
        private static float GetEffectiveCooldownSeconds(Player player)
        {
            // Negative config values clamp to zero, which every caller reads as disabled.
            float baseCooldown = Mathf.Max(0f, _cfg.CooldownSeconds.Value);
            if (baseCooldown <= 0f)
                return 0f;

            if (player == null)
                return baseCooldown;

            // On an exception, baseCooldown is returned as it stands, so a failed lookup falls
            // back to the unreduced value.
            try
            {
                var sem = player.GetSEMan();
                if (sem == null)
                    return baseCooldown;

                // Check if player has any healer set effect active
                for (int i = 0; i < ReduceCooldownSeHashes.Length; i++)
                {
                    // Example: 10 s base, multiplier 0.5 and SetEffect_healer_mountain active give
                    // 5 s; the break applies the multiplier once even with several set effects.
                    if (sem.GetStatusEffect(ReduceCooldownSeHashes[i]) != null)
                    {
                        // Wearing at least one healer set piece - apply reduction
                        baseCooldown *= Mathf.Max(0f, _cfg.HealerSetCooldownMultiplier.Value);
                        break;
                    }
                }
            }
            catch { }

            return baseCooldown;
        }

        /// <summary>
        /// Lazy-loads the cooldown icon from Magic_AssetLoader.
        /// </summary>
        private static void EnsureCooldownIcon()
        {
            // A null load isn't cached, so the sprite is asked for again on the next call.
            if (_cooldownIcon != null)
                return;

            _cooldownIcon = Magic_AssetLoader.GetSprite(CooldownIconSpriteName);
        }

        /// <summary>
        /// Gets a fallback icon from any healing book if cooldown_icon is not available.
        /// </summary>
        private static Sprite GetAnyBookFallbackIcon()
        {
            try
            {
                if (ObjectDB.instance == null)
                    return null;

                // Books are tried in array order; the first with any icons supplies its first
                // icon.
                for (int i = 0; i < BookPrefabs.Length; i++)
                {
                    var prefab = ObjectDB.instance.GetItemPrefab(BookPrefabs[i]);
                    if (prefab == null)
                        continue;

                    var drop = prefab.GetComponent<ItemDrop>();
                    if (drop?.m_itemData?.m_shared?.m_icons != null && drop.m_itemData.m_shared.m_icons.Length > 0)
                        return drop.m_itemData.m_shared.m_icons[0];
                }
            }
            catch { }

            return null;
        }

        private static bool IsTrackedWeapon(ItemDrop.ItemData weapon)
        {
            // Items without a drop prefab are never tracked.
            if (weapon?.m_dropPrefab == null)
                return false;

            return BookPrefabSet.Contains(Utils.GetPrefabName(weapon.m_dropPrefab));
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
        internal static class Patch_Player_OnSpawned_GlobalPrimary
        {
            private static void Postfix(Player __instance)
            {
                if (__instance == null)
                    return;
                if (!_cfg.Enable.Value)
                    return;

                // Calculate effective cooldown for display
                float duration = GetEffectiveCooldownSeconds(__instance);
                // The effective duration only serves as an on/off check here; the effect is
                // restored with the stored remaining time.
                if (duration <= 0f)
                    return;

                if (!IsOnCooldown(__instance, out float remaining))
                    return;

                SEMan sem = __instance.GetSEMan();
                if (sem == null)
                    return;

                // Don't re-add if already active
                if (sem.GetStatusEffect(StringExtensionMethods.GetStableHashCode(SeName)) != null)
                    return;

                EnsureCooldownIcon();
                Sprite icon = _cooldownIcon ?? GetAnyBookFallbackIcon();

                // Passes the remaining seconds rather than the full duration.
                ApplyCooldownStatusEffect(__instance, icon, remaining);
            }
        }
    }
}
