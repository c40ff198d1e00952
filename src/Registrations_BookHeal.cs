/*
 * Registers three tiers of heal book items from the rd_magic asset bundle, each with a crafting
 * station, a crafting cost, an upgrade cost and a shader swap request for its prefab. Tiers one
 * and two use the first mage table, and tier three moves to the second.
 */
using ItemManager;
using PieceManager;

namespace Vikings_Magic;
internal static class Registrations_BookHeal
{
    public static void RegisterBookHeal()
    {
        ItemManager.Item BookHeal_01 = new("rd_magic", "RDM_book_heal_01", "assets"); //LVL 1 Heal Book
        // The second argument is the minimum station level; all three books ask for level 1, so
        // only the table itself changes between tiers.
        BookHeal_01.Crafting.Add("RDM_mage_table_01", 1);
        BookHeal_01.RequiredItems.Add("Bronze", 20);
        BookHeal_01.RequiredItems.Add("AncientSeed", 10);
        BookHeal_01.RequiredItems.Add("TrophyFrostTroll", 5);


        // Upgrade costs are a separate list from the crafting cost, here a quarter or a fifth of
        // it, e.g. 20 Bronze to craft against 5 to upgrade.
        BookHeal_01.RequiredUpgradeItems.Add("Bronze", 5);
        BookHeal_01.RequiredUpgradeItems.Add("AncientSeed", 2);
        BookHeal_01.RequiredUpgradeItems.Add("TrophyFrostTroll", 1);


        MaterialReplacer.RegisterGameObjectForShaderSwap(BookHeal_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);



        ItemManager.Item BookHeal_02 = new("rd_magic", "RDM_book_heal_02", "assets");// LVL 2 Heal Book
        BookHeal_02.Crafting.Add("RDM_mage_table_01", 1);
        BookHeal_02.RequiredItems.Add("JuteRed", 10);
        BookHeal_02.RequiredItems.Add("WolfFang", 20);
        BookHeal_02.RequiredItems.Add("TrophyCultist", 5);


        BookHeal_02.RequiredUpgradeItems.Add("JuteRed", 5);
        BookHeal_02.RequiredUpgradeItems.Add("WolfFang", 10);
        BookHeal_02.RequiredUpgradeItems.Add("TrophyCultist", 1);

        MaterialReplacer.RegisterGameObjectForShaderSwap(BookHeal_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item BookHeal_03 = new("rd_magic", "RDM_book_heal_03", "assets"); // LVL 3 Heal Book
        BookHeal_03.Crafting.Add("RDM_mage_table_02", 1);
        BookHeal_03.RequiredItems.Add("Eitr", 30);
        BookHeal_03.RequiredItems.Add("BlackCore", 5);
        BookHeal_03.RequiredItems.Add("TrophyDvergr", 5);

        BookHeal_03.RequiredUpgradeItems.Add("Eitr", 15);
        BookHeal_03.RequiredUpgradeItems.Add("BlackCore", 1);
        BookHeal_03.RequiredUpgradeItems.Add("TrophyDvergr", 1);


        MaterialReplacer.RegisterGameObjectForShaderSwap(BookHeal_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
}
