/*
 * Registers twelve spell codices as ItemManager items: three tiers each for fire, thunder, ice and
 * poison. Each codex gets a crafting station and craft requirements, and its prefab is registered
 * for MaterialReplacer's Unity shader swap. Within a tier, all elements share a base cost and
 * differ only in a third ingredient. No upgrade requirements are set for codices here.
 */
using PieceManager;

namespace Vikings_Magic {
  internal static class CodexRegistrations {
    internal static void Register() {
      ItemManager.Item item1 = new ItemManager.Item("rd_magic", "RDM_codex_fire_01");
      // Tier 1 codices need mage table 01 at level 2 and tier 2 at level 3. Tier 3 moves to mage
      // table 02 at level 1.
      item1.Crafting.Add("RDM_mage_table_01", 2);
      // All four elements repeat the tier 1 base cost of 12 Bronze and 10 AncientSeed. Only the
      // third ingredient varies, here SurtlingCore.
      item1.RequiredItems.Add("Bronze", 12, 0, false);
      item1.RequiredItems.Add("AncientSeed", 10, 0, false);
      item1.RequiredItems.Add("SurtlingCore", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item2 = new ItemManager.Item("rd_magic", "RDM_codex_fire_02");
      item2.Crafting.Add("RDM_mage_table_01", 3);
      // The tier 2 base cost for every element is 20 Silver and 18 WolfPelt, plus one element
      // ingredient.
      item2.RequiredItems.Add("Silver", 20, 0, false);
      item2.RequiredItems.Add("WolfPelt", 18, 0, false);
      item2.RequiredItems.Add("TrophyCultist", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item3 = new ItemManager.Item("rd_magic", "RDM_codex_fire_03");
      item3.Crafting.Add("RDM_mage_table_02", 1);
      // The tier 3 base cost for every element is 20 Eitr and 20 Carapace, plus a single trophy.
      item3.RequiredItems.Add("Eitr", 20, 0, false);
      item3.RequiredItems.Add("Carapace", 20, 0, false);
      item3.RequiredItems.Add("TrophySkeletonHildir", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item4 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_01");
      item4.Crafting.Add("RDM_mage_table_01", 2);
      item4.RequiredItems.Add("Bronze", 12, 0, false);
      item4.RequiredItems.Add("AncientSeed", 10, 0, false);
      // Thunder's tier 1 extra is 5 HardAntler, where fire uses 5 SurtlingCore.
      item4.RequiredItems.Add("HardAntler", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item4.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item5 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_02");
      item5.Crafting.Add("RDM_mage_table_01", 3);
      item5.RequiredItems.Add("Silver", 20, 0, false);
      item5.RequiredItems.Add("WolfPelt", 18, 0, false);
      // Tier 2 extras differ in count: fire and ice need one trophy, thunder needs three
      // Thunderstone, and poison needs five YmirRemains.
      item5.RequiredItems.Add("Thunderstone", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item5.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item6 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_03");
      item6.Crafting.Add("RDM_mage_table_02", 1);
      item6.RequiredItems.Add("Eitr", 20, 0, false);
      item6.RequiredItems.Add("Carapace", 20, 0, false);
      item6.RequiredItems.Add("TrophyGoblinBruteBrosBrute", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item6.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item7 = new ItemManager.Item("rd_magic", "RDM_codex_ice_01");
      item7.Crafting.Add("RDM_mage_table_01", 2);
      item7.RequiredItems.Add("Bronze", 12, 0, false);
      item7.RequiredItems.Add("AncientSeed", 10, 0, false);
      // Ice and poison use 3 trophies at tier 1, while fire and thunder use 5 of their non-trophy
      // extras.
      item7.RequiredItems.Add("TrophyFrostTroll", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item7.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item8 = new ItemManager.Item("rd_magic", "RDM_codex_ice_02");
      item8.Crafting.Add("RDM_mage_table_01", 3);
      item8.RequiredItems.Add("Silver", 20, 0, false);
      item8.RequiredItems.Add("WolfPelt", 18, 0, false);
      item8.RequiredItems.Add("TrophySGolem", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item8.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item9 = new ItemManager.Item("rd_magic", "RDM_codex_ice_03");
      item9.Crafting.Add("RDM_mage_table_02", 1);
      item9.RequiredItems.Add("Eitr", 20, 0, false);
      item9.RequiredItems.Add("Carapace", 20, 0, false);
      item9.RequiredItems.Add("TrophyCultist_Hildir", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item9.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item10 = new ItemManager.Item("rd_magic", "RDM_codex_poison_01");
      item10.Crafting.Add("RDM_mage_table_01", 2);
      item10.RequiredItems.Add("Bronze", 12, 0, false);
      item10.RequiredItems.Add("AncientSeed", 10, 0, false);
      item10.RequiredItems.Add("TrophyGreydwarfShaman", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item10.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item11 = new ItemManager.Item("rd_magic", "RDM_codex_poison_02");
      item11.Crafting.Add("RDM_mage_table_01", 3);
      item11.RequiredItems.Add("Silver", 20, 0, false);
      item11.RequiredItems.Add("WolfPelt", 18, 0, false);
      item11.RequiredItems.Add("YmirRemains", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item11.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item item12 = new ItemManager.Item("rd_magic", "RDM_codex_poison_03");
      item12.Crafting.Add("RDM_mage_table_02", 1);
      item12.RequiredItems.Add("Eitr", 20, 0, false);
      item12.RequiredItems.Add("Carapace", 20, 0, false);
      // Each tier 3 codex takes a different single trophy, so no two tier 3 recipes share their
      // extra item.
      item12.RequiredItems.Add("TrophyGoblinBruteBrosShaman", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(item12.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
