/*
 * Registers five soups, five meads and three drinks as ItemManager items. Each gets a crafting
 * station and an ingredient list, and its prefab is registered for MaterialReplacer's shader swap.
 * Every recipe consumes RDM_water_bootle_full, the full bottle item from BottleWaterRegistrations:
 * two per soup and one per mead or drink. The meadows soup and mead are crafted from the
 * inventory. The rest need a Cauldron whose level rises with the biome in the name.
 */
using PieceManager;

namespace Vikings_Magic {
  internal static class FoodRegistrations {
    internal static void Register() {
      ItemManager.Item item1 = new ItemManager.Item("rd_magic", "RDM_soup_meadows");
      // Inventory crafting needs no station, so this is the only soup available before a Cauldron.
      item1.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
      // Ingredients are given as name strings, so this must match the full bottle's prefab name
      // exactly, including its spelling.
      item1.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      item1.RequiredItems.Add("RawMeat", 2, 0, false);
      item1.RequiredItems.Add("Dandelion", 4, 0, false);
      item1.RequiredItems.Add("Mushroom", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item2 = new ItemManager.Item("rd_magic", "RDM_soup_bforest");
      // Cauldron level follows the biome in the name: bforest 1, swamp 2, mountain 3, plains 4.
      // The meads use the same ladder.
      item2.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      item2.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      item2.RequiredItems.Add("Thistle", 3, 0, false);
      item2.RequiredItems.Add("MushroomYellow", 4, 0, false);
      item2.RequiredItems.Add("Carrot", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item3 = new ItemManager.Item("rd_magic", "RDM_soup_swamp");
      item3.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      item3.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      item3.RequiredItems.Add("Bloodbag", 2, 0, false);
      item3.RequiredItems.Add("Entrails", 4, 0, false);
      // The swamp soup takes 6 Turnip and the swamp mead takes 8, so both draw on the same crop.
      item3.RequiredItems.Add("Turnip", 6, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item4 = new ItemManager.Item("rd_magic", "RDM_soup_mountain");
      item4.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      item4.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      item4.RequiredItems.Add("Onion", 5, 0, false);
      // AncientSeed also appears in the tier 1 codices, heal book 01 and drink 01.
      item4.RequiredItems.Add("AncientSeed", 3, 0, false);
      item4.RequiredItems.Add("WolfMeat", 2, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item4.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item5 = new ItemManager.Item("rd_magic", "RDM_soup_plains");
      item5.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
      item5.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      item5.RequiredItems.Add("BarleyFlour", 6, 0, false);
      item5.RequiredItems.Add("Cloudberry", 4, 0, false);
      // This single ChickenEgg is the smallest amount of any ingredient in the soup recipes.
      item5.RequiredItems.Add("ChickenEgg", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item5.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item6 = new ItemManager.Item("rd_magic", "RDM_mead_meadows");
      item6.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
      // Meads take one bottle and one other ingredient, here 5 Raspberry, so they need fewer items
      // than the soup of the same biome.
      item6.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item6.RequiredItems.Add("Raspberry", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item6.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item7 = new ItemManager.Item("rd_magic", "RDM_mead_bforest");
      item7.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      item7.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item7.RequiredItems.Add("Blueberries", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item7.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item8 = new ItemManager.Item("rd_magic", "RDM_mead_swamp");
      item8.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      item8.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item8.RequiredItems.Add("Turnip", 8, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item8.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item9 = new ItemManager.Item("rd_magic", "RDM_mead_mountain");
      item9.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      item9.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item9.RequiredItems.Add("FreezeGland", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item9.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item10 = new ItemManager.Item("rd_magic", "RDM_mead_plains");
      // The plains mead needs 10 Cloudberry, the largest single ingredient amount among the meads.
      item10.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
      item10.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item10.RequiredItems.Add("Cloudberry", 10, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item10.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item11 = new ItemManager.Item("rd_magic", "RDM_drink_01");
      // Drinks use Cauldron levels 1, 2 and 3 in the order of their number suffix, and none has an
      // Inventory recipe.
      item11.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      item11.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item11.RequiredItems.Add("Thistle", 5, 0, false);
      item11.RequiredItems.Add("AncientSeed", 2, 0, false);
      item11.RequiredItems.Add("MushroomYellow", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item11.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item12 = new ItemManager.Item("rd_magic", "RDM_drink_02");
      item12.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      item12.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item12.RequiredItems.Add("Root", 2, 0, false);
      item12.RequiredItems.Add("Guck", 6, 0, false);
      item12.RequiredItems.Add("Ooze", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item12.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item13 = new ItemManager.Item("rd_magic", "RDM_drink_03");
      item13.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      item13.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      item13.RequiredItems.Add("Crystal", 2, 0, false);
      // Drink 03 takes 4 FreezeGland, the same amount as the mountain mead.
      item13.RequiredItems.Add("FreezeGland", 4, 0, false);
      item13.RequiredItems.Add("Blueberries", 6, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item13.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
