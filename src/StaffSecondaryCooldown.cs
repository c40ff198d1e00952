/*
 * Gives all listed staffs one shared timer on secondary attacks. A Harmony prefix on
 * Humanoid.StartAttack refuses a listed staff's secondary attack while more than 0.1 seconds
 * remain. The postfix runs only after the attack started; it registers the configured duration
 * through CooldownCore and shows a timed status effect. Unlike the healing books, the duration is
 * the plain config value, with no armor set reduction. A Player.OnSpawned postfix restores the
 * status effect with the remaining time if a cooldown is still running and none is shown.
 */
using BepInEx.Configuration;
using System;
using System.Collections.Generic;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace Vikings_Magic;

internal static class StaffSecondaryCooldown
{
    // Shared timestamp keys/SE so all listed staff stay on one shared timer.
    private const string CustomDataKeyLast = "vmagic_cd_staff_secondary_last";
    private const string CustomDataKeyDuration = "vmagic_cd_staff_secondary_duration";

    // Cooldown SE identity
    private const string SeName = "SE_VMAGIC_CD_STAFF_SECONDARY";
    private const string SeToken = "$se_cooldown_global_staff";
    private const string CooldownIconSpriteName = "staff_cooldown_icon";

    // List of staff prefabs that should use the shared secondary-attack cooldown.
    private static readonly HashSet<string> StaffPrefabs = new HashSet<string>(StringComparer.Ordinal)
    {
        "RDM_staff_meadows",
        "RDM_staff_bforest",
        "RDM_staff_swamp",
        "RDM_staff_mountain",
        "RDM_staff_plains",
        "RDM_staff_mistlands",
        "RDM_staff_ashlands"
    };

    internal static ConfigEntry<bool> Enabled;
    internal static ConfigEntry<float> CooldownSeconds;

    // Cache
    [CanBeNull] private static Sprite _cooldownIcon;

    /// <summary>
    /// A missing drop prefab returns false, and a null prefab name becomes an empty string, which
    /// is not in the set.
    /// </summary>
    private static bool IsListedStaff(ItemDrop.ItemData weapon)
    {
        if (weapon?.m_dropPrefab == null) return false;

        string prefab = Utils.GetPrefabName(weapon.m_dropPrefab) ?? string.Empty;
        return StaffPrefabs.Contains(prefab);
    }

    private static void EnsureCooldownIcon()
    {
        // Loads the sprite once; a null result is retried on every later call.
        if (_cooldownIcon != null) return;
        _cooldownIcon = AssetLoader.GetSprite(CooldownIconSpriteName);
    }

    private static bool IsOnCooldown(Player player, out float remaining)
    {
        return CooldownCore.IsOnCooldown(player, CustomDataKeyLast, CustomDataKeyDuration, SeName, out remaining);
    }

    private static void RegisterUse(Player player, float duration)
    {
        CooldownCore.RegisterUse(player, CustomDataKeyLast, CustomDataKeyDuration, duration);
    }

    private static void ApplyCooldownStatusEffect(Player player, [CanBeNull] Sprite icon, float duration)
    {
        CooldownCore.ApplyStatusEffect(player, SeName, SeToken, icon, duration, false);
    }

    [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.StartAttack),
        typeof(Character), typeof(bool))]
    private static class Patch_Humanoid_StartAttack
    {
        // Returning false prevents a secondary attack while shared staff cooldown is active.
        private static bool Prefix(Humanoid __instance, Character target, bool secondaryAttack)
        {
            // Only secondary attacks are gated here; primary attacks always pass.
            if (!secondaryAttack) return true;

            if (__instance == null || !__instance.IsPlayer()) return true;
            if (!Enabled.Value) return true;

            var player = __instance as Player;
            if (player == null) return true;

            var weapon = __instance.GetCurrentWeapon();
            if (weapon == null) return true;

            if (!IsListedStaff(weapon)) return true;

            // Negative config values clamp to 0, which turns the gate off.
            float cooldown = Mathf.Max(0f, CooldownSeconds.Value);
            if (cooldown <= 0f) return true;

            // Leftovers of 0.1 s or less do not block the attack.
            if (IsOnCooldown(player, out float remaining) && remaining > 0.1f)
                return false;

            return true;
        }

        // Register shared cooldown after a successful listed-staff secondary.
        private static void Postfix(Humanoid __instance, Character target, bool secondaryAttack, bool __result)
        {
            // The timer is charged only when StartAttack reported that the attack started.
            if (!__result) return;
            if (!secondaryAttack) return;

            if (__instance == null || !__instance.IsPlayer()) return;
            if (!Enabled.Value) return;

            var player = __instance as Player;
            if (player == null) return;

            var weapon = __instance.GetCurrentWeapon();
            if (weapon == null) return;

            if (!IsListedStaff(weapon)) return;

            float cooldown = Mathf.Max(0f, CooldownSeconds.Value);
            if (cooldown <= 0f) return;

            RegisterUse(player, cooldown);
            EnsureCooldownIcon();
            // When the cooldown sprite failed to load, the staff's own first icon is used instead,
            // so the status effect shows the weapon that triggered it.
            var icon = _cooldownIcon;
            if (icon == null)
            {
                try
                {
                    if (weapon.m_shared?.m_icons != null &&
                        weapon.m_shared.m_icons.Length > 0)
                        icon = weapon.m_shared.m_icons[0];
                }
                catch
                {
                }
            }

            ApplyCooldownStatusEffect(player, icon, cooldown);
        }
    }

    [HarmonyPatch(typeof(Player), nameof(Player.OnSpawned))]
    private static class Patch_Player_OnSpawned
    {
        // Shows an existing timed custom SE after login/respawn. If no cooldown
        // is active, the CustomDataKeyLast timestamp is ignored entirely.
        private static void Postfix(Player __instance)
        {
            if (__instance == null) return;
            if (!Enabled.Value) return;
            // Restoring depends only on Enabled and IsOnCooldown, not on the current
            // CooldownSeconds value.
            if (!IsOnCooldown(__instance, out float remaining)) return;

            var seMan = __instance.GetSEMan();
            if (seMan == null) return;

            // Avoid duplicating if it already exists.
            if (seMan.GetStatusEffect(SeName.GetStableHashCode()) != null) return;

            EnsureCooldownIcon();
            // Only the loaded sprite is used here, since no weapon is involved; the icon can be
            // null.
            var icon = _cooldownIcon;
            ApplyCooldownStatusEffect(__instance, icon, remaining);
        }
    }
}
