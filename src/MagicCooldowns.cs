/*
 * Stores per-player cooldowns as text in the player's custom data and mirrors them with a timed
 * status effect. RegisterUse writes the start time in UTC seconds, the duration and a marker key.
 * IsOnCooldown parses them back, clears malformed or finished entries, and returns the seconds
 * left. ClearCooldown removes all three keys and the matching effect. ApplyStatusEffect refreshes
 * a running effect or adds one from a cached SE_Stats template keyed by effect name, and
 * DisposeTemplates destroys those templates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BepInEx;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class MagicCooldowns
    {
        /// <summary>
        /// Holds one template object per status-effect name, reused across calls; its fields are
        /// overwritten before each add.
        /// </summary>
        private static readonly Dictionary<string, SE_Stats?> Templates = new Dictionary<string, SE_Stats?>(StringComparer.Ordinal);

        internal static double GetNow()
        {
            // Returns seconds since 0001-01-01 UTC as a double built from DateTime ticks;
            // 10,000,000 ticks is 1 second.
            return System.DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Replaces any character outside ASCII letters, digits, underscore and hyphen with an
        /// underscore, keeping the length. For example, "fire bolt!" becomes "fire_bolt_", and null
        /// or empty input gives an empty string.
        /// </summary>
        internal static string SanitizeKey(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            char[] a = s.ToCharArray();
            for (int i = 0; i < a.Length; i++)
            {
                char c = a[i];
                bool ok = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_' || c == '-';
                if (!ok) a[i] = '_';
            }
            return new string(a);
        }

        internal static bool IsOnCooldown(
            Player player,
            string id,
            string lastKey,
            string durationKey,
            string seName,
            out float remaining)
        {
            remaining = 0f;
            if (player == null) return false;
            if (string.IsNullOrEmpty(id)) return false;
            if (string.IsNullOrEmpty(lastKey)) return false;
            if (string.IsNullOrEmpty(durationKey)) return false;

            if (player.m_customData == null) return false;
            if (!player.m_customData.TryGetValue(lastKey, out string? lt)) return false;

            // Treats stored data as corrupt if the start time is unparsable or non-finite, or the
            // duration is missing, unparsable, non-finite, zero or negative. In that case all keys
            // and the effect are cleared and no cooldown applies.
            if (!double.TryParse(lt, NumberStyles.Float, CultureInfo.InvariantCulture, out double last) ||
                double.IsNaN(last) || double.IsInfinity(last) ||
                !player.m_customData.TryGetValue(durationKey, out string? ds) ||
                !float.TryParse(ds, NumberStyles.Float, CultureInfo.InvariantCulture, out float dur) ||
                float.IsNaN(dur) || float.IsInfinity(dur) ||
                dur <= 0f)
            {
                ClearCooldown(player, id, lastKey, durationKey, seName);
                return false;
            }

            double now = GetNow();

            // After a restart or migration, convert a server/ZNet timestamp once.
            if (!player.m_customData.ContainsKey(lastKey + "_utc"))
            {
                // Without network time the old value can't be converted, so it reports no cooldown
                // and leaves the data for a later check.
                if (ZNet.instance == null) return false;

                double nowServer = ZNet.instance.GetTime().Ticks / (double)TimeSpan.TicksPerSecond;
                double elapsedOld = nowServer - last;
                // Entries without the marker hold a network-clock start. The time already passed
                // comes off the duration: a 60-second cooldown started 45 seconds ago becomes 15.
                // It is then rewritten as a fresh UTC entry starting now.
                dur = (float)Math.Max(0d, dur - Math.Max(0d, elapsedOld));
                RegisterUse(player, id, lastKey, durationKey, dur);
                last = now;
            }

            // If a manual UTC value is ahead of this machine's clock, don't freeze
            // the cooldown forever. Clamp it to the current clock.
            if (now < last)
            {
                last = now;
                player.m_customData[lastKey] = now.ToString(CultureInfo.InvariantCulture);
            }

            // By this point last is never later than now, so elapsed is zero or more.
            double elapsed = now - last;

            // On expiry, this method clears the keys and the effect itself, so callers don't have
            // to.
            if (elapsed >= dur)
            {
                ClearCooldown(player, id, lastKey, durationKey, seName);
                return false;
            }

            // For example, a duration of 30 with 12.5 elapsed leaves 17.5 seconds.
            remaining = Mathf.Max(0f, (float)(dur - elapsed));
            return remaining > 0f;
        }

        internal static void RegisterUse(
            Player player,
            string id,
            string lastKey,
            string durationKey,
            float duration)
        {
            if (player == null) return;
            if (string.IsNullOrEmpty(id)) return;
            if (string.IsNullOrEmpty(lastKey)) return;
            if (string.IsNullOrEmpty(durationKey)) return;
            if (player.m_customData == null) return;

            double now = GetNow();
            // Non-finite or negative durations are stored as 0, which IsOnCooldown later treats as
            // invalid and clears.
            if (float.IsNaN(duration) || float.IsInfinity(duration)) duration = 0f;
            duration = Mathf.Max(0f, duration);

            // The _utc marker tells IsOnCooldown the start time is already UTC and needs no
            // conversion.
            player.m_customData[lastKey + "_utc"] = "1";
            player.m_customData[lastKey] = now.ToString(CultureInfo.InvariantCulture);
            player.m_customData[durationKey] = duration.ToString(CultureInfo.InvariantCulture);
        }

        internal static void ClearCooldown(Player player, string id, string lastKey, string durationKey, string seName)
        {
            if (player == null) return;

            if (player.m_customData != null)
            {
                player.m_customData.Remove(lastKey);
                player.m_customData.Remove(durationKey);
                player.m_customData.Remove(lastKey + "_utc");
            }

            RemoveStatusEffect(player, seName);
        }

        internal static void RemoveStatusEffect(Player player, string seName)
        {
            if (player == null) return;
            if (string.IsNullOrEmpty(seName)) return;

            // Any exception from the effect manager is swallowed, so a failed removal never
            // reaches the caller.
            try
            {
                var sem = player.GetSEMan();
                // Effects are found by the stable hash of their name, the same hash
                // ApplyStatusEffect uses when adding them.
                int hash = seName.GetStableHashCode();
                if (sem != null && sem.GetStatusEffect(hash) != null)
                    sem.RemoveStatusEffect(hash, true);
            }
            catch { }
        }

        internal static void ApplyStatusEffect(
            Player player,
            string seName,
            string tokenName,
            Sprite? icon,
            float duration,
            bool ceilDuration = false)
        {
            if (player == null) return;
            if (string.IsNullOrEmpty(seName)) return;
            if (string.IsNullOrEmpty(tokenName)) return;

            duration = Mathf.Max(0f, duration);
            // With ceiling on, 4.2 seconds becomes 5. A duration that is still zero afterwards
            // adds nothing.
            if (ceilDuration)
                duration = Mathf.Ceil(duration);
            if (duration <= 0f) return;

            var sem = player.GetSEMan();
            if (sem == null) return;
            if (float.IsNaN(duration) || float.IsInfinity(duration)) return;

            int hash = seName.GetStableHashCode();
            StatusEffect? existing = sem.GetStatusEffect(hash);

            // A running effect is re-timed instead of stacked: its ttl and icon are replaced and
            // its elapsed time is reset.
            if (existing != null)
            {
                existing.m_ttl = duration;
                existing.m_icon = icon;
                existing.ResetTime();
                return;
            }

            // A cached template that Unity has destroyed compares equal to null and is recreated
            // here.
            if (!Templates.TryGetValue(seName, out SE_Stats? template) || template == null)
            {
                template = ScriptableObject.CreateInstance<SE_Stats>();
                template.name = seName;
                Templates[seName] = template;
            }

            template.m_name = tokenName;
            template.m_icon = icon;
            template.m_ttl = duration;

            sem.AddStatusEffect(template, true, 0, 0f, -1);
        }

        /// <summary>
        /// Destroys every cached template and empties the cache; later ApplyStatusEffect calls
        /// build new ones.
        /// </summary>
        internal static void DisposeTemplates()
        {
            foreach (SE_Stats? template in Templates.Values)
                if (template != null)
                    UnityEngine.Object.Destroy(template);
            Templates.Clear();
        }
    }
}
