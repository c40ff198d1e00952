/*
 * Registers four orb items from the rd_magic asset bundle. Each gets a crafting station and level,
 * a first-craft cost, an upgrade cost and a shader swap on its prefab. The black forest, swamp and
 * mountain orbs need RDM_mage_table_01 at level 2, and the plains orb needs RDM_mage_table_02 at
 * level 1. Those station names are plain strings that have to match the prefab names of the
 * registered tables.
 */
using ItemManager;
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_Orbs
{
    public static void RegisterOrbs()
    {
		//Bforest_Orb Artifact
		{
			Item RDM_protection_orb_bforest = new("rd_magic", "RDM_protection_orb_bforest", "assets");
			// The second argument is the station level the recipe needs, not a quantity.
			RDM_protection_orb_bforest.Crafting.Add("RDM_mage_table_01", 2);
			RDM_protection_orb_bforest.RequiredItems.Add("RoundLog", 10);
			RDM_protection_orb_bforest.RequiredItems.Add("HardAntler", 3);
			RDM_protection_orb_bforest.RequiredItems.Add("Bronze", 6);
			// RequiredUpgradeItems is a separate list from RequiredItems and sets what upgrading
			// the orb costs. Here it is about half of each craft amount: 10 RoundLog to craft
			// gives 5 to upgrade, and 3 HardAntler gives 1.
			RDM_protection_orb_bforest.RequiredUpgradeItems.Add("RoundLog", 5);
			RDM_protection_orb_bforest.RequiredUpgradeItems.Add("HardAntler", 1);
			RDM_protection_orb_bforest.RequiredUpgradeItems.Add("Bronze", 2);
			//color code
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		}
		//Swamp_Orb Artifact
		{
			Item RDM_protection_orb_swamp = new("rd_magic", "RDM_protection_orb_swamp", "assets");
			RDM_protection_orb_swamp.Crafting.Add("RDM_mage_table_01", 2);
			RDM_protection_orb_swamp.RequiredItems.Add("Guck", 10);
			RDM_protection_orb_swamp.RequiredItems.Add("Iron", 10);
			RDM_protection_orb_swamp.RequiredItems.Add("ElderBark", 6);
			RDM_protection_orb_swamp.RequiredUpgradeItems.Add("Guck", 5);
			RDM_protection_orb_swamp.RequiredUpgradeItems.Add("Iron", 5);
			RDM_protection_orb_swamp.RequiredUpgradeItems.Add("ElderBark", 3);
			//color code
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Mountain_Orb Artifact
        {
            Item RDM_protection_orb_mountain = new("rd_magic", "RDM_protection_orb_mountain", "assets");
            RDM_protection_orb_mountain.Crafting.Add("RDM_mage_table_01", 2);
            RDM_protection_orb_mountain.RequiredItems.Add("RoundLog", 12);
            RDM_protection_orb_mountain.RequiredItems.Add("FreezeGland", 8);
            RDM_protection_orb_mountain.RequiredItems.Add("Silver", 10);
            RDM_protection_orb_mountain.RequiredUpgradeItems.Add("RoundLog", 6);
            RDM_protection_orb_mountain.RequiredUpgradeItems.Add("FreezeGland", 4);
            RDM_protection_orb_mountain.RequiredUpgradeItems.Add("Silver", 4);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Plains_Orb Artifact
        {
            Item RDM_protection_orb_plains = new("rd_magic", "RDM_protection_orb_plains", "assets");
            RDM_protection_orb_plains.Crafting.Add("RDM_mage_table_02", 1);
            RDM_protection_orb_plains.RequiredItems.Add("GoblinTotem", 1);
            RDM_protection_orb_plains.RequiredItems.Add("LoxPelt", 12);
            RDM_protection_orb_plains.RequiredItems.Add("BlackMetal", 10);
            // The GoblinTotem is charged only on the first craft. The upgrade list leaves it out,
            // so upgrading the plains orb needs only LoxPelt and BlackMetal.
            RDM_protection_orb_plains.RequiredUpgradeItems.Add("LoxPelt", 6);
            RDM_protection_orb_plains.RequiredUpgradeItems.Add("BlackMetal", 4);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
