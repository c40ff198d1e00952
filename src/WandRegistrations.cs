/*
 * Defines four wands for bforest, swamp, mountain and plains. Each block creates the Item from the
 * rd_magic bundle, binds it to a mage table level, sets craft and upgrade materials and registers
 * the prefab for the shader swap. Every amount and station here is identical to the matching
 * protection orb in OrbRegistrations, so a change to one set leaves the other unchanged.
 */
using ItemManager;

namespace Vikings_Magic
{
    internal static class WandRegistrations
    {
        internal static void Register() {
          Item RDM_wand_bforest = new("rd_magic", "RDM_wand_bforest");
          // This is level 2 of the first-tier table, as for the bforest, swamp and mountain
          // staffs.
          RDM_wand_bforest.Crafting.Add("RDM_mage_table_01", 2);
          RDM_wand_bforest.RequiredItems.Add("RoundLog", 10);
          RDM_wand_bforest.RequiredItems.Add("HardAntler", 3);
          RDM_wand_bforest.RequiredItems.Add("Bronze", 6);
          // Upgrades cost RoundLog 5 of the 10, HardAntler 1 of 3 and Bronze 2 of 6.
          RDM_wand_bforest.RequiredUpgradeItems.Add("RoundLog", 5);
          RDM_wand_bforest.RequiredUpgradeItems.Add("HardAntler", 1);
          RDM_wand_bforest.RequiredUpgradeItems.Add("Bronze", 2);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_wand_swamp = new("rd_magic", "RDM_wand_swamp");
          RDM_wand_swamp.Crafting.Add("RDM_mage_table_01", 2);
          RDM_wand_swamp.RequiredItems.Add("Guck", 10);
          RDM_wand_swamp.RequiredItems.Add("Iron", 10);
          RDM_wand_swamp.RequiredItems.Add("ElderBark", 6);
          RDM_wand_swamp.RequiredUpgradeItems.Add("Guck", 5);
          RDM_wand_swamp.RequiredUpgradeItems.Add("Iron", 5);
          RDM_wand_swamp.RequiredUpgradeItems.Add("ElderBark", 3);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_wand_mountain = new("rd_magic", "RDM_wand_mountain");
          RDM_wand_mountain.Crafting.Add("RDM_mage_table_01", 2);
          RDM_wand_mountain.RequiredItems.Add("RoundLog", 12);
          RDM_wand_mountain.RequiredItems.Add("FreezeGland", 8);
          RDM_wand_mountain.RequiredItems.Add("Silver", 10);
          RDM_wand_mountain.RequiredUpgradeItems.Add("RoundLog", 6);
          RDM_wand_mountain.RequiredUpgradeItems.Add("FreezeGland", 4);
          RDM_wand_mountain.RequiredUpgradeItems.Add("Silver", 4);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_wand_plains = new("rd_magic", "RDM_wand_plains");
          // Plains jumps to the second-tier table at level 1.
          RDM_wand_plains.Crafting.Add("RDM_mage_table_02", 1);
          RDM_wand_plains.RequiredItems.Add("GoblinTotem", 1);
          RDM_wand_plains.RequiredItems.Add("LoxPelt", 12);
          RDM_wand_plains.RequiredItems.Add("BlackMetal", 10);
          // GoblinTotem is charged only at craft time and not on upgrade, unlike the plains staff.
          RDM_wand_plains.RequiredUpgradeItems.Add("LoxPelt", 6);
          RDM_wand_plains.RequiredUpgradeItems.Add("BlackMetal", 4);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_wand_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
        }
    }
}
