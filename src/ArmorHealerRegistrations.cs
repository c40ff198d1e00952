/*
 * Defines the healer variants of the mage armour, four pieces (helmet, chest, legs, cape) per
 * tier, each built in the same five steps. The steps are: construct an ItemManager.Item from the
 * rd_magic bundle, set its mage table and level, fill the craft list, fill the upgrade list, then
 * pass that item's Prefab to PieceManager's material replacer. No block reads another, so pieces
 * share nothing but literal strings and each block can be edited or removed alone. Black Forest
 * and Mountains sit on RDM_mage_table_01 at levels 1 and 2, while Mistlands moves to
 * RDM_mage_table_02 at level 1.
 */
namespace Vikings_Magic
{

    /// <summary>
    /// Registers the healer armour variants for Black Forest, Mountains and Mistlands only. Each
    /// one copies the station, level and both cost lists of the matching piece in
    /// ArmorRegistrations, so a retune there has to be made here as well.
    /// </summary>
    internal static class ArmorHealerRegistrations

    {
        /// <summary>
        /// The prefab strings must be unique across this file and ArmorRegistrations.
        /// </summary>
        public static void Register()
        {
            #region Black Forest
            // Black Forest
            ItemManager.Item RDM_bf_armor_healer_hat = new ItemManager.Item("rd_magic", "RDM_bforest_healer_helmet", "assets");
            // Level 1 on the first table puts the healer helmet behind the lowest gate in this
            // file, the same gate as the Black Forest hat it mirrors.
            RDM_bf_armor_healer_hat.Crafting.Add("RDM_mage_table_01", 1);
            // Craft cost totals 15 items: 4 TrollHide, 6 BoneFragments and 5 Bronze.
            RDM_bf_armor_healer_hat.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_healer_hat.RequiredItems.Add("BoneFragments", 6);
            RDM_bf_armor_healer_hat.RequiredItems.Add("Bronze", 5);
            // The upgrade list is kept apart from the craft list; here every craft resource
            // returns, at lower counts (1, 2, 2 against 4, 6, 5).
            RDM_bf_armor_healer_hat.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_healer_hat.RequiredUpgradeItems.Add("BoneFragments", 2);
            RDM_bf_armor_healer_hat.RequiredUpgradeItems.Add("Bronze", 2);

            // This call has to come after the constructor because it is handed that item's Prefab;
            // leaving it out keeps this prefab out of PieceManager's shader swap.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_healer_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The chest differs from the helmet only in BoneFragments: 8 to craft instead of 6,
            // and 3 per upgrade instead of 2.
            ItemManager.Item RDM_bf_armor_healer_chest = new ItemManager.Item("rd_magic", "RDM_bforest_healer_chest", "assets");
            RDM_bf_armor_healer_chest.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_healer_chest.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_healer_chest.RequiredItems.Add("BoneFragments", 8);
            RDM_bf_armor_healer_chest.RequiredItems.Add("Bronze", 5);
            RDM_bf_armor_healer_chest.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_healer_chest.RequiredUpgradeItems.Add("BoneFragments", 3);
            RDM_bf_armor_healer_chest.RequiredUpgradeItems.Add("Bronze", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_healer_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Legs have exactly the helmet's craft list; the only change is 4 BoneFragments in the
            // upgrade list against the helmet's 2.
            ItemManager.Item RDM_bf_armor_healer_legs = new ItemManager.Item("rd_magic", "RDM_bforest_healer_legs", "assets");
            RDM_bf_armor_healer_legs.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_healer_legs.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_healer_legs.RequiredItems.Add("BoneFragments", 6);
            RDM_bf_armor_healer_legs.RequiredItems.Add("Bronze", 5);
            RDM_bf_armor_healer_legs.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_healer_legs.RequiredUpgradeItems.Add("BoneFragments", 4);
            RDM_bf_armor_healer_legs.RequiredUpgradeItems.Add("Bronze", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_healer_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The cape is the cheapest Black Forest piece, at 2 + 4 + 2 = 8 items against 15 for
            // the helmet.
            ItemManager.Item RDM_bf_armor_healer_cape = new ItemManager.Item("rd_magic", "RDM_bforest_healer_cape", "assets");
            RDM_bf_armor_healer_cape.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_healer_cape.RequiredItems.Add("TrollHide", 2);
            RDM_bf_armor_healer_cape.RequiredItems.Add("BoneFragments", 4);
            RDM_bf_armor_healer_cape.RequiredItems.Add("Bronze", 2);
            RDM_bf_armor_healer_cape.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_healer_cape.RequiredUpgradeItems.Add("BoneFragments", 2);
            // Bronze drops to 1 here, the smallest upgrade count in the Black Forest set.
            RDM_bf_armor_healer_cape.RequiredUpgradeItems.Add("Bronze", 1);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_healer_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Mountains
            // Mountains
            ItemManager.Item RDM_mt_armor_healer_hat = new ItemManager.Item("rd_magic", "RDM_mountain_healer_helmet", "assets");
            // Level 2 on the same table means a level-1 table offers only the Black Forest pieces
            // of this file.
            RDM_mt_armor_healer_hat.Crafting.Add("RDM_mage_table_01", 2);
            // WolfFang is craft-only: it is absent from the helmet's upgrade list, so an upgrade
            // needs just WolfPelt, FreezeGland and TrollHide.
            RDM_mt_armor_healer_hat.RequiredItems.Add("WolfFang", 3);
            RDM_mt_armor_healer_hat.RequiredItems.Add("WolfPelt", 10);
            RDM_mt_armor_healer_hat.RequiredItems.Add("FreezeGland", 6);
            RDM_mt_armor_healer_hat.RequiredItems.Add("TrollHide", 6);
            // Upgrade counts here are 6 WolfPelt, 2 FreezeGland and 4 TrollHide, each below its
            // craft count of 10, 6 and 6.
            RDM_mt_armor_healer_hat.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_healer_hat.RequiredUpgradeItems.Add("FreezeGland", 2);
            RDM_mt_armor_healer_hat.RequiredUpgradeItems.Add("TrollHide", 4);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_healer_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_healer_chest = new ItemManager.Item("rd_magic", "RDM_mountain_healer_chest", "assets");
            RDM_mt_armor_healer_chest.Crafting.Add("RDM_mage_table_01", 2);
            // The chest swaps the helmet's WolfFang, FreezeGland and TrollHide for WolfClaw,
            // Silver and DeerHide; WolfClaw is likewise left out of the upgrade list.
            RDM_mt_armor_healer_chest.RequiredItems.Add("WolfClaw", 3);
            RDM_mt_armor_healer_chest.RequiredItems.Add("WolfPelt", 14);
            RDM_mt_armor_healer_chest.RequiredItems.Add("Silver", 18);
            RDM_mt_armor_healer_chest.RequiredItems.Add("DeerHide", 12);
            RDM_mt_armor_healer_chest.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_healer_chest.RequiredUpgradeItems.Add("Silver", 8);
            RDM_mt_armor_healer_chest.RequiredUpgradeItems.Add("DeerHide", 6);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_healer_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_healer_legs = new ItemManager.Item("rd_magic", "RDM_mountain_healer_legs", "assets");
            RDM_mt_armor_healer_legs.Crafting.Add("RDM_mage_table_01", 2);
            RDM_mt_armor_healer_legs.RequiredItems.Add("WolfClaw", 3);
            RDM_mt_armor_healer_legs.RequiredItems.Add("WolfPelt", 12);
            // Legs need more Silver and DeerHide than the chest (24 and 16 against 18 and 12) but
            // fewer WolfPelt (12 against 14).
            RDM_mt_armor_healer_legs.RequiredItems.Add("Silver", 24);
            RDM_mt_armor_healer_legs.RequiredItems.Add("DeerHide", 16);
            RDM_mt_armor_healer_legs.RequiredUpgradeItems.Add("WolfPelt", 6);
            // The larger craft counts carry into upgrades: 12 Silver and 8 DeerHide against the
            // chest's 8 and 6.
            RDM_mt_armor_healer_legs.RequiredUpgradeItems.Add("Silver", 12);
            RDM_mt_armor_healer_legs.RequiredUpgradeItems.Add("DeerHide", 8);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_healer_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_healer_cape = new ItemManager.Item("rd_magic", "RDM_mountain_healer_cape", "assets");
            RDM_mt_armor_healer_cape.Crafting.Add("RDM_mage_table_01", 2);
            // The cape has no craft-only resource: WolfPelt, Silver and FreezeGland all return in
            // its upgrade list at 6, 4 and 2.
            RDM_mt_armor_healer_cape.RequiredItems.Add("WolfPelt", 12);
            RDM_mt_armor_healer_cape.RequiredItems.Add("Silver", 6);
            RDM_mt_armor_healer_cape.RequiredItems.Add("FreezeGland", 6);
            RDM_mt_armor_healer_cape.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_healer_cape.RequiredUpgradeItems.Add("Silver", 4);
            RDM_mt_armor_healer_cape.RequiredUpgradeItems.Add("FreezeGland", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_healer_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Mistlands
            // Mistlands
            ItemManager.Item RDM_ml_armor_healer_hat = new ItemManager.Item("rd_magic", "RDM_mistlands_healer_helmet", "assets");
            // Mistlands is the only tier in this file on the second mage table, so its gate is
            // that table at level 1 rather than a higher level of the first.
            RDM_ml_armor_healer_hat.Crafting.Add("RDM_mage_table_02", 1);
            // LinenThread is the helmet's craft-only resource; none of its 16 are asked again on
            // upgrade.
            RDM_ml_armor_healer_hat.RequiredItems.Add("LinenThread", 16);
            RDM_ml_armor_healer_hat.RequiredItems.Add("ScaleHide", 12);
            RDM_ml_armor_healer_hat.RequiredItems.Add("Carapace", 8);
            RDM_ml_armor_healer_hat.RequiredItems.Add("Eitr", 14);
            // Upgrade counts are 6 of 12 ScaleHide and 4 of 8 Carapace, but 8 of 14 Eitr, so Eitr
            // is not simply halved.
            RDM_ml_armor_healer_hat.RequiredUpgradeItems.Add("ScaleHide", 6);
            RDM_ml_armor_healer_hat.RequiredUpgradeItems.Add("Carapace", 4);
            RDM_ml_armor_healer_hat.RequiredUpgradeItems.Add("Eitr", 8);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_healer_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_healer_chest = new ItemManager.Item("rd_magic", "RDM_mistlands_healer_chest", "assets");
            RDM_ml_armor_healer_chest.Crafting.Add("RDM_mage_table_02", 1);
            // Chest and legs carry identical lists, so a change to one block is not picked up by
            // the other unless both are edited.
            RDM_ml_armor_healer_chest.RequiredItems.Add("Mandible", 8);
            RDM_ml_armor_healer_chest.RequiredItems.Add("ScaleHide", 18);
            RDM_ml_armor_healer_chest.RequiredItems.Add("Carapace", 16);
            RDM_ml_armor_healer_chest.RequiredItems.Add("Eitr", 22);
            // Here every upgrade count is half its craft count (9 of 18, 8 of 16, 11 of 22), and
            // Mandible is craft-only.
            RDM_ml_armor_healer_chest.RequiredUpgradeItems.Add("ScaleHide", 9);
            RDM_ml_armor_healer_chest.RequiredUpgradeItems.Add("Carapace", 8);
            RDM_ml_armor_healer_chest.RequiredUpgradeItems.Add("Eitr", 11);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_healer_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_healer_legs = new ItemManager.Item("rd_magic", "RDM_mistlands_healer_legs", "assets");
            RDM_ml_armor_healer_legs.Crafting.Add("RDM_mage_table_02", 1);
            RDM_ml_armor_healer_legs.RequiredItems.Add("Mandible", 8);
            RDM_ml_armor_healer_legs.RequiredItems.Add("ScaleHide", 18);
            RDM_ml_armor_healer_legs.RequiredItems.Add("Carapace", 16);
            RDM_ml_armor_healer_legs.RequiredItems.Add("Eitr", 22);
            RDM_ml_armor_healer_legs.RequiredUpgradeItems.Add("ScaleHide", 9);
            RDM_ml_armor_healer_legs.RequiredUpgradeItems.Add("Carapace", 8);
            RDM_ml_armor_healer_legs.RequiredUpgradeItems.Add("Eitr", 11);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_healer_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_healer_cape = new ItemManager.Item("rd_magic", "RDM_mistlands_healer_cape", "assets");
            RDM_ml_armor_healer_cape.Crafting.Add("RDM_mage_table_02", 1);
            // The cape takes 2 Mandible where the chest and legs take 8, and again Mandible does
            // not appear among its upgrades.
            RDM_ml_armor_healer_cape.RequiredItems.Add("Mandible", 2);
            RDM_ml_armor_healer_cape.RequiredItems.Add("ScaleHide", 8);
            RDM_ml_armor_healer_cape.RequiredItems.Add("Carapace", 8);
            RDM_ml_armor_healer_cape.RequiredItems.Add("Eitr", 12);
            RDM_ml_armor_healer_cape.RequiredUpgradeItems.Add("ScaleHide", 4);
            RDM_ml_armor_healer_cape.RequiredUpgradeItems.Add("Carapace", 4);
            RDM_ml_armor_healer_cape.RequiredUpgradeItems.Add("Eitr", 6);

            // This is the method's last registration; a further healer piece would repeat the same
            // five steps before the closing brace.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_healer_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


        }

    }

}
