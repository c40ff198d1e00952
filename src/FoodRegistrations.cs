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
      ItemManager.Item RDM_soup_meadows = new ItemManager.Item("rd_magic", "RDM_soup_meadows");
      // Inventory crafting needs no station, so this is the only soup available before a Cauldron.
      RDM_soup_meadows.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
      // Ingredients are given as name strings, so this must match the full bottle's prefab name
      // exactly, including its spelling.
      RDM_soup_meadows.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      RDM_soup_meadows.RequiredItems.Add("RawMeat", 2, 0, false);
      RDM_soup_meadows.RequiredItems.Add("Dandelion", 4, 0, false);
      RDM_soup_meadows.RequiredItems.Add("Mushroom", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_soup_meadows.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_soup_bforest = new ItemManager.Item("rd_magic", "RDM_soup_bforest");
      // Cauldron level follows the biome in the name: bforest 1, swamp 2, mountain 3, plains 4.
      // The meads use the same ladder.
      RDM_soup_bforest.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      RDM_soup_bforest.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      RDM_soup_bforest.RequiredItems.Add("Thistle", 3, 0, false);
      RDM_soup_bforest.RequiredItems.Add("MushroomYellow", 4, 0, false);
      RDM_soup_bforest.RequiredItems.Add("Carrot", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_soup_bforest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_soup_swamp = new ItemManager.Item("rd_magic", "RDM_soup_swamp");
      RDM_soup_swamp.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      RDM_soup_swamp.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      RDM_soup_swamp.RequiredItems.Add("Bloodbag", 2, 0, false);
      RDM_soup_swamp.RequiredItems.Add("Entrails", 4, 0, false);
      // The swamp soup takes 6 Turnip and the swamp mead takes 8, so both draw on the same crop.
      RDM_soup_swamp.RequiredItems.Add("Turnip", 6, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_soup_swamp.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_soup_mountain = new ItemManager.Item("rd_magic", "RDM_soup_mountain");
      RDM_soup_mountain.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      RDM_soup_mountain.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      RDM_soup_mountain.RequiredItems.Add("Onion", 5, 0, false);
      // AncientSeed also appears in the tier 1 codices, heal book 01 and drink 01.
      RDM_soup_mountain.RequiredItems.Add("AncientSeed", 3, 0, false);
      RDM_soup_mountain.RequiredItems.Add("WolfMeat", 2, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_soup_mountain.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_soup_plains = new ItemManager.Item("rd_magic", "RDM_soup_plains");
      RDM_soup_plains.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
      RDM_soup_plains.RequiredItems.Add("RDM_water_bootle_full", 2, 0, false);
      RDM_soup_plains.RequiredItems.Add("BarleyFlour", 6, 0, false);
      RDM_soup_plains.RequiredItems.Add("Cloudberry", 4, 0, false);
      // This single ChickenEgg is the smallest amount of any ingredient in the soup recipes.
      RDM_soup_plains.RequiredItems.Add("ChickenEgg", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_soup_plains.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_mead_meadows = new ItemManager.Item("rd_magic", "RDM_mead_meadows");
      RDM_mead_meadows.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
      // Meads take one bottle and one other ingredient, here 5 Raspberry, so they need fewer items
      // than the soup of the same biome.
      RDM_mead_meadows.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_mead_meadows.RequiredItems.Add("Raspberry", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mead_meadows.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_mead_bforest = new ItemManager.Item("rd_magic", "RDM_mead_bforest");
      RDM_mead_bforest.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      RDM_mead_bforest.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_mead_bforest.RequiredItems.Add("Blueberries", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mead_bforest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_mead_swamp = new ItemManager.Item("rd_magic", "RDM_mead_swamp");
      RDM_mead_swamp.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      RDM_mead_swamp.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_mead_swamp.RequiredItems.Add("Turnip", 8, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mead_swamp.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_mead_mountain = new ItemManager.Item("rd_magic", "RDM_mead_mountain");
      RDM_mead_mountain.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      RDM_mead_mountain.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_mead_mountain.RequiredItems.Add("FreezeGland", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mead_mountain.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_mead_plains = new ItemManager.Item("rd_magic", "RDM_mead_plains");
      // The plains mead needs 10 Cloudberry, the largest single ingredient amount among the meads.
      RDM_mead_plains.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
      RDM_mead_plains.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_mead_plains.RequiredItems.Add("Cloudberry", 10, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mead_plains.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_drink_01 = new ItemManager.Item("rd_magic", "RDM_drink_01");
      // Drinks use Cauldron levels 1, 2 and 3 in the order of their number suffix, and none has an
      // Inventory recipe.
      RDM_drink_01.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
      RDM_drink_01.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_drink_01.RequiredItems.Add("Thistle", 5, 0, false);
      RDM_drink_01.RequiredItems.Add("AncientSeed", 2, 0, false);
      RDM_drink_01.RequiredItems.Add("MushroomYellow", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_drink_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_drink_02 = new ItemManager.Item("rd_magic", "RDM_drink_02");
      RDM_drink_02.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
      RDM_drink_02.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_drink_02.RequiredItems.Add("Root", 2, 0, false);
      RDM_drink_02.RequiredItems.Add("Guck", 6, 0, false);
      RDM_drink_02.RequiredItems.Add("Ooze", 4, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_drink_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_drink_03 = new ItemManager.Item("rd_magic", "RDM_drink_03");
      RDM_drink_03.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
      RDM_drink_03.RequiredItems.Add("RDM_water_bootle_full", 1, 0, false);
      RDM_drink_03.RequiredItems.Add("Crystal", 2, 0, false);
      // Drink 03 takes 4 FreezeGland, the same amount as the mountain mead.
      RDM_drink_03.RequiredItems.Add("FreezeGland", 4, 0, false);
      RDM_drink_03.RequiredItems.Add("Blueberries", 6, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_drink_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
