/*
 * Registers the soups, meads and regeneration drinks. Each is loaded from the rd_magic bundle and
 * given a station, a cost and a shader swap request for its prefab. Every recipe needs full water
 * bottles, requested by the prefab name RDM_water_bootle_full that the bottle registration
 * creates, so the two strings must match. Soups take two bottles and the others take one. Station
 * levels rise along each series, from bforest at cauldron level 1 up to plains at level 4, while
 * the meadows entries are crafted from the inventory.
 */
using ItemManager;
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_Foods
{
    public static void RegisterFoods()
    {
        ItemManager.Item Food_meadows = new("rd_magic", "RDM_soup_meadows", "assets");
        // CraftingTable.Inventory means no station is needed; the level argument of 1 is still
        // passed.
        Food_meadows.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
        // At two full bottles per soup, ten bottles, one workbench batch, cover five soups.
        Food_meadows.RequiredItems.Add("RDM_water_bootle_full", 2);
        Food_meadows.RequiredItems.Add("RawMeat", 2);
        Food_meadows.RequiredItems.Add("Dandelion", 4);
        Food_meadows.RequiredItems.Add("Mushroom", 4);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Food_meadows.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Food_bforest = new("rd_magic", "RDM_soup_bforest", "assets");
        // From here on every soup uses the cauldron, and the level argument is the minimum
        // cauldron level.
        Food_bforest.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
        Food_bforest.RequiredItems.Add("RDM_water_bootle_full", 2);
        Food_bforest.RequiredItems.Add("Thistle", 3);
        Food_bforest.RequiredItems.Add("MushroomYellow", 4);
        Food_bforest.RequiredItems.Add("Carrot", 4);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Food_bforest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Food_swamp = new("rd_magic", "RDM_soup_swamp", "assets");
        // Level 2 for swamp, then 3 and 4 for mountain and plains, so each later soup needs a
        // further cauldron upgrade.
        Food_swamp.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
        Food_swamp.RequiredItems.Add("RDM_water_bootle_full", 2);
        Food_swamp.RequiredItems.Add("Bloodbag", 2);
        Food_swamp.RequiredItems.Add("Entrails", 4);
        Food_swamp.RequiredItems.Add("Turnip", 6);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Food_swamp.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Food_mountain = new("rd_magic", "RDM_soup_mountain", "assets");
        Food_mountain.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
        Food_mountain.RequiredItems.Add("RDM_water_bootle_full", 2);
        Food_mountain.RequiredItems.Add("Onion", 5);
        // AncientSeed also appears in the mage table recipes, so this soup competes with them for
        // the same material.
        Food_mountain.RequiredItems.Add("AncientSeed", 3);
        Food_mountain.RequiredItems.Add("WolfMeat", 2);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Food_mountain.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Food_plains = new("rd_magic", "RDM_soup_plains", "assets");
        Food_plains.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
        Food_plains.RequiredItems.Add("RDM_water_bootle_full", 2);
        Food_plains.RequiredItems.Add("BarleyFlour", 6);
        Food_plains.RequiredItems.Add("Cloudberry", 4);
        // A single ChickenEgg is the smallest amount of any soup ingredient.
        Food_plains.RequiredItems.Add("ChickenEgg", 1);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Food_plains.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        //Mead

        ItemManager.Item Drink_meadows = new("rd_magic", "RDM_mead_meadows", "assets");
        // Meads pair one full bottle with one other ingredient, on the same station ladder as the
        // soups.
        Drink_meadows.Crafting.Add(ItemManager.CraftingTable.Inventory, 1);
        Drink_meadows.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_meadows.RequiredItems.Add("Raspberry", 5);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_meadows.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Drink_bforest = new("rd_magic", "RDM_mead_bforest", "assets");
        Drink_bforest.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
        Drink_bforest.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_bforest.RequiredItems.Add("Blueberries", 5);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_bforest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Drink_swamp = new("rd_magic", "RDM_mead_swamp", "assets");
        Drink_swamp.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
        Drink_swamp.RequiredItems.Add("RDM_water_bootle_full", 1);
        // Turnip is also a swamp soup ingredient, so both swamp recipes draw on it: 6 for the soup
        // and 8 for the mead.
        Drink_swamp.RequiredItems.Add("Turnip", 8);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_swamp.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item Drink_mountain = new("rd_magic", "RDM_mead_mountain", "assets");
        Drink_mountain.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
        Drink_mountain.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_mountain.RequiredItems.Add("FreezeGland", 4);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_mountain.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Drink_plains = new("rd_magic", "RDM_mead_plains", "assets");
        Drink_plains.Crafting.Add(ItemManager.CraftingTable.Cauldron, 4);
        Drink_plains.RequiredItems.Add("RDM_water_bootle_full", 1);
        // Plains also reuses Cloudberry from its soup, needing 10 here against 4 there.
        Drink_plains.RequiredItems.Add("Cloudberry", 10);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_plains.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        // PURE REGENERATIONS DRINKS _________

        ItemManager.Item Drink_1 = new("rd_magic", "RDM_drink_01", "assets");
        // These drinks are numbered rather than suffixed; they use cauldron levels 1 to 3, with
        // one bottle and three other ingredients each.
        Drink_1.Crafting.Add(ItemManager.CraftingTable.Cauldron, 1);
        Drink_1.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_1.RequiredItems.Add("Thistle", 5);
        Drink_1.RequiredItems.Add("AncientSeed", 2);
        Drink_1.RequiredItems.Add("MushroomYellow", 5);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Drink_2 = new("rd_magic", "RDM_drink_02", "assets");
        Drink_2.Crafting.Add(ItemManager.CraftingTable.Cauldron, 2);
        Drink_2.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_2.RequiredItems.Add("Root", 2);
        Drink_2.RequiredItems.Add("Guck", 6);
        Drink_2.RequiredItems.Add("Ooze", 4);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Drink_3 = new("rd_magic", "RDM_drink_03", "assets");
        Drink_3.Crafting.Add(ItemManager.CraftingTable.Cauldron, 3);
        Drink_3.RequiredItems.Add("RDM_water_bootle_full", 1);
        Drink_3.RequiredItems.Add("Crystal", 2);
        // FreezeGland is shared with the mountain mead, 4 in each.
        Drink_3.RequiredItems.Add("FreezeGland", 4);
        Drink_3.RequiredItems.Add("Blueberries", 6);
        // This is the final registration of the method; all thirteen entries here request the
        // UseUnityShader swap.
        MaterialReplacer.RegisterGameObjectForShaderSwap(Drink_3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
}
