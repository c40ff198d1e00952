/*
 * Registers the empty and full water bottle items, giving a recipe only to the empty bottle.
 */
namespace Vikings_Magic {
  internal static class BottleWaterRegistrations {
    internal static void Register() {
      ItemManager.Item RDM_water_bootle_empty = new ItemManager.Item("rd_magic", "RDM_water_bootle_empty");
      RDM_water_bootle_empty.Crafting.Add(ItemManager.CraftingTable.Workbench, 1);
      // One Workbench craft of flint, resin and leather scraps yields ten empty bottles.
      RDM_water_bootle_empty.CraftAmount = 10;
      RDM_water_bootle_empty.RequiredItems.Add("Flint", 1, 0, false);
      RDM_water_bootle_empty.RequiredItems.Add("Resin", 1, 0, false);
      RDM_water_bootle_empty.RequiredItems.Add("LeatherScraps", 1, 0, false);
      ItemManager.Item RDM_water_bootle_full = new ItemManager.Item("rd_magic", "RDM_water_bootle_full");
    }
  }
}
