/*
 * Registers three healing books as ItemManager items from the rd_magic bundle. Each book gets a
 * crafting station, a craft cost and an upgrade cost, and its prefab is then registered for
 * MaterialReplacer's shader swap with the Unity shader.
 */
using PieceManager;

namespace Vikings_Magic {
  internal static class BookHealRegistrations {
    internal static void Register() {
      ItemManager.Item item1 = new ItemManager.Item("rd_magic", "RDM_book_heal_01");
      // Books 01 and 02 both use mage table 01 at level 1; book 03 moves to mage table 02.
      item1.Crafting.Add("RDM_mage_table_01", 1);
      item1.RequiredItems.Add("Bronze", 20, 0, false);
      item1.RequiredItems.Add("AncientSeed", 10, 0, false);
      item1.RequiredItems.Add("TrophyFrostTroll", 5, 0, false);
      // The upgrade cost is a lighter copy of the craft cost: 5 Bronze, 2 AncientSeed and 1
      // trophy, against 20, 10 and 5.
      item1.RequiredUpgradeItems.Add("Bronze", 5, 0, false);
      item1.RequiredUpgradeItems.Add("AncientSeed", 2, 0, false);
      item1.RequiredUpgradeItems.Add("TrophyFrostTroll", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item2 = new ItemManager.Item("rd_magic", "RDM_book_heal_02");
      item2.Crafting.Add("RDM_mage_table_01", 1);
      item2.RequiredItems.Add("JuteRed", 10, 0, false);
      item2.RequiredItems.Add("WolfFang", 20, 0, false);
      item2.RequiredItems.Add("TrophyCultist", 5, 0, false);
      // Book 02 keeps the same shape at a different scale: half the JuteRed and WolfFang, and one
      // trophy instead of five.
      item2.RequiredUpgradeItems.Add("JuteRed", 5, 0, false);
      item2.RequiredUpgradeItems.Add("WolfFang", 10, 0, false);
      item2.RequiredUpgradeItems.Add("TrophyCultist", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item3 = new ItemManager.Item("rd_magic", "RDM_book_heal_03");
      item3.Crafting.Add("RDM_mage_table_02", 1);
      item3.RequiredItems.Add("Eitr", 30, 0, false);
      item3.RequiredItems.Add("BlackCore", 5, 0, false);
      item3.RequiredItems.Add("TrophyDvergr", 5, 0, false);
      // Book 03 follows the same pattern: 15 Eitr against 30, with one BlackCore and one trophy.
      item3.RequiredUpgradeItems.Add("Eitr", 15, 0, false);
      item3.RequiredUpgradeItems.Add("BlackCore", 1, 0, false);
      item3.RequiredUpgradeItems.Add("TrophyDvergr", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
