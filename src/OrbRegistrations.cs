/*
 * Defines four craftable protection orbs, one each for bforest, swamp, mountain and plains. Each
 * one is loaded from the rd_magic bundle, given a station and level, a craft cost and an upgrade
 * cost, and flagged for a shader swap on its prefab. The station names are build pieces from
 * WorkBenchRegistrations. The first three orbs need the first-tier mage table at level 2, and the
 * plains orb needs the second-tier table at level 1.
 */
using ItemManager;

namespace Vikings_Magic
{
    internal static class OrbRegistrations
    {
        internal static void Register() {
          Item RDM_protection_orb_bforest = new("rd_magic", "RDM_protection_orb_bforest");
          // Level 2 means the station itself must have been raised to level 2 before this recipe
          // can be crafted.
          RDM_protection_orb_bforest.Crafting.Add("RDM_mage_table_01", 2);
          RDM_protection_orb_bforest.RequiredItems.Add("RoundLog", 10);
          RDM_protection_orb_bforest.RequiredItems.Add("HardAntler", 3);
          RDM_protection_orb_bforest.RequiredItems.Add("Bronze", 6);
          // RequiredItems is the first-craft cost and RequiredUpgradeItems is the cost of raising
          // the orb's quality. Here the upgrade takes RoundLog 5 of the 10, HardAntler 1 of 3 and
          // Bronze 2 of 6.
          RDM_protection_orb_bforest.RequiredUpgradeItems.Add("RoundLog", 5);
          RDM_protection_orb_bforest.RequiredUpgradeItems.Add("HardAntler", 1);
          RDM_protection_orb_bforest.RequiredUpgradeItems.Add("Bronze", 2);

          // The call is fully qualified because only ItemManager is imported in this file. The
          // same call with the same mode closes every orb block.
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_bforest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_protection_orb_swamp = new("rd_magic", "RDM_protection_orb_swamp");
          RDM_protection_orb_swamp.Crafting.Add("RDM_mage_table_01", 2);
          RDM_protection_orb_swamp.RequiredItems.Add("Guck", 10);
          RDM_protection_orb_swamp.RequiredItems.Add("Iron", 10);
          RDM_protection_orb_swamp.RequiredItems.Add("ElderBark", 6);
          RDM_protection_orb_swamp.RequiredUpgradeItems.Add("Guck", 5);
          RDM_protection_orb_swamp.RequiredUpgradeItems.Add("Iron", 5);
          RDM_protection_orb_swamp.RequiredUpgradeItems.Add("ElderBark", 3);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_swamp.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_protection_orb_mountain = new("rd_magic", "RDM_protection_orb_mountain");
          RDM_protection_orb_mountain.Crafting.Add("RDM_mage_table_01", 2);
          RDM_protection_orb_mountain.RequiredItems.Add("RoundLog", 12);
          RDM_protection_orb_mountain.RequiredItems.Add("FreezeGland", 8);
          RDM_protection_orb_mountain.RequiredItems.Add("Silver", 10);
          RDM_protection_orb_mountain.RequiredUpgradeItems.Add("RoundLog", 6);
          RDM_protection_orb_mountain.RequiredUpgradeItems.Add("FreezeGland", 4);
          RDM_protection_orb_mountain.RequiredUpgradeItems.Add("Silver", 4);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_mountain.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
          Item RDM_protection_orb_plains = new("rd_magic", "RDM_protection_orb_plains");
          // Plains moves to the second-tier table, which starts again at level 1.
          RDM_protection_orb_plains.Crafting.Add("RDM_mage_table_02", 1);
          RDM_protection_orb_plains.RequiredItems.Add("GoblinTotem", 1);
          RDM_protection_orb_plains.RequiredItems.Add("LoxPelt", 12);
          RDM_protection_orb_plains.RequiredItems.Add("BlackMetal", 10);
          // GoblinTotem is part of the craft cost only; upgrading the plains orb takes just
          // LoxPelt and BlackMetal.
          RDM_protection_orb_plains.RequiredUpgradeItems.Add("LoxPelt", 6);
          RDM_protection_orb_plains.RequiredUpgradeItems.Add("BlackMetal", 4);
          PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_protection_orb_plains.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
          
        }
    }
}
