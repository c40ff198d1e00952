/*
 * Registers three healing books as ItemManager items from the rd_magic bundle. Each book gets a
 * crafting station, a craft cost and an upgrade cost, and its prefab is then registered for
 * MaterialReplacer's shader swap with the Unity shader.
 */
using PieceManager;

namespace Vikings_Magic {
  internal static class BookHealRegistrations {
    internal static void Register() {
      ItemManager.Item RDM_book_heal_01 = new ItemManager.Item("rd_magic", "RDM_book_heal_01");
      // Books 01 and 02 both use mage table 01 at level 1; book 03 moves to mage table 02.
      RDM_book_heal_01.Crafting.Add("RDM_mage_table_01", 1);
      RDM_book_heal_01.RequiredItems.Add("Bronze", 20, 0, false);
      RDM_book_heal_01.RequiredItems.Add("AncientSeed", 10, 0, false);
      RDM_book_heal_01.RequiredItems.Add("TrophyFrostTroll", 5, 0, false);
      // The upgrade cost is a lighter copy of the craft cost: 5 Bronze, 2 AncientSeed and 1
      // trophy, against 20, 10 and 5.
      RDM_book_heal_01.RequiredUpgradeItems.Add("Bronze", 5, 0, false);
      RDM_book_heal_01.RequiredUpgradeItems.Add("AncientSeed", 2, 0, false);
      RDM_book_heal_01.RequiredUpgradeItems.Add("TrophyFrostTroll", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_book_heal_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_book_heal_02 = new ItemManager.Item("rd_magic", "RDM_book_heal_02");
      RDM_book_heal_02.Crafting.Add("RDM_mage_table_01", 1);
      RDM_book_heal_02.RequiredItems.Add("JuteRed", 10, 0, false);
      RDM_book_heal_02.RequiredItems.Add("WolfFang", 20, 0, false);
      RDM_book_heal_02.RequiredItems.Add("TrophyCultist", 5, 0, false);
      // Book 02 keeps the same shape at a different scale: half the JuteRed and WolfFang, and one
      // trophy instead of five.
      RDM_book_heal_02.RequiredUpgradeItems.Add("JuteRed", 5, 0, false);
      RDM_book_heal_02.RequiredUpgradeItems.Add("WolfFang", 10, 0, false);
      RDM_book_heal_02.RequiredUpgradeItems.Add("TrophyCultist", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_book_heal_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_book_heal_03 = new ItemManager.Item("rd_magic", "RDM_book_heal_03");
      RDM_book_heal_03.Crafting.Add("RDM_mage_table_02", 1);
      RDM_book_heal_03.RequiredItems.Add("Eitr", 30, 0, false);
      RDM_book_heal_03.RequiredItems.Add("BlackCore", 5, 0, false);
      RDM_book_heal_03.RequiredItems.Add("TrophyDvergr", 5, 0, false);
      // Book 03 follows the same pattern: 15 Eitr against 30, with one BlackCore and one trophy.
      RDM_book_heal_03.RequiredUpgradeItems.Add("Eitr", 15, 0, false);
      RDM_book_heal_03.RequiredUpgradeItems.Add("BlackCore", 1, 0, false);
      RDM_book_heal_03.RequiredUpgradeItems.Add("TrophyDvergr", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_book_heal_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
