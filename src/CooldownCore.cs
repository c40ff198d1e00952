/*
 * Stores cooldowns as strings in player.m_customData: a start time in seconds of UTC wall-clock
 * time, a duration, and a "_utc" marker key. RegisterUse writes all three. IsOnCooldown parses
 * them and returns the seconds left; when the data is invalid or has run out, it deletes the
 * entries and removes the named status effect. ApplyStatusEffect shows or refreshes a timed
 * SE_Stats for each name, built from a cached template, and DisposeTemplates destroys those
 * templates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Vikings_Magic
{
  internal static class CooldownCore
  {
    private static readonly Dictionary<string, SE_Stats?> Templates = new(StringComparer.Ordinal);

    /// <summary>
    /// DateTime ticks are 100 ns, so dividing by TimeSpan.TicksPerSecond gives seconds.
    /// </summary>
    private static double GetNow() => DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond;

    internal static bool IsOnCooldown(Player player, string lastKey, string durationKey, string seName, out float remaining)
    {
      remaining = 0f;
      if (player == null) return false;
      if (string.IsNullOrEmpty(lastKey)) return false;
      if (string.IsNullOrEmpty(durationKey)) return false;

      if (player.m_customData == null) return false;
      if (!player.m_customData.TryGetValue(lastKey, out string? lastStr)) return false;

      // An unreadable or non-finite start, a missing or unreadable duration, or a duration of zero
      // or less clears the cooldown.
      if (!double.TryParse(lastStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double last)
          || double.IsNaN(last) || double.IsInfinity(last)
          || !player.m_customData.TryGetValue(durationKey, out string? durationStr)
          || !float.TryParse(durationStr, NumberStyles.Float, CultureInfo.InvariantCulture, out float duration)
          || float.IsNaN(duration) || float.IsInfinity(duration)
          || duration <= 0f)
      {
        ClearCooldown(player, lastKey, durationKey, seName);
        return false;
      }

      double now = GetNow();
      // Without the marker, the stored start is read as ZNet game-time seconds and converted once.
      // Example: start 100, game time 130, duration 60 leaves 30, which is stored again from the
      // current UTC time.
      if (!player.m_customData.ContainsKey(lastKey + "_utc"))
      {
        // Without ZNet the conversion cannot be done, so the entries are kept but the call reports
        // no cooldown.
        if (ZNet.instance == null) return false;

        double currentGameTime = ZNet.instance.GetTime().Ticks / (double)TimeSpan.TicksPerSecond;
        double elapsedOld = currentGameTime - last;
        duration = (float)Math.Max(0.0, duration - Math.Max(0.0, elapsedOld));

        RegisterUse(player, lastKey, durationKey, duration);
        last = now;
      }

      // When the clock is behind the stored start, the start is moved to now, and the full
      // duration counts again from that point.
      if (now < last)
      {
        last = now;
        player.m_customData[lastKey] = now.ToString(CultureInfo.InvariantCulture);
      }

      double elapsed = now - last;
      if (elapsed >= duration)
      {
        ClearCooldown(player, lastKey, durationKey, seName);
        return false;
      }

      remaining = Mathf.Max(0f, (float)(duration - elapsed));
      return remaining > 0f;
    }

    internal static void RegisterUse(Player player, string lastKey, string durationKey, float duration)
    {
      if (player == null) return;
      if (string.IsNullOrEmpty(lastKey)) return;
      if (string.IsNullOrEmpty(durationKey)) return;
      if (player.m_customData == null) return;

      double now = GetNow();
      if (float.IsNaN(duration) || float.IsInfinity(duration)) duration = 0f;
      duration = Mathf.Max(0f, duration);

      // Only the presence of this key is checked; its value does not matter.
      player.m_customData[lastKey + "_utc"] = "1";
      player.m_customData[lastKey] = now.ToString(CultureInfo.InvariantCulture);
      player.m_customData[durationKey] = duration.ToString(CultureInfo.InvariantCulture);
    }

    private static void ClearCooldown(Player player, string lastKey, string durationKey, string seName)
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

    private static void RemoveStatusEffect(Player player, string seName)
    {
      if (player == null) return;
      if (string.IsNullOrEmpty(seName)) return;

      try
      {
        SEMan? sem = player.GetSEMan();
        int hash = seName.GetStableHashCode();
        // Removal happens only when the effect is present, and any exception from the status
        // effect manager is swallowed.
        if (sem != null && sem.GetStatusEffect(hash) != null) sem.RemoveStatusEffect(hash, true);
      }
      catch
      {
      }
    }

    internal static void ApplyStatusEffect(Player player, string seName, string tokenName, Sprite? icon, float duration, bool ceilDuration = false)
    {
      if (player == null) return;
      if (string.IsNullOrEmpty(seName)) return;
      if (string.IsNullOrEmpty(tokenName)) return;

      duration = Mathf.Max(0f, duration);
      // Example: 4.2 seconds becomes 5.
      if (ceilDuration) duration = Mathf.Ceil(duration);
      if (duration <= 0f) return;

      SEMan? sem = player.GetSEMan();
      if (sem == null) return;

      // A NaN passes the checks above, because Mathf.Max(0, NaN) returns NaN and comparisons with
      // NaN are false, so it is rejected here.
      if (float.IsNaN(duration) || float.IsInfinity(duration)) return;

      int hash = seName.GetStableHashCode();
      StatusEffect? existing = sem.GetStatusEffect(hash);
      // When the effect is already active, its timer is reset to the new duration instead of
      // adding a second copy.
      if (existing != null)
      {
        existing.m_ttl = duration;
        existing.m_icon = icon!;
        existing.ResetTime();
        return;
      }

      // One template is kept per status effect name, created on first use; its name, icon and
      // duration are overwritten on every call.
      if (!Templates.TryGetValue(seName, out SE_Stats? template) || template == null)
      {
        template = ScriptableObject.CreateInstance<SE_Stats>();
        template.name = seName;
        Templates[seName] = template;
      }

      template.m_name = tokenName;
      template.m_icon = icon!;
      template.m_ttl = duration;

      sem.AddStatusEffect(template, true);
    }

    internal static void DisposeTemplates()
    {
      foreach (SE_Stats? template in Templates.Values) if (template != null) UnityEngine.Object.Destroy(template);
      Templates.Clear();
    }
  }
}
