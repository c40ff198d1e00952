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
      ItemManager.Item RDM_codex_fire_01 = new ItemManager.Item("rd_magic", "RDM_codex_fire_01");
      // Tier 1 codices need mage table 01 at level 2 and tier 2 at level 3. Tier 3 moves to mage
      // table 02 at level 1.
      RDM_codex_fire_01.Crafting.Add("RDM_mage_table_01", 2);
      // All four elements repeat the tier 1 base cost of 12 Bronze and 10 AncientSeed. Only the
      // third ingredient varies, here SurtlingCore.
      RDM_codex_fire_01.RequiredItems.Add("Bronze", 12, 0, false);
      RDM_codex_fire_01.RequiredItems.Add("AncientSeed", 10, 0, false);
      RDM_codex_fire_01.RequiredItems.Add("SurtlingCore", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_fire_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_fire_02 = new ItemManager.Item("rd_magic", "RDM_codex_fire_02");
      RDM_codex_fire_02.Crafting.Add("RDM_mage_table_01", 3);
      // The tier 2 base cost for every element is 20 Silver and 18 WolfPelt, plus one element
      // ingredient.
      RDM_codex_fire_02.RequiredItems.Add("Silver", 20, 0, false);
      RDM_codex_fire_02.RequiredItems.Add("WolfPelt", 18, 0, false);
      RDM_codex_fire_02.RequiredItems.Add("TrophyCultist", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_fire_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_fire_03 = new ItemManager.Item("rd_magic", "RDM_codex_fire_03");
      RDM_codex_fire_03.Crafting.Add("RDM_mage_table_02", 1);
      // The tier 3 base cost for every element is 20 Eitr and 20 Carapace, plus a single trophy.
      RDM_codex_fire_03.RequiredItems.Add("Eitr", 20, 0, false);
      RDM_codex_fire_03.RequiredItems.Add("Carapace", 20, 0, false);
      RDM_codex_fire_03.RequiredItems.Add("TrophySkeletonHildir", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_fire_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_thunder_01 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_01");
      RDM_codex_thunder_01.Crafting.Add("RDM_mage_table_01", 2);
      RDM_codex_thunder_01.RequiredItems.Add("Bronze", 12, 0, false);
      RDM_codex_thunder_01.RequiredItems.Add("AncientSeed", 10, 0, false);
      // Thunder's tier 1 extra is 5 HardAntler, where fire uses 5 SurtlingCore.
      RDM_codex_thunder_01.RequiredItems.Add("HardAntler", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_thunder_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_thunder_02 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_02");
      RDM_codex_thunder_02.Crafting.Add("RDM_mage_table_01", 3);
      RDM_codex_thunder_02.RequiredItems.Add("Silver", 20, 0, false);
      RDM_codex_thunder_02.RequiredItems.Add("WolfPelt", 18, 0, false);
      // Tier 2 extras differ in count: fire and ice need one trophy, thunder needs three
      // Thunderstone, and poison needs five YmirRemains.
      RDM_codex_thunder_02.RequiredItems.Add("Thunderstone", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_thunder_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_thunder_03 = new ItemManager.Item("rd_magic", "RDM_codex_thunder_03");
      RDM_codex_thunder_03.Crafting.Add("RDM_mage_table_02", 1);
      RDM_codex_thunder_03.RequiredItems.Add("Eitr", 20, 0, false);
      RDM_codex_thunder_03.RequiredItems.Add("Carapace", 20, 0, false);
      RDM_codex_thunder_03.RequiredItems.Add("TrophyGoblinBruteBrosBrute", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_thunder_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_ice_01 = new ItemManager.Item("rd_magic", "RDM_codex_ice_01");
      RDM_codex_ice_01.Crafting.Add("RDM_mage_table_01", 2);
      RDM_codex_ice_01.RequiredItems.Add("Bronze", 12, 0, false);
      RDM_codex_ice_01.RequiredItems.Add("AncientSeed", 10, 0, false);
      // Ice and poison use 3 trophies at tier 1, while fire and thunder use 5 of their non-trophy
      // extras.
      RDM_codex_ice_01.RequiredItems.Add("TrophyFrostTroll", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_ice_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_ice_02 = new ItemManager.Item("rd_magic", "RDM_codex_ice_02");
      RDM_codex_ice_02.Crafting.Add("RDM_mage_table_01", 3);
      RDM_codex_ice_02.RequiredItems.Add("Silver", 20, 0, false);
      RDM_codex_ice_02.RequiredItems.Add("WolfPelt", 18, 0, false);
      RDM_codex_ice_02.RequiredItems.Add("TrophySGolem", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_ice_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_ice_03 = new ItemManager.Item("rd_magic", "RDM_codex_ice_03");
      RDM_codex_ice_03.Crafting.Add("RDM_mage_table_02", 1);
      RDM_codex_ice_03.RequiredItems.Add("Eitr", 20, 0, false);
      RDM_codex_ice_03.RequiredItems.Add("Carapace", 20, 0, false);
      RDM_codex_ice_03.RequiredItems.Add("TrophyCultist_Hildir", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_ice_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_poison_01 = new ItemManager.Item("rd_magic", "RDM_codex_poison_01");
      RDM_codex_poison_01.Crafting.Add("RDM_mage_table_01", 2);
      RDM_codex_poison_01.RequiredItems.Add("Bronze", 12, 0, false);
      RDM_codex_poison_01.RequiredItems.Add("AncientSeed", 10, 0, false);
      RDM_codex_poison_01.RequiredItems.Add("TrophyGreydwarfShaman", 3, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_poison_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_poison_02 = new ItemManager.Item("rd_magic", "RDM_codex_poison_02");
      RDM_codex_poison_02.Crafting.Add("RDM_mage_table_01", 3);
      RDM_codex_poison_02.RequiredItems.Add("Silver", 20, 0, false);
      RDM_codex_poison_02.RequiredItems.Add("WolfPelt", 18, 0, false);
      RDM_codex_poison_02.RequiredItems.Add("YmirRemains", 5, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_poison_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
      ItemManager.Item RDM_codex_poison_03 = new ItemManager.Item("rd_magic", "RDM_codex_poison_03");
      RDM_codex_poison_03.Crafting.Add("RDM_mage_table_02", 1);
      RDM_codex_poison_03.RequiredItems.Add("Eitr", 20, 0, false);
      RDM_codex_poison_03.RequiredItems.Add("Carapace", 20, 0, false);
      // Each tier 3 codex takes a different single trophy, so no two tier 3 recipes share their
      // extra item.
      RDM_codex_poison_03.RequiredItems.Add("TrophyGoblinBruteBrosShaman", 1, 0, false);
      MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_codex_poison_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
  }
}
