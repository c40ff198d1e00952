/*
 * Passes the is-loaded check, slot adding and slot removal straight through to
 * AzuExtendedPlayerInventory.API and returns that API's bool unchanged, so the rest of the
 * namespace calls one internal wrapper instead of the library directly.
 */
using System;
using UnityEngine;
using static Vikings_Magic.RD_Magic;

namespace Vikings_Magic
{
    internal static class AzuEpiApi
    {
        #region internal methods

        internal static bool IsLoaded()
        {
            return AzuExtendedPlayerInventory.API.IsLoaded();
        }

        internal static bool AddSlot(string name, Func<Player, ItemDrop.ItemData> getItem, Func<ItemDrop.ItemData, bool> isValid, int index) {
            return AzuExtendedPlayerInventory.API.AddSlot(name, getItem, isValid, index);
        }

        internal static bool RemoveSlot(string name) {
            return AzuExtendedPlayerInventory.API.RemoveSlot(name);
        }

        #endregion
    }
}
