/*
 * Keeps the config entries for each healing book and writes them into that book's item prefab in
 * ObjectDB. The entries set the projectile Aoe radius and the attack status effect duration, and
 * for SE_Stats effects the total heal over time and its tick interval. Config changes only raise a
 * pending flag; they reach the prefabs when ApplyPending is called while ObjectDB exists. Every
 * registered book is also rewritten after ObjectDB.Awake and CopyOtherDB.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
  internal static class BookHealEffect
  {
    private static readonly Dictionary<string, BookConfig> ConfigByBook = new(StringComparer.Ordinal);
    /// <summary>
    /// Set by SetBookConfig and by config change events, and cleared by ApplyAll just before it
    /// rewrites the prefabs.
    /// </summary>
    private static volatile bool _applyPending;

    internal static void SetBookConfig(string prefab,
      ConfigEntry<float> ttl,
      ConfigEntry<float> healTotal,
      ConfigEntry<float> interval,
      ConfigEntry<float> radius,
      ConfigEntry<bool> showRadiusMarker)
    {
      // Registering the same prefab name again replaces its entry.
      ConfigByBook[prefab] = new BookConfig
      {
        Ttl = ttl,
        HealTotal = healTotal,
        Interval = interval,
        Radius = radius,
        ShowRadiusMarker = showRadiusMarker
      };

      // ShowRadiusMarker has no handler because TryGetMarkerRadius reads its value live on each
      // call.
      ttl.SettingChanged += OnConfigChanged;
      healTotal.SettingChanged += OnConfigChanged;
      interval.SettingChanged += OnConfigChanged;
      radius.SettingChanged += OnConfigChanged;
      _applyPending = true;
    }

    internal static bool TryGetMarkerRadius(string prefab, out float radius)
    {
      radius = 0f;
      if (!ConfigByBook.TryGetValue(prefab, out BookConfig cfg)) return false;
      if (!cfg.ShowRadiusMarker.Value) return false;

      radius = GetRadius(cfg);
      return true;
    }

    private static float GetRadius(BookConfig cfg)
    {
      float radius = cfg.Radius.Value;
      // A non-finite radius falls back to 10, and anything below 0.5 is raised to it; a configured
      // 0.2 becomes 0.5.
      if (float.IsNaN(radius) || float.IsInfinity(radius)) radius = 10f;
      return Mathf.Max(0.5f, radius);
    }

    private static void OnConfigChanged(object sender, EventArgs args)
    {
      _applyPending = true;
    }

    internal static void ApplyPending()
    {
      if (!_applyPending) return;
      // The flag stays set until ObjectDB exists, so a change made earlier is applied later
      // instead of being lost.
      if (ObjectDB.instance == null) return;
      ApplyAll();
    }

    private static void ApplyAll()
    {
      if (ObjectDB.instance == null) return;
      _applyPending = false;
      foreach (KeyValuePair<string, BookConfig> kvp in ConfigByBook) ApplyToBook(kvp.Key, kvp.Value);
    }

    private static void ApplyToBook(string prefabName, BookConfig cfg)
    {
      GameObject? prefab = ObjectDB.instance.GetItemPrefab(prefabName);
      if (prefab == null) return;

      ItemDrop? drop = prefab.GetComponent<ItemDrop>();
      if (drop == null) return;

      GameObject? projectile = drop.m_itemData.m_shared.m_attack.m_attackProjectile;
      // The radius is written only when the attack projectile carries an Aoe component.
      if (projectile != null && projectile.TryGetComponent(out Aoe aoe)) aoe.m_radius = GetRadius(cfg);

      StatusEffect? se = drop.m_itemData.m_shared.m_attackStatusEffect;
      if (se == null) return;

      float ttl = cfg.Ttl.Value;
      if (float.IsNaN(ttl) || float.IsInfinity(ttl)) ttl = 1f;
      // A non-finite duration falls back to 1 second, and the floor is 0.1 seconds.
      se.m_ttl = Mathf.Max(0.1f, ttl);

      if (se is not SE_Stats stats) return;

      float healTotal = cfg.HealTotal.Value;
      if (float.IsNaN(healTotal) || float.IsInfinity(healTotal)) healTotal = 0f;
      stats.m_healthOverTime = Mathf.Max(0f, healTotal);
      // The whole heal amount is spread over the full status effect duration.
      stats.m_healthOverTimeDuration = se.m_ttl;

      float interval = cfg.Interval.Value;
      if (float.IsNaN(interval) || float.IsInfinity(interval)) interval = 1f;
      // Example: ttl 10 and interval 3 give Round(10/3) = 3 ticks, so the interval is stored as
      // 10/3 ≈ 3.33 and the ticks fill the duration exactly. An interval above ttl is clamped to
      // ttl and gives one tick.
      interval = Mathf.Clamp(interval, 0.1f, se.m_ttl);
      int ticks = Mathf.Max(1, (int)System.Math.Min(int.MaxValue, System.Math.Round(se.m_ttl / interval)));
      stats.m_healthOverTimeInterval = se.m_ttl / ticks;
    }

    [HarmonyPatch(typeof(ObjectDB), "Awake")]
    private static class Patch_ObjectDB_Awake
    {
      private static void Postfix()
      {
        ApplyAll();
      }
    }

    [HarmonyPatch(typeof(ObjectDB), "CopyOtherDB")]
    private static class Patch_ObjectDB_CopyOtherDB
    {
      /// <summary>
      /// CopyOtherDB changes the database contents, so every registered book is written again
      /// afterwards.
      /// </summary>
      private static void Postfix()
      {
        ApplyAll();
      }
    }

    private sealed class BookConfig
    {
      public ConfigEntry<float> Ttl = null!;
      public ConfigEntry<float> HealTotal = null!;
      public ConfigEntry<float> Interval = null!;
      public ConfigEntry<float> Radius = null!;
      public ConfigEntry<bool> ShowRadiusMarker = null!;
    }
  }
}
