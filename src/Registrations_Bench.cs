/*
 * Registers nine magic crafting stations as build pieces: a first table with four extensions, and
 * a second table with three extensions. Each block loads one prefab by name from the rd_magic
 * asset bundle. It makes the piece buildable from the Workbench under the Magic Mastery category
 * for every player, sets a three-item build cost and registers the prefab for a shader swap. The
 * blocks share no state; the braces only scope each local variable.
 */
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_Bench
{
    /// <summary>
    /// The prefab names RDM_mage_table_01 and RDM_mage_table_02 registered here are the same
    /// strings that the orb, staff and wand recipes pass to Crafting.Add as their station, so
    /// renaming either prefab here means changing those recipes too.
    /// </summary>
    public static void RegisterBench()
    {
        //MainBench 
        {
            // The three arguments are the asset bundle file name, the prefab name inside that
            // bundle and the folder the bundle is read from. The prefab name must match the asset
            // exactly, and it is the string the item recipes use to name this station.
            BuildPiece RDM_mage_table_01 = new("rd_magic", "RDM_mage_table_01", "assets");
            RDM_mage_table_01.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_01.Category.Set("Magic Mastery");
            // False leaves the piece buildable by every player rather than only by admins; all
            // nine pieces here set it the same way.
            RDM_mage_table_01.SpecialProperties.AdminOnly = false;
            // The true third argument on every requirement in this method sets the recover flag,
            // so the materials come back when the piece is deconstructed. This first table costs
            // 10 Resin, 20 Wood and 10 DeerHide.
            RDM_mage_table_01.RequiredItems.Add("Resin", 10, true);
            RDM_mage_table_01.RequiredItems.Add("Wood", 20, true);
            RDM_mage_table_01.RequiredItems.Add("DeerHide", 10, true);
            // The swap is registered per prefab, so a new piece added to this method needs its own
            // call to get the same treatment.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }  
        //ExtOne
        {
            // First extension of the first table. It is a separate build piece with its own prefab
            // and cost, here 10 Tin, 10 Wood and 5 DeerHide, and nothing in this method links it
            // to the table.
            BuildPiece RDM_mage_table_01_ext_01 = new("rd_magic", "RDM_mage_table_01_ext_01", "assets");
            RDM_mage_table_01_ext_01.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_01_ext_01.Category.Set("Magic Mastery");
            RDM_mage_table_01_ext_01.SpecialProperties.AdminOnly = false;
            RDM_mage_table_01_ext_01.RequiredItems.Add("Tin", 10, true);
            RDM_mage_table_01_ext_01.RequiredItems.Add("Wood", 10, true);
            RDM_mage_table_01_ext_01.RequiredItems.Add("DeerHide", 5, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
        //ExtTwo
        {
            BuildPiece RDM_mage_table_01_ext_02 = new("rd_magic", "RDM_mage_table_01_ext_02", "assets");
            RDM_mage_table_01_ext_02.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_01_ext_02.Category.Set("Magic Mastery");
            RDM_mage_table_01_ext_02.SpecialProperties.AdminOnly = false;
            RDM_mage_table_01_ext_02.RequiredItems.Add("Bronze", 10, true);
            RDM_mage_table_01_ext_02.RequiredItems.Add("FineWood", 10, true);
            RDM_mage_table_01_ext_02.RequiredItems.Add("Feathers", 5, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
        //ExtThree
        {
            // The metal in the first table's extensions steps from Tin to Bronze, Iron and then
            // Silver, each at 10.
            BuildPiece RDM_mage_table_01_ext_03 = new("rd_magic", "RDM_mage_table_01_ext_03", "assets");
            RDM_mage_table_01_ext_03.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_01_ext_03.Category.Set("Magic Mastery");
            RDM_mage_table_01_ext_03.SpecialProperties.AdminOnly = false;
            RDM_mage_table_01_ext_03.RequiredItems.Add("Iron", 10, true);
            RDM_mage_table_01_ext_03.RequiredItems.Add("ElderBark", 15, true);
            RDM_mage_table_01_ext_03.RequiredItems.Add("Entrails", 10, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_03.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
        //ExtFour
        {
            BuildPiece RDM_mage_table_01_ext_04 = new("rd_magic", "RDM_mage_table_01_ext_04", "assets");
            RDM_mage_table_01_ext_04.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_01_ext_04.Category.Set("Magic Mastery");
            RDM_mage_table_01_ext_04.SpecialProperties.AdminOnly = false;
            RDM_mage_table_01_ext_04.RequiredItems.Add("Silver", 10, true);
            RDM_mage_table_01_ext_04.RequiredItems.Add("FineWood", 10, true);
            RDM_mage_table_01_ext_04.RequiredItems.Add("FreezeGland", 6, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_01_ext_04.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }

        //PlainsBench
        {
            // This is the station named RDM_mage_table_02 by the plains, mistlands and ashlands
            // recipes. At 20 BlackMetal, 20 FineWood and 2 GoblinTotem, it costs exactly twice its
            // first extension below.
            BuildPiece RDM_mage_table_02 = new("rd_magic", "RDM_mage_table_02", "assets");
            RDM_mage_table_02.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_02.Category.Set("Magic Mastery");
            RDM_mage_table_02.SpecialProperties.AdminOnly = false;
            RDM_mage_table_02.RequiredItems.Add("BlackMetal", 20, true);
            RDM_mage_table_02.RequiredItems.Add("FineWood", 20, true);
            RDM_mage_table_02.RequiredItems.Add("GoblinTotem", 2, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material
        }
        //ExtOne
        {
            BuildPiece RDM_mage_table_02_ext_01 = new("rd_magic", "RDM_mage_table_02_ext_01", "assets");
            RDM_mage_table_02_ext_01.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_02_ext_01.Category.Set("Magic Mastery");
            RDM_mage_table_02_ext_01.SpecialProperties.AdminOnly = false;
            RDM_mage_table_02_ext_01.RequiredItems.Add("BlackMetal", 10, true);
            RDM_mage_table_02_ext_01.RequiredItems.Add("FineWood", 10, true);
            RDM_mage_table_02_ext_01.RequiredItems.Add("GoblinTotem", 1, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_01.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
        //ExtTwo
        {
            BuildPiece RDM_mage_table_02_ext_02 = new("rd_magic", "RDM_mage_table_02_ext_02", "assets");
            RDM_mage_table_02_ext_02.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_02_ext_02.Category.Set("Magic Mastery");
            RDM_mage_table_02_ext_02.SpecialProperties.AdminOnly = false;
            // From here the extensions use Eitr in place of BlackMetal; the third one also swaps
            // FineWood for Blackwood and adds 10 FlametalNew.
            RDM_mage_table_02_ext_02.RequiredItems.Add("Eitr", 10, true);
            RDM_mage_table_02_ext_02.RequiredItems.Add("FineWood", 10, true);
            RDM_mage_table_02_ext_02.RequiredItems.Add("BlackCore", 2, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_02.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
        //ExtThree
        {
            BuildPiece RDM_mage_table_02_ext_03 = new("rd_magic", "RDM_mage_table_02_ext_03", "assets");
            RDM_mage_table_02_ext_03.Crafting.Set(CraftingTable.Workbench);
            RDM_mage_table_02_ext_03.Category.Set("Magic Mastery");
            RDM_mage_table_02_ext_03.SpecialProperties.AdminOnly = false;
            RDM_mage_table_02_ext_03.RequiredItems.Add("Eitr", 8, true);
            RDM_mage_table_02_ext_03.RequiredItems.Add("Blackwood", 10, true);
            RDM_mage_table_02_ext_03.RequiredItems.Add("FlametalNew", 10, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mage_table_02_ext_03.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader); //forced creation of material 
        }
    }
}
