/*
 * Puts one shared equip cooldown on all healer armour pieces. When a player takes off a listed
 * piece while a healer set effect is active, a cooldown of CooldownSeconds is stored through
 * CooldownCore and shown as a status effect. Until that cooldown runs out, every attempt to equip
 * any listed piece is refused and the icon is refreshed. The cooldown is kept in player custom
 * data and counts wall-clock time, and spawning shows the icon again. A second class adds a
 * "cooldown" placeholder to each piece's description, bound to the same setting.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
  internal static class HealerArmorEquipCooldown
  {
    /// <summary>
    /// A single key pair covers all pieces, so taking off any piece blocks equipping every piece.
    /// </summary>
    private const string CustomDataKeyLast = "vmagic_cd_healer_armor_equip_global_last";
    private const string CustomDataKeyDuration = "vmagic_cd_healer_armor_equip_global_duration";
    private const string SeName = "SE_VMAGIC_CD_HEALER_ARMOR_EQUIP_GLOBAL";
    private const string SeToken = "$se_equip_healer";
    private const string CooldownIconSpriteName = "armor_cooldown_icon";

    private static readonly HashSet<string> Pieces = new(StringComparer.Ordinal)
    {
      "RDM_bforest_healer_helmet",
      "RDM_bforest_healer_chest",
      "RDM_bforest_healer_legs",
      "RDM_bforest_healer_cape",
      "RDM_mountain_healer_helmet",
      "RDM_mountain_healer_chest",
      "RDM_mountain_healer_legs",
      "RDM_mountain_healer_cape",
      "RDM_mistlands_healer_helmet",
      "RDM_mistlands_healer_chest",
      "RDM_mistlands_healer_legs",
      "RDM_mistlands_healer_cape"
    };

    /// <summary>
    /// Hashes of the three set effect names, compared against the player's active status effects.
    /// </summary>
    private static readonly int[] HealerSetEffectHashes = new[]
    {
      "SetEffect_healer_bforest".GetStableHashCode(),
      "SetEffect_healer_mountain".GetStableHashCode(),
      "SetEffect_healer_mistlands".GetStableHashCode()
    };

    internal static ConfigEntry<bool> Enabled = null!;
    internal static ConfigEntry<float> CooldownSeconds = null!;
    private static Sprite? _cooldownIcon;

    [HarmonyPatch(typeof(Humanoid), "EquipItem")]
    private static class Patch_Humanoid_EquipItem
    {
      /// <summary>
      /// Returning false skips the original EquipItem and reports failure through __result; any
      /// exception lets the equip go ahead.
      /// </summary>
      private static bool Prefix(ref bool __result, Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects)
      {
        try
        {
          if (__instance == null || !__instance.IsPlayer()) return true;
          if (!Enabled.Value) return true;
          if (!IsHealerPiece(item)) return true;

          Player? player = __instance as Player;
          if (player == null) return true;

          // Time left of 0.1 seconds or less does not block; the stored entry stays until a later
          // check finds it expired and clears it.
          if (IsOnCooldown(player, out float remaining) && remaining > 0.1f)
          {
            __result = false;
            ApplyCooldownStatusEffect(player, remaining);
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

    [HarmonyPatch(typeof(Humanoid), "UnequipItem")]
    private static class Patch_Humanoid_UnequipItem
    {
      /// <summary>
      /// The checks run before the original unequip, on equipped state and set effects as they were
      /// then; __state passes the result to Postfix.
      /// </summary>
      private static void Prefix(Humanoid __instance, ItemDrop.ItemData item, bool triggerEquipEffects, ref bool __state)
      {
        __state = false;
        try
        {
          if (__instance == null || !__instance.IsPlayer()) return;
          if (!Enabled.Value) return;
          if (!IsHealerPiece(item)) return;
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
          if (__instance == null || !__instance.IsPlayer()) return;
          if (!Enabled.Value) return;
          if (!IsHealerPiece(item)) return;
          // If the item is still equipped, the unequip did not happen, so no cooldown starts.
          if (__instance.IsItemEquiped(item)) return;

          Player? player = __instance as Player;
          if (player == null) return;

          float duration = Mathf.Max(0f, CooldownSeconds.Value);
          // A configured value of zero or less turns the cooldown off.
          if (duration <= 0f) return;

          RegisterRemoval(player, duration);
          ApplyCooldownStatusEffect(player, duration);
        }
        catch
        {
        }
      }
    }

    [HarmonyPatch(typeof(Player), "OnSpawned")]
    private static class Patch_Player_OnSpawned
    {
      private static void Postfix(Player __instance)
      {
        try
        {
          if (__instance == null) return;
          if (!Enabled.Value) return;

          // Because the start is stored as wall-clock time, time spent logged out counts toward
          // the cooldown.
          if (IsOnCooldown(__instance, out float remaining) && remaining > 0.1f)
            ApplyCooldownStatusEffect(__instance, remaining);
        }
        catch
        {
        }
      }
    }

    private static bool IsHealerPiece(ItemDrop.ItemData? item)
    {
      if (item?.m_dropPrefab == null) return false;
      return Pieces.Contains(Utils.GetPrefabName(item.m_dropPrefab));
    }

    private static bool HasHealerSetEffect(Humanoid humanoid)
    {
      if (humanoid == null) return false;

      try
      {
        SEMan? sem = humanoid.GetSEMan();
        if (sem == null) return false;

        for (int i = 0; i < HealerSetEffectHashes.Length; i++)
        {
          if (sem.GetStatusEffect(HealerSetEffectHashes[i]) != null) return true;
        }
      }
      catch
      {
      }

      return false;
    }
    private static bool IsOnCooldown(Player player, out float remaining)
    {
      return CooldownCore.IsOnCooldown(player, CustomDataKeyLast, CustomDataKeyDuration, SeName, out remaining);
    }

    private static void RegisterRemoval(Player player, float duration)
    {
      CooldownCore.RegisterUse(player, CustomDataKeyLast, CustomDataKeyDuration, duration);
    }

    private static void ApplyCooldownStatusEffect(Player player, float duration)
    {
      // The sprite is loaded on first use; if it is not found, the lookup is tried again on the
      // next call.
      if (_cooldownIcon == null) _cooldownIcon = AssetLoader.GetSprite(CooldownIconSpriteName);
      CooldownCore.ApplyStatusEffect(player, SeName, SeToken, _cooldownIcon, duration, true);
    }
  }

  /// <summary>
  /// Registers a "cooldown" placeholder in each healer piece description, showing the current
  /// CooldownSeconds value.
  /// </summary>
  internal static class HealerArmorEquipCooldownTooltip
  {
    private static readonly string[] DescriptionTokens = new[]
    {
      "item_RDM_bforest_healer_helmet_description",
      "item_RDM_bforest_healer_chest_description",
      "item_RDM_bforest_healer_legs_description",
      "item_RDM_bforest_healer_cape_description",
      "item_RDM_mountain_healer_helmet_description",
      "item_RDM_mountain_healer_chest_description",
      "item_RDM_mountain_healer_legs_description",
      "item_RDM_mountain_healer_cape_description",
      "item_RDM_mistlands_healer_helmet_description",
      "item_RDM_mistlands_healer_chest_description",
      "item_RDM_mistlands_healer_legs_description",
      "item_RDM_mistlands_healer_cape_description"
    };
    private static bool _placeholdersRegistered;

    internal static void Register()
    {
      // Setup runs each time localization completes, but its flag adds the placeholders only once.
      LocalizationManager.Localizer.OnLocalizationComplete += Setup;
    }

    private static void Setup()
    {
      if (_placeholdersRegistered) return;
      _placeholdersRegistered = true;

      for (int i = 0; i < DescriptionTokens.Length; i++)
      {
        LocalizationManager.Localizer.AddPlaceholder(
          DescriptionTokens[i],
          "cooldown",
          HealerArmorEquipCooldown.CooldownSeconds,
          value => value.ToString("0.#")
        );
      }
    }
  }
}
