/*
 * Registers four wand items from the rd_magic asset bundle in the same way as the orbs. The black
 * forest, swamp and mountain wands need RDM_mage_table_01 at level 2, and the plains wand needs
 * RDM_mage_table_02 at level 1. Every craft and upgrade amount here equals the orb of the same
 * region item for item. Because each file holds its own literals, changing one file's costs leaves
 * the other as it was.
 */
using ItemManager;
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_Wands
{
    public static void RegisterWands()
    {
		//Bforest_Wand
		{
			Item RDM_wand_bforest = new("rd_magic", "RDM_wand_bforest", "assets");
			RDM_wand_bforest.Crafting.Add("RDM_mage_table_01", 2);
			RDM_wand_bforest.RequiredItems.Add("RoundLog", 10);
			RDM_wand_bforest.RequiredItems.Add("HardAntler", 3);
			RDM_wand_bforest.RequiredItems.Add("Bronze", 6);
			// Upgrading costs about half the craft amount: 5 RoundLog, 1 HardAntler and 2 Bronze,
			// against 10, 3 and 6.
			RDM_wand_bforest.RequiredUpgradeItems.Add("RoundLog", 5);
			RDM_wand_bforest.RequiredUpgradeItems.Add("HardAntler", 1);
			RDM_wand_bforest.RequiredUpgradeItems.Add("Bronze", 2);
			//color code
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		}
		//Swamp_Wand
		{
			Item RDM_wand_swamp = new("rd_magic", "RDM_wand_swamp", "assets");
			RDM_wand_swamp.Crafting.Add("RDM_mage_table_01", 2);
			RDM_wand_swamp.RequiredItems.Add("Guck", 10);
			RDM_wand_swamp.RequiredItems.Add("Iron", 10);
			RDM_wand_swamp.RequiredItems.Add("ElderBark", 6);
			RDM_wand_swamp.RequiredUpgradeItems.Add("Guck", 5);
			RDM_wand_swamp.RequiredUpgradeItems.Add("Iron", 5);
			RDM_wand_swamp.RequiredUpgradeItems.Add("ElderBark", 3);
			//color code
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Mountain_Wand
        {
            Item RDM_wand_mountain = new("rd_magic", "RDM_wand_mountain", "assets");
            RDM_wand_mountain.Crafting.Add("RDM_mage_table_01", 2);
            RDM_wand_mountain.RequiredItems.Add("RoundLog", 12);
            RDM_wand_mountain.RequiredItems.Add("FreezeGland", 8);
            RDM_wand_mountain.RequiredItems.Add("Silver", 10);
            RDM_wand_mountain.RequiredUpgradeItems.Add("RoundLog", 6);
            RDM_wand_mountain.RequiredUpgradeItems.Add("FreezeGland", 4);
            // Silver drops from 10 to 4 on upgrade, while RoundLog and FreezeGland are halved to 6
            // and 4.
            RDM_wand_mountain.RequiredUpgradeItems.Add("Silver", 4);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Plains_Wand
        {
            Item RDM_wand_plains = new("rd_magic", "RDM_wand_plains", "assets");
            RDM_wand_plains.Crafting.Add("RDM_mage_table_02", 1);
            RDM_wand_plains.RequiredItems.Add("GoblinTotem", 1);
            RDM_wand_plains.RequiredItems.Add("LoxPelt", 12);
            RDM_wand_plains.RequiredItems.Add("BlackMetal", 10);
            // No GoblinTotem is charged on upgrade; only the first craft takes one.
            RDM_wand_plains.RequiredUpgradeItems.Add("LoxPelt", 6);
            RDM_wand_plains.RequiredUpgradeItems.Add("BlackMetal", 4);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
