/*
 * Thin pass-through wrappers over the extended inventory add-on's API: one reports whether the
 * add-on is loaded, and the other forwards a slot definition and returns the API's result.
 */
namespace Vikings_Magic
{
    internal static class AzuEpiApi
    {
        internal static bool IsLoaded()
        {
            return AzuExtendedPlayerInventory.API.IsLoaded();
        }

        internal static bool AddSlot(string name, System.Func<Player, ItemDrop.ItemData> getItem, System.Func<ItemDrop.ItemData, bool> isValid, int index)
        {
            return AzuExtendedPlayerInventory.API.AddSlot(name, getItem, isValid, index);
        }
    }
}
