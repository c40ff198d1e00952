// Small working replacement for the AzuExtendedPlayerInventory mod and its API (no registry serves
// it): the mod is a plug-in that the host may load; once it awoke, API.IsLoaded is true and
// API.AddSlot keeps extra equipment slots (name, the item shown in it, what it accepts). Like the
// mod, it lets one utility item stay equipped: after a utility item is equipped,
// UtilityExclusivity.Enforce unequips the other utility items.
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using HarmonyLib;

namespace AzuExtendedPlayerInventory
{
    public static class API
    {
        internal static bool Loaded;
        private static readonly List<SlotInfo> Slots = new();

        public static bool IsLoaded() => Loaded;

        public static bool AddSlot(string slotName, Func<Player, ItemDrop.ItemData?> getItem, Func<ItemDrop.ItemData, bool> isValid, int index = -1)
        {
            if (!Loaded || Slots.Any(s => s.Name == slotName)) return false;
            var slot = new SlotInfo(slotName, getItem, isValid);
            Slots.Insert(index < 0 || index > Slots.Count ? Slots.Count : index, slot);
            return true;
        }

        public static SlotInfo[] GetSlots() => Slots.ToArray();
    }

    public sealed record SlotInfo(string Name, Func<Player, ItemDrop.ItemData?> GetItem, Func<ItemDrop.ItemData, bool> IsValid);

    [BepInPlugin("Azumatt.AzuExtendedPlayerInventory", "AzuExtendedPlayerInventory", "1.0.0")]
    public class AzuExtendedPlayerInventoryPlugin : BaseUnityPlugin
    {
        private void Awake()
        {
            new Harmony(Info.Metadata.GUID).Patch(AccessTools.Method(typeof(Humanoid), nameof(Humanoid.EquipItem)),
                postfix: new HarmonyMethod(typeof(AzuExtendedPlayerInventoryPlugin), nameof(EquipItem_Postfix)));
            API.Loaded = true;
        }

        private static void EquipItem_Postfix(Humanoid __instance, ItemDrop.ItemData item, bool __result)
        {
            if (__result && item?.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Utility)
                AzuEPI.Game.Slots.UtilityExclusivity.Enforce(__instance, item);
        }
    }
}

namespace AzuEPI.Game.Slots
{
    public static class UtilityExclusivity
    {
        public static void Enforce(Humanoid humanoid, ItemDrop.ItemData keep)
        {
            foreach (ItemDrop.ItemData other in humanoid.GetInventory().GetAllItems().ToList())
                if (other != keep && other.m_equipped && other.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Utility)
                    humanoid.UnequipItem(other, false);
        }
    }
}
