/*
 * Defines nine hammer build pieces in two tiers: a first mage table with four extensions and a
 * second mage table with three. Every piece is built near a standard workbench, listed under a
 * Magic Mastery build category, open to non-admins, and has its prefab flagged for the shader
 * swap. The two table names are also the station names that the staff, wand and orb recipes ask
 * for, so these strings must stay in step with those files.
 */
using PieceManager;

namespace Vikings_Magic
{
    
    internal static class WorkBenchRegistrations
    {
        internal static void Register() {
          // BuildPiece comes from PieceManager and loads the piece prefab from the same rd_magic
          // bundle as the items.
          BuildPiece RDM_mage_table_01 = new("rd_magic", "RDM_mage_table_01");
          // For a build piece, this sets the station that must be nearby to place it, not where it
          // crafts items. All nine pieces use the Workbench.
          RDM_mage_table_01.Crafting.Set(CraftingTable.Workbench);
          // Every piece uses this same category string, so they share one custom build category.
          RDM_mage_table_01.Category.Set("Magic Mastery");
          // Setting this to false lets any player build the piece, not only admins.
          RDM_mage_table_01.SpecialProperties.AdminOnly = false;

          // The third argument, true, marks each material as recoverable, so it is refunded when
          // the piece is deconstructed.
          RDM_mage_table_01.RequiredItems.Add("Resin", 10, true);
          RDM_mage_table_01.RequiredItems.Add("Wood", 20, true);
          RDM_mage_table_01.RequiredItems.Add("DeerHide", 10, true);

          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

          // Extension 01
          BuildPiece RDM_mage_table_01_ext_01 = new("rd_magic", "RDM_mage_table_01_ext_01");
          // Nothing in this code ties an extension to its table; each one is registered as just
          // another build piece with its own cost.
          RDM_mage_table_01_ext_01.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_01_ext_01.Category.Set("Magic Mastery");
          RDM_mage_table_01_ext_01.SpecialProperties.AdminOnly = false;
          
          // Extension costs step up by material: Tin here, then Bronze, Iron and Silver in the
          // next three.
          RDM_mage_table_01_ext_01.RequiredItems.Add("Tin", 10, true);
          RDM_mage_table_01_ext_01.RequiredItems.Add("Wood", 10, true);
          RDM_mage_table_01_ext_01.RequiredItems.Add("DeerHide", 5, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          // Extension 02
          BuildPiece RDM_mage_table_01_ext_02 = new("rd_magic", "RDM_mage_table_01_ext_02");
          RDM_mage_table_01_ext_02.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_01_ext_02.Category.Set("Magic Mastery");
          RDM_mage_table_01_ext_02.SpecialProperties.AdminOnly = false;
          
          RDM_mage_table_01_ext_02.RequiredItems.Add("Bronze", 10, true);
          RDM_mage_table_01_ext_02.RequiredItems.Add("FineWood", 10, true);
          RDM_mage_table_01_ext_02.RequiredItems.Add("Feathers", 5, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          // Extension 03
          BuildPiece RDM_mage_table_01_ext_03 = new("rd_magic", "RDM_mage_table_01_ext_03");
          RDM_mage_table_01_ext_03.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_01_ext_03.Category.Set("Magic Mastery");
          RDM_mage_table_01_ext_03.SpecialProperties.AdminOnly = false;
          
          // ElderBark 15 is the largest single amount among the first-tier extensions.
          RDM_mage_table_01_ext_03.RequiredItems.Add("Iron", 10, true);
          RDM_mage_table_01_ext_03.RequiredItems.Add("ElderBark", 15, true);
          RDM_mage_table_01_ext_03.RequiredItems.Add("Entrails", 10, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_03.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          // Extension 04
          BuildPiece RDM_mage_table_01_ext_04 = new("rd_magic", "RDM_mage_table_01_ext_04");
          RDM_mage_table_01_ext_04.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_01_ext_04.Category.Set("Magic Mastery");
          RDM_mage_table_01_ext_04.SpecialProperties.AdminOnly = false;
          
          RDM_mage_table_01_ext_04.RequiredItems.Add("Silver", 10, true);
          RDM_mage_table_01_ext_04.RequiredItems.Add("FineWood", 10, true);
          RDM_mage_table_01_ext_04.RequiredItems.Add("FreezeGland", 6, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_04.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

          // 2nd tier base
          BuildPiece RDM_mage_table_02 = new("rd_magic", "RDM_mage_table_02");
          // The second-tier table is still placed at a plain Workbench, not at the first mage
          // table, so this code sets no build order between the tiers.
          RDM_mage_table_02.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_02.Category.Set("Magic Mastery");
          RDM_mage_table_02.SpecialProperties.AdminOnly = false;

          // The cost is exactly twice that of this table's first extension: 20, 20 and 2 against
          // 10, 10 and 1.
          RDM_mage_table_02.RequiredItems.Add("BlackMetal", 20, true);
          RDM_mage_table_02.RequiredItems.Add("FineWood", 20, true);
          RDM_mage_table_02.RequiredItems.Add("GoblinTotem", 2, true);

          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

          // Extension 01
          BuildPiece RDM_mage_table_02_ext_01 = new("rd_magic", "RDM_mage_table_02_ext_01");
          RDM_mage_table_02_ext_01.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_02_ext_01.Category.Set("Magic Mastery");
          RDM_mage_table_02_ext_01.SpecialProperties.AdminOnly = false;
          
          RDM_mage_table_02_ext_01.RequiredItems.Add("BlackMetal", 10, true);
          RDM_mage_table_02_ext_01.RequiredItems.Add("FineWood", 10, true);
          RDM_mage_table_02_ext_01.RequiredItems.Add("GoblinTotem", 1, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

          // Extension 02
          BuildPiece RDM_mage_table_02_ext_02 = new("rd_magic", "RDM_mage_table_02_ext_02");
          RDM_mage_table_02_ext_02.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_02_ext_02.Category.Set("Magic Mastery");
          RDM_mage_table_02_ext_02.SpecialProperties.AdminOnly = false;
          
          // The second and third extensions move on to Eitr and BlackCore, then to Eitr, Blackwood
          // and FlametalNew.
          RDM_mage_table_02_ext_02.RequiredItems.Add("Eitr", 10, true);
          RDM_mage_table_02_ext_02.RequiredItems.Add("FineWood", 10, true);
          RDM_mage_table_02_ext_02.RequiredItems.Add("BlackCore", 2, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

          // Extension 03
          BuildPiece RDM_mage_table_02_ext_03 = new("rd_magic", "RDM_mage_table_02_ext_03");
          RDM_mage_table_02_ext_03.Crafting.Set(CraftingTable.Workbench);
          RDM_mage_table_02_ext_03.Category.Set("Magic Mastery");
          RDM_mage_table_02_ext_03.SpecialProperties.AdminOnly = false;
          
          RDM_mage_table_02_ext_03.RequiredItems.Add("Eitr", 8, true);
          RDM_mage_table_02_ext_03.RequiredItems.Add("Blackwood", 10, true);
          RDM_mage_table_02_ext_03.RequiredItems.Add("FlametalNew", 10, true);
          
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_03.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
