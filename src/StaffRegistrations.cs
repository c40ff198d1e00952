/*
 * Defines eight staffs: begin, meadows, and one per biome from bforest to ashlands. Each is built
 * the same way: create the Item from the rd_magic bundle, bind it to a mage table and level, list
 * its craft and upgrade materials, then register its prefab for the shader swap. Begin and meadows
 * need the first-tier table at level 1, bforest to mountain need it at level 2, and plains to
 * ashlands need the second-tier table at level 1. The table names are plain strings and must match
 * the build pieces in WorkBenchRegistrations exactly.
 */
using ItemManager;

namespace Vikings_Magic
{
    
    internal static class StaffRegistrations
    {
        internal static void Register() {
          Item RDM_staff_begin = new("rd_magic", "RDM_staff_begin");
          // Level 1 is the table's base level, so the begin staff can be crafted as soon as
          // RDM_mage_table_01 stands.
          RDM_staff_begin.Crafting.Add("RDM_mage_table_01", 1);
          RDM_staff_begin.RequiredItems.Add("Resin", 10);
          RDM_staff_begin.RequiredItems.Add("Wood", 20);
          RDM_staff_begin.RequiredItems.Add("Flint", 5);
          // Upgrades cost about half of the craft amounts: Resin 10 to 5, Wood 20 to 10, and Flint
          // 5 to 2.
          RDM_staff_begin.RequiredUpgradeItems.Add("Resin", 5);
          RDM_staff_begin.RequiredUpgradeItems.Add("Wood", 10);
          RDM_staff_begin.RequiredUpgradeItems.Add("Flint", 2);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_begin.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_meadows = new("rd_magic", "RDM_staff_meadows");
          RDM_staff_meadows.Crafting.Add("RDM_mage_table_01", 1);
          RDM_staff_meadows.RequiredItems.Add("Wood", 16);
          RDM_staff_meadows.RequiredItems.Add("GreydwarfEye", 10);
          RDM_staff_meadows.RequiredItems.Add("HardAntler", 5);
          RDM_staff_meadows.RequiredUpgradeItems.Add("Wood", 8);
          RDM_staff_meadows.RequiredUpgradeItems.Add("GreydwarfEye", 4);
          RDM_staff_meadows.RequiredUpgradeItems.Add("HardAntler", 2);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_meadows.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_bforest = new("rd_magic", "RDM_staff_bforest");
          // From here through mountain, the recipe asks for level 2 of the first-tier table.
          RDM_staff_bforest.Crafting.Add("RDM_mage_table_01", 2);
          RDM_staff_bforest.RequiredItems.Add("RoundLog", 20);
          RDM_staff_bforest.RequiredItems.Add("SurtlingCore", 6);
          RDM_staff_bforest.RequiredItems.Add("Bronze", 10);
          RDM_staff_bforest.RequiredUpgradeItems.Add("RoundLog", 10);
          RDM_staff_bforest.RequiredUpgradeItems.Add("SurtlingCore", 3);
          // Bronze breaks the halving pattern: it costs 10 to craft but only 2 per upgrade.
          RDM_staff_bforest.RequiredUpgradeItems.Add("Bronze", 2);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_swamp = new("rd_magic", "RDM_staff_swamp");
          RDM_staff_swamp.Crafting.Add("RDM_mage_table_01", 2);
          RDM_staff_swamp.RequiredItems.Add("Guck", 16);
          RDM_staff_swamp.RequiredItems.Add("Iron", 20);
          RDM_staff_swamp.RequiredItems.Add("ElderBark", 14);
          RDM_staff_swamp.RequiredUpgradeItems.Add("Guck", 8);
          RDM_staff_swamp.RequiredUpgradeItems.Add("Iron", 10);
          RDM_staff_swamp.RequiredUpgradeItems.Add("ElderBark", 8);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_mountain = new("rd_magic", "RDM_staff_mountain");
          RDM_staff_mountain.Crafting.Add("RDM_mage_table_01", 2);
          RDM_staff_mountain.RequiredItems.Add("RoundLog", 22);
          RDM_staff_mountain.RequiredItems.Add("FreezeGland", 16);
          RDM_staff_mountain.RequiredItems.Add("Silver", 20);
          RDM_staff_mountain.RequiredUpgradeItems.Add("RoundLog", 11);
          RDM_staff_mountain.RequiredUpgradeItems.Add("FreezeGland", 8);
          RDM_staff_mountain.RequiredUpgradeItems.Add("Silver", 8);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_plains = new("rd_magic", "RDM_staff_plains");
          // Plains moves to RDM_mage_table_02, which starts again at level 1.
          RDM_staff_plains.Crafting.Add("RDM_mage_table_02", 1);
          RDM_staff_plains.RequiredItems.Add("GoblinTotem", 2);
          RDM_staff_plains.RequiredItems.Add("LoxPelt", 22);
          RDM_staff_plains.RequiredItems.Add("BlackMetal", 20);
          RDM_staff_plains.RequiredUpgradeItems.Add("LoxPelt", 11);
          RDM_staff_plains.RequiredUpgradeItems.Add("BlackMetal", 8);
          // Unlike the plains wand and orb, upgrading this staff also costs a GoblinTotem.
          RDM_staff_plains.RequiredUpgradeItems.Add("GoblinTotem", 1);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_mistlands = new("rd_magic", "RDM_staff_mistlands");
          RDM_staff_mistlands.Crafting.Add("RDM_mage_table_02", 1);
          // BlackCore costs 5 to craft and 1 per upgrade. Each of the last three staffs keeps its
          // rare component in the upgrade list at exactly one.
          RDM_staff_mistlands.RequiredItems.Add("BlackCore", 5);
          RDM_staff_mistlands.RequiredItems.Add("YggdrasilWood", 22);
          RDM_staff_mistlands.RequiredItems.Add("Eitr", 14);
          RDM_staff_mistlands.RequiredUpgradeItems.Add("YggdrasilWood", 11);
          RDM_staff_mistlands.RequiredUpgradeItems.Add("Eitr", 6);
          RDM_staff_mistlands.RequiredUpgradeItems.Add("BlackCore", 1);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_mistlands.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_staff_ashlands = new("rd_magic", "RDM_staff_ashlands");
          RDM_staff_ashlands.Crafting.Add("RDM_mage_table_02", 1);
          // ShieldCore and FlametalNew are the ashlands materials. The YggdrasilWood upgrade stays
          // at 11 as for mistlands, even though the craft amount rises from 22 to 24.
          RDM_staff_ashlands.RequiredItems.Add("ShieldCore", 2);
          RDM_staff_ashlands.RequiredItems.Add("YggdrasilWood", 24);
          RDM_staff_ashlands.RequiredItems.Add("FlametalNew", 12);
          RDM_staff_ashlands.RequiredUpgradeItems.Add("YggdrasilWood", 11);
          RDM_staff_ashlands.RequiredUpgradeItems.Add("FlametalNew", 6);
          RDM_staff_ashlands.RequiredUpgradeItems.Add("ShieldCore", 1);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_ashlands.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
