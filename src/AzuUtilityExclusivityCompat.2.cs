/*
 * Stops a slot-exclusivity routine, found by reflection, from swapping out codex items. Apply
 * looks up the type by name and patches every declared method with the target name. Each gets a
 * prefix that pushes the item being kept onto a shared stack and a finalizer that pops it, so the
 * stack tracks nested calls in progress. While the stack is non-empty, a top-priority prefix on
 * UnequipItem blocks a player's unequip when either the item being removed or the item being kept
 * is a codex item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class AzuUtilityExclusivityCompat
    {
        private const string ExclusivityTypeName = "AzuEPI.Game.Slots.UtilityExclusivity";
        private const string EnforceMethodName = "Enforce";
        /// <summary>
        /// The top of the stack is the keep argument of the innermost running call. Null keep
        /// values are pushed too, so each push still pairs with one pop.
        /// </summary>
        private static readonly Stack<ItemDrop.ItemData?> KeptItems = new();

        internal static void Apply(Harmony harmony, ManualLogSource log)
        {
            Type? type = AccessTools.TypeByName(ExclusivityTypeName);
            // If the type is not loaded, there is nothing to patch, and it returns without
            // logging.
            if (type == null)
                return;

            var methods = AccessTools.GetDeclaredMethods(type)
                .Where(m => m.Name == EnforceMethodName)
                .ToList();

            if (methods.Count == 0)
            {
                log.LogWarning("[AzuCompat] AzuEPI.Game.Slots.UtilityExclusivity.Enforce not found; codex items may compete with utility items.");
                return;
            }

            foreach (MethodInfo method in methods)
            {
                // Every overload with that name gets the same prefix and finalizer pair.
                harmony.Patch(
                    method,
                    prefix: new HarmonyMethod(typeof(AzuUtilityExclusivityCompat), nameof(Enforce_Prefix)),
                    finalizer: new HarmonyMethod(typeof(AzuUtilityExclusivityCompat), nameof(Enforce_Finalizer)));
            }
        }

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.UnequipItem))]
        private static class Patch_Humanoid_UnequipItem_Guard
        {
            [HarmonyPriority(int.MaxValue)]
            private static bool Prefix(Humanoid __instance, ItemDrop.ItemData? item)
            {
                // Outside any call, for non-player characters, or for a null item, the original
                // unequip runs unchanged.
                if (KeptItems.Count == 0 || __instance is not Player || item is null)
                    return true;

                bool beingRemoved = CodexCustomSlotManager.IsCodexItem(item);
                bool keptIsCodex = CodexCustomSlotManager.IsCodexItem(KeptItems.Peek());
                return !beingRemoved && !keptIsCodex;
            }
        }

        private static void Enforce_Prefix(ItemDrop.ItemData? keep) => KeptItems.Push(keep);

        /// <summary>
        /// Harmony runs finalizers on both normal return and exception, so the prefix's push is
        /// popped either way. Returning the exception unchanged lets it propagate.
        /// </summary>
        private static Exception? Enforce_Finalizer(Exception? __exception)
        {
            if (KeptItems.Count > 0)
                KeptItems.Pop();
            return __exception;
        }
    }
}
