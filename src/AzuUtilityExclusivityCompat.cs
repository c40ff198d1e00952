/*
 * If a type with the name in ExclusivityTypeName is loaded, each Enforce method on it gets a
 * prefix and a finalizer. The prefix pushes the keep argument onto KeptItems, and the finalizer
 * pops it, even when Enforce throws. While any Enforce call is running, a top-priority prefix on
 * Humanoid.UnequipItem stops a player's unequip whenever either the item being removed or the
 * innermost kept item is a codex item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Logging;
using HarmonyLib;

namespace Vikings_Magic
{
  internal static class AzuUtilityExclusivityCompat
  {
    private const string ExclusivityTypeName = "AzuEPI.Game.Slots.UtilityExclusivity";
    private const string EnforceMethodName = "Enforce";
    private static readonly Stack<ItemDrop.ItemData> KeptItems = new();

    internal static void Apply(Harmony harmony, ManualLogSource log)
    {
      System.Type? type = AccessTools.TypeByName(ExclusivityTypeName);
      // When the type is absent, nothing is patched and no warning is logged.
      if (type == null) return;

      List<MethodInfo> methods = AccessTools.GetDeclaredMethods(type)
        .Where(m => m.Name == EnforceMethodName)
        .ToList();
      if (methods.Count == 0)
      {
        log.LogWarning("[AzuCompat] AzuEPI.Game.Slots.UtilityExclusivity.Enforce not found; codex items may compete with utility items.");
        return;
      }

      foreach (MethodInfo method in methods)
      {
        harmony.Patch(method,
          prefix: new HarmonyMethod(typeof(AzuUtilityExclusivityCompat), nameof(Enforce_Prefix)),
          finalizer: new HarmonyMethod(typeof(AzuUtilityExclusivityCompat), nameof(Enforce_Finalizer)));
      }
    }

    /// <summary>
    /// Harmony binds this parameter by name, so the patched Enforce methods must take a parameter
    /// named keep.
    /// </summary>
    private static void Enforce_Prefix(ItemDrop.ItemData keep)
    {
      KeptItems.Push(keep);
    }

    /// <summary>
    /// Returning the caught exception unchanged rethrows it after the stack has been popped, which
    /// keeps pushes and pops paired.
    /// </summary>
    private static System.Exception? Enforce_Finalizer(System.Exception? __exception)
    {
      if (KeptItems.Count > 0) KeptItems.Pop();
      return __exception;
    }

    [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.UnequipItem))]
    private static class Patch_Humanoid_UnequipItem_Guard
    {
      [HarmonyPriority(int.MaxValue)]
      private static bool Prefix(Humanoid __instance, ItemDrop.ItemData item)
      {
        if (KeptItems.Count == 0 || __instance is not Player || item == null) return true;
        bool removeIsCodex = CodexSlot.IsCodexItem(item);
        // Peek reads the keep item of the innermost running Enforce call.
        bool keptIsCodex = CodexSlot.IsCodexItem(KeptItems.Peek());
        return !removeIsCodex && !keptIsCodex;
      }
    }
  }
}
