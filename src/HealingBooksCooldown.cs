/*
 * Puts a timer on primary attacks made with the three healing book prefabs. A Harmony prefix on
 * Humanoid.StartAttack refuses such an attack while more than 0.1 seconds remain. The matching
 * postfix runs only when the attack actually started: it registers the use through CooldownCore
 * under this class's two custom-data keys and shows a timed status effect. The duration comes from
 * the config and is multiplied once if any listed healer set effect is active. A Player.OnSpawned
 * postfix shows the status effect again, with the remaining time, when a cooldown is still running
 * and none is shown yet.
 */
using BepInEx.Configuration;
using System;
using System.Collections.Generic;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace Vikings_Magic;

internal static class HealingBooksCooldown
{
    /// <summary>
    /// Custom-data keys handed to CooldownCore; every check and registration in this class passes
    /// the same pair, so the three books share one timer.
    /// </summary>
    private const string CustomDataKeyLast = "vmagic_cd_healing_books_last";
    private const string CustomDataKeyDuration = "vmagic_cd_healing_books_duration";

    // Cooldown SE identity
    private const string SeName = "SE_VMAGIC_CD_HEALING_BOOKS";
    private const string SeToken = "$se_cooldown_healing_book";
    private const string CooldownIconSpriteName = "cooldown_icon";

    /// <summary>
    /// Order matters for GetAnyBookFallbackIcon, which takes the icon of the first prefab here that
    /// is loaded and has at least one icon.
    /// </summary>
    private static readonly string[] BookPrefabs = new[]
    {
        "RDM_book_heal_01",
        "RDM_book_heal_02",
        "RDM_book_heal_03"
    };

    /// <summary>
    /// Built from the array with an ordinal comparer, so lookups match exact, case-sensitive prefab
    /// names.
    /// </summary>
    private static readonly HashSet<string> BookPrefabSet = new HashSet<string>(BookPrefabs, StringComparer.Ordinal);

    /// <summary>
    /// Stable hashes of the healer set effects, computed once; GetEffectiveCooldownSeconds looks
    /// each one up in the player's SEMan.
    /// </summary>
    private static readonly int[] ReduceCooldownSeHashes = new[]
    {
        "SetEffect_healer_bforest".GetStableHashCode(),
        "SetEffect_healer_mountain".GetStableHashCode(),
        "SetEffect_healer_mistlands".GetStableHashCode()
    };

    internal static ConfigEntry<bool> Enabled;
    internal static ConfigEntry<float> CooldownSeconds;
    internal static ConfigEntry<float> HealerSetCooldownMultiplier;

    // Cache
    [CanBeNull] private static Sprite _cooldownIcon;

    /// <summary>
    /// Matches by the name of the item's drop prefab, so an item without a drop prefab is never
    /// tracked.
    /// </summary>
    internal static bool IsTrackedWeapon(ItemDrop.ItemData weapon)
    {
        if (weapon?.m_dropPrefab == null) return false;
        return BookPrefabSet.Contains(Utils.GetPrefabName(weapon.m_dropPrefab));
    }

    /// <summary>
    /// Clamps the config value to at least 0 and applies the multiplier at most once, on the first
    /// set effect found. For example, 60 s with a multiplier of 0.5 gives 30 s. A multiplier of 0
    /// or below yields 0, which callers treat as no cooldown.
    /// </summary>
    private static float GetEffectiveCooldownSeconds(Player player)
    {
        float baseSeconds = Mathf.Max(0f, CooldownSeconds.Value);
        if (baseSeconds <= 0f) return 0f;

        // Apply reduced cooldown while wearing any Healer set.
        if (player == null) return baseSeconds;
        // If reading the status effects fails, the unreduced base value is returned.
        try
        {
            var seMan = player.GetSEMan();
            if (seMan == null) return baseSeconds;

            for (int i = 0; i < ReduceCooldownSeHashes.Length; i++)
            {
                if (seMan.GetStatusEffect(ReduceCooldownSeHashes[i]) == null) continue;
                baseSeconds *= Mathf.Max(0f, HealerSetCooldownMultiplier.Value);
                break;
            }
        }
        catch
        {
            // ignore
        }

        return baseSeconds;
    }

    private static void EnsureCooldownIcon()
    {
        // Loads the sprite once; a null result is retried on every later call.
        if (_cooldownIcon != null) return;
        _cooldownIcon = AssetLoader.GetSprite(CooldownIconSpriteName);
    }

    [CanBeNull]
    private static Sprite GetAnyBookFallbackIcon()
    {
        try
        {
            if (ObjectDB.instance == null) return null;

            for (int i = 0; i < BookPrefabs.Length; i++)
            {
                var prefab = ObjectDB.instance.GetItemPrefab(BookPrefabs[i]);
                if (prefab == null) continue;

                var drop = prefab.GetComponent<ItemDrop>();
                if (drop?.m_itemData?.m_shared?.m_icons == null) continue;
                if (drop.m_itemData.m_shared.m_icons.Length == 0) continue;

                return drop.m_itemData.m_shared.m_icons[0];
            }
        }
        catch
        {
            // ignore
        }

        return null;
    }

    private static bool IsOnCooldown(Player player, out float remaining)
    {
        return CooldownCore.IsOnCooldown(player, CustomDataKeyLast, CustomDataKeyDuration, SeName, out remaining);
    }

    /// <summary>
    /// Called only from the postfix after StartAttack reported success, with the already reduced
    /// duration.
    /// </summary>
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
        // Returning false prevents the local use attempt from executing.
        private static bool Prefix(Humanoid __instance, Character target, bool secondaryAttack)
        {
            // Only primary attacks are gated; secondary attacks pass through.
            if (secondaryAttack) return true;

            if (__instance == null || !__instance.IsPlayer()) return true;
            if (!Enabled.Value) return true;

            var player = __instance as Player;
            if (player == null) return true;

            var weapon = __instance.GetCurrentWeapon();
            if (weapon == null) return true;

            if (!IsTrackedWeapon(weapon)) return true;

            float cooldown = GetEffectiveCooldownSeconds(player);
            // A zero effective cooldown, whether from the config or a zero multiplier, turns the
            // gate off.
            if (cooldown <= 0f) return true;

            // Leftovers of 0.1 s or less do not block, so an attack a moment before expiry still
            // goes through.
            if (IsOnCooldown(player, out float remaining) && remaining > 0.1f)
                return false;

            return true;
        }

        // Register cooldown after a successful attack.
        private static void Postfix(Humanoid __instance, Character target, bool secondaryAttack, bool __result)
        {
            // A false __result means the original StartAttack did not start the attack, so no
            // cooldown is charged.
            if (!__result) return;
            if (secondaryAttack) return;

            if (__instance == null || !__instance.IsPlayer()) return;
            if (!Enabled.Value) return;

            var player = __instance as Player;
            if (player == null) return;

            var weapon = __instance.GetCurrentWeapon();
            if (weapon == null) return;

            if (!IsTrackedWeapon(weapon)) return;

            float cooldown = GetEffectiveCooldownSeconds(player);
            if (cooldown <= 0f) return;

            RegisterUse(player, cooldown);
            EnsureCooldownIcon();
            // Prefers the loaded cooldown sprite, then any book's icon; the icon can still be
            // null.
            var icon = _cooldownIcon ?? GetAnyBookFallbackIcon();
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

            // Checked first so that a stored cooldown is not shown once the config has turned the
            // timer off.
            float duration = GetEffectiveCooldownSeconds(__instance);
            if (duration <= 0f) return;

            if (!IsOnCooldown(__instance, out float remaining)) return;

            var seMan = __instance.GetSEMan();
            if (seMan == null) return;

            // Avoid duplicating if it already exists.
            if (seMan.GetStatusEffect(SeName.GetStableHashCode()) != null) return;

            EnsureCooldownIcon();
            var icon = _cooldownIcon ?? GetAnyBookFallbackIcon();
            // Uses the remaining time rather than the full duration, so the shown timer matches
            // the stored one.
            ApplyCooldownStatusEffect(__instance, icon, remaining);
        }
    }
}
