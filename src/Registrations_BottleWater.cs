/*
 * Registers the empty and full water bottles; only the empty one gets a recipe, while the full
 * one's prefab name is what the food recipes require.
 */
using ItemManager;

namespace Vikings_Magic;
internal static class Registrations_BottleWater
{
    public static void RegisterBottleWater()
    {
        ItemManager.Item BottleWater_Empty = new("rd_magic", "RDM_water_bootle_empty", "assets");
        BottleWater_Empty.Crafting.Add(ItemManager.CraftingTable.Workbench, 1);
        // One craft, costing one of each listed item, yields ten bottles.
        BottleWater_Empty.CraftAmount = 10;
        BottleWater_Empty.RequiredItems.Add("Flint", 1);
        BottleWater_Empty.RequiredItems.Add("Resin", 1);
        BottleWater_Empty.RequiredItems.Add("LeatherScraps", 1);

        ItemManager.Item BottleWater_Full = new("rd_magic", "RDM_water_bootle_full", "assets");

    }
}
