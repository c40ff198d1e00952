/*
 * Registers the empty and full water bottle items, giving a recipe only to the empty bottle.
 */
namespace Vikings_Magic {
  internal static class BottleWaterRegistrations {
    internal static void Register() {
      ItemManager.Item itemManager = new ItemManager.Item("rd_magic", "RDM_water_bootle_empty");
      itemManager.Crafting.Add(ItemManager.CraftingTable.Workbench, 1);
      // One Workbench craft of flint, resin and leather scraps yields ten empty bottles.
      itemManager.CraftAmount = 10;
      itemManager.RequiredItems.Add("Flint", 1, 0, false);
      itemManager.RequiredItems.Add("Resin", 1, 0, false);
      itemManager.RequiredItems.Add("LeatherScraps", 1, 0, false);
      ItemManager.Item item = new ItemManager.Item("rd_magic", "RDM_water_bootle_full");
    }
  }
}
