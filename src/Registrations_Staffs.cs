/*
 * Registers eight staff items from the rd_magic asset bundle. Each staff is tied to a magic table
 * as its crafting station and given a first-craft cost, an upgrade cost and a shader swap on its
 * prefab. Two staffs need RDM_mage_table_01 at level 1, and three need it at level 2. The last
 * three need RDM_mage_table_02 at level 1, so both the station and its level rise along with the
 * materials. Every block stands alone with its own local, so a staff can be added or removed
 * without touching the others.
 */
using ItemManager;
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_Staffs
{
    public static void RegisterStaffs()
    {
        //Staff_of_beginning
        {
            Item RDM_staff_begin = new("rd_magic", "RDM_staff_begin", "assets");
            // Level 1 here, against level 2 for the black forest, swamp and mountain staffs, keeps
            // the beginning and meadows staffs at the lowest requirement on this table.
            RDM_staff_begin.Crafting.Add("RDM_mage_table_01", 1);
            RDM_staff_begin.RequiredItems.Add("Resin", 10);
            RDM_staff_begin.RequiredItems.Add("Wood", 20);
            RDM_staff_begin.RequiredItems.Add("Flint", 5);
            // Each upgrade cost is about half the matching craft amount: 10 Resin, 20 Wood and 5
            // Flint to craft give 5, 10 and 2 to upgrade.
            RDM_staff_begin.RequiredUpgradeItems.Add("Resin", 5);
            RDM_staff_begin.RequiredUpgradeItems.Add("Wood", 10);
            RDM_staff_begin.RequiredUpgradeItems.Add("Flint", 2);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_begin.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Meadows
        {
            Item RDM_staff_meadows = new("rd_magic", "RDM_staff_meadows", "assets");
            RDM_staff_meadows.Crafting.Add("RDM_mage_table_01", 1);
            RDM_staff_meadows.RequiredItems.Add("Wood", 16);
            RDM_staff_meadows.RequiredItems.Add("GreydwarfEye", 10);
            RDM_staff_meadows.RequiredItems.Add("HardAntler", 5);
            RDM_staff_meadows.RequiredUpgradeItems.Add("Wood", 8);
            RDM_staff_meadows.RequiredUpgradeItems.Add("GreydwarfEye", 4);
            RDM_staff_meadows.RequiredUpgradeItems.Add("HardAntler", 2);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_meadows.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Bforest
        {
            Item RDM_staff_bforest = new("rd_magic", "RDM_staff_bforest", "assets");
            RDM_staff_bforest.Crafting.Add("RDM_mage_table_01", 2);
            RDM_staff_bforest.RequiredItems.Add("RoundLog", 20);
            RDM_staff_bforest.RequiredItems.Add("SurtlingCore", 6);
            RDM_staff_bforest.RequiredItems.Add("Bronze", 10);
            RDM_staff_bforest.RequiredUpgradeItems.Add("RoundLog", 10);
            RDM_staff_bforest.RequiredUpgradeItems.Add("SurtlingCore", 3);
            RDM_staff_bforest.RequiredUpgradeItems.Add("Bronze", 2);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Swamp
        {
            Item RDM_staff_swamp = new("rd_magic", "RDM_staff_swamp", "assets");
            RDM_staff_swamp.Crafting.Add("RDM_mage_table_01", 2);
            RDM_staff_swamp.RequiredItems.Add("Guck", 16);
            RDM_staff_swamp.RequiredItems.Add("Iron", 20);
            RDM_staff_swamp.RequiredItems.Add("ElderBark", 14);
            RDM_staff_swamp.RequiredUpgradeItems.Add("Guck", 8);
            RDM_staff_swamp.RequiredUpgradeItems.Add("Iron", 10);
            // ElderBark breaks the halving in this staff, at 14 to craft but 8 to upgrade. Guck
            // and Iron are exact halves, 8 of 16 and 10 of 20.
            RDM_staff_swamp.RequiredUpgradeItems.Add("ElderBark", 8);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_mountain
        {
            Item RDM_staff_mountain = new("rd_magic", "RDM_staff_mountain", "assets");
            RDM_staff_mountain.Crafting.Add("RDM_mage_table_01", 2);
            RDM_staff_mountain.RequiredItems.Add("RoundLog", 22);
            RDM_staff_mountain.RequiredItems.Add("FreezeGland", 16);
            RDM_staff_mountain.RequiredItems.Add("Silver", 20);
            RDM_staff_mountain.RequiredUpgradeItems.Add("RoundLog", 11);
            RDM_staff_mountain.RequiredUpgradeItems.Add("FreezeGland", 8);
            // Silver upgrades cost 8 against 20 to craft, which is less than half, while RoundLog
            // and FreezeGland are halved exactly to 11 and 8.
            RDM_staff_mountain.RequiredUpgradeItems.Add("Silver", 8);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Plains
        {
            Item RDM_staff_plains = new("rd_magic", "RDM_staff_plains", "assets");
            RDM_staff_plains.Crafting.Add("RDM_mage_table_02", 1);
            RDM_staff_plains.RequiredItems.Add("GoblinTotem", 2);
            RDM_staff_plains.RequiredItems.Add("LoxPelt", 22);
            RDM_staff_plains.RequiredItems.Add("BlackMetal", 20);
            RDM_staff_plains.RequiredUpgradeItems.Add("LoxPelt", 11);
            RDM_staff_plains.RequiredUpgradeItems.Add("BlackMetal", 8);
            // Unlike the plains orb and wand, this staff charges a GoblinTotem again on upgrade: 1
            // against 2 to craft.
            RDM_staff_plains.RequiredUpgradeItems.Add("GoblinTotem", 1);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Mistlands
        {
            Item RDM_staff_mistlands = new("rd_magic", "RDM_staff_mistlands", "assets");
            // The mistlands and ashlands staffs use the same RDM_mage_table_02 at level 1 as the
            // plains staff, so all three share one station requirement.
            RDM_staff_mistlands.Crafting.Add("RDM_mage_table_02", 1);
            RDM_staff_mistlands.RequiredItems.Add("BlackCore", 5);
            RDM_staff_mistlands.RequiredItems.Add("YggdrasilWood", 22);
            RDM_staff_mistlands.RequiredItems.Add("Eitr", 14);
            RDM_staff_mistlands.RequiredUpgradeItems.Add("YggdrasilWood", 11);
            RDM_staff_mistlands.RequiredUpgradeItems.Add("Eitr", 6);
            // The core item is listed last in the upgrade list and costs 1 per upgrade; that is
            // BlackCore here and ShieldCore in the ashlands staff.
            RDM_staff_mistlands.RequiredUpgradeItems.Add("BlackCore", 1);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_mistlands.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        //Staff_of_Ashlands
        {
            Item RDM_staff_ashlands = new("rd_magic", "RDM_staff_ashlands", "assets");
            RDM_staff_ashlands.Crafting.Add("RDM_mage_table_02", 1);
            RDM_staff_ashlands.RequiredItems.Add("ShieldCore", 2);
            // YggdrasilWood upgrades cost 11 against 24 to craft, the same 11 as the mistlands
            // staff charges against its 22.
            RDM_staff_ashlands.RequiredItems.Add("YggdrasilWood", 24);
            RDM_staff_ashlands.RequiredItems.Add("FlametalNew", 12);
            RDM_staff_ashlands.RequiredUpgradeItems.Add("YggdrasilWood", 11);
            RDM_staff_ashlands.RequiredUpgradeItems.Add("FlametalNew", 6);
            RDM_staff_ashlands.RequiredUpgradeItems.Add("ShieldCore", 1);
            //color code
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_staff_ashlands.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
