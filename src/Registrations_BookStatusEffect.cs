/*
 * Writes three config values per book prefab (duration, total healing, tick interval) into that
 * book's attack status effect in the ObjectDB. SetBookCfg stores the entries by prefab name and
 * marks work pending. A change to any entry also marks it pending, and ApplyPending applies
 * everything once an ObjectDB exists. ObjectDB Awake and CopyOtherDB postfixes apply all books
 * unconditionally. Non-finite inputs fall back to defaults and ranges are clamped before anything
 * is written.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class Registrations_BookStatusEffect
    {
        private sealed class BookCfg
        {
            public ConfigEntry<float> Ttl = null!;
            public ConfigEntry<float> HealTotal = null!;
            public ConfigEntry<float> Interval = null!;
        }

        private static readonly Dictionary<string, BookCfg> _cfgByBook = new Dictionary<string, BookCfg>();
        /// <summary>
        /// Set by config handlers and cleared when applying; volatile keeps reads and writes of the
        /// flag from being cached across threads.
        /// </summary>
        private static volatile bool _applyPending;

        internal static void SetBookCfg(
            string prefab,
            ConfigEntry<float> ttl,
            ConfigEntry<float> healTotal,
            ConfigEntry<float> interval)
        {
            // Keep subscriptions from accumulating or holding stale closures.
            if (_cfgByBook.TryGetValue(prefab, out var prev))
            {
                prev.Ttl.SettingChanged -= OnConfigChanged;
                prev.HealTotal.SettingChanged -= OnConfigChanged;
                prev.Interval.SettingChanged -= OnConfigChanged;
            }

            // Replacing the entry means a repeated call for the same prefab keeps only the newest
            // set of config entries.
            _cfgByBook[prefab] = new BookCfg
            {
                Ttl = ttl,
                HealTotal = healTotal,
                Interval = interval
            };

            ttl.SettingChanged += OnConfigChanged;
            healTotal.SettingChanged += OnConfigChanged;
            interval.SettingChanged += OnConfigChanged;

            _applyPending = true;
        }

        private static void OnConfigChanged(object sender, EventArgs args)
        {
            _applyPending = true;
        }

        internal static void ApplyPending()
        {
            if (_applyPending && ObjectDB.instance != null)
                ApplyAll();
        }

        private static void ApplyAll()
        {
            if (ObjectDB.instance == null) return;
            // The flag is cleared before the loop, so a config change fired while applying sets it
            // again and is handled on the next ApplyPending.
            _applyPending = false;

            foreach (var kv in _cfgByBook)
                ApplyToBook(kv.Key, kv.Value);
        }

        private static void ApplyToBook(string prefabName, BookCfg cfg)
        {
            var item = ObjectDB.instance.GetItemPrefab(prefabName);
            if (item == null) return;

            var itemDrop = item.GetComponent<ItemDrop>();
            if (itemDrop == null) return;

            // Edits the effect object referenced by the prefab's shared item data; books without
            // an attack status effect are skipped.
            var se = itemDrop.m_itemData.m_shared.m_attackStatusEffect;
            if (se == null) return;

            // ---- TTL
            float ttl = cfg.Ttl.Value;
            if (float.IsNaN(ttl) || float.IsInfinity(ttl)) ttl = 1f;
            // Duration is at least 0.1 seconds, and NaN or infinity becomes 1.
            se.m_ttl = Mathf.Max(0.1f, ttl);

            if (se is SE_Stats stats)
            {
                // ---- HealTotal
                float healTotal = cfg.HealTotal.Value;
                if (float.IsNaN(healTotal) || float.IsInfinity(healTotal)) healTotal = 0f;
                stats.m_healthOverTime = Mathf.Max(0f, healTotal);
                // Healing is spread over exactly the effect's duration.
                stats.m_healthOverTimeDuration = se.m_ttl;

                // ---- Interval -> int tick count
                float intervalSec = cfg.Interval.Value;
                if (float.IsNaN(intervalSec) || float.IsInfinity(intervalSec)) intervalSec = 1f;
                // Clamps the interval to between 0.1 seconds and the effect's duration.
                intervalSec = Mathf.Clamp(intervalSec, 0.1f, se.m_ttl);

                // number of ticks
                double ticksRaw = Math.Round((double)se.m_ttl / intervalSec);

                // force at least 1 tick
                int ticks = Mathf.Max(1, (int)Math.Min(int.MaxValue, ticksRaw));

                // The interval is adjusted so a whole number of ticks fits the duration. A ttl of
                // 10 with an interval of 3 gives round(3.33) = 3 ticks of 3.33 seconds; a ttl of
                // 10 with 0.1 gives 100 ticks of 0.1.
                stats.m_healthOverTimeInterval = se.m_ttl / ticks;
            }
        }

        [HarmonyPatch(typeof(ObjectDB), "Awake")]
        private static class Patch_ObjectDB_Awake
        {
            /// <summary>
            /// Applies only the books registered at that moment; books added later wait for
            /// ApplyPending.
            /// </summary>
            private static void Postfix() => ApplyAll();
        }

        [HarmonyPatch(typeof(ObjectDB), "CopyOtherDB")]
        private static class Patch_ObjectDB_CopyOtherDB
        {
            private static void Postfix() => ApplyAll();
        }
    }
}
