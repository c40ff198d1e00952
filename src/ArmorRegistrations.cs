/*
 * Registers the base mage armour: four pieces (hat, chest, legs, cape) for each of seven regions,
 * Meadows through Ashlands, each as its own ItemManager.Item from the rd_magic bundle. Every block
 * runs one fixed order: construct the item, set its mage table and level, add the craft list, add
 * the upgrade list, then hand its Prefab to PieceManager's material replacer with UseUnityShader.
 * Station gates rise in three steps: Meadows and Black Forest at RDM_mage_table_01 level 1, Swamp,
 * Mountains and Plains at level 2, and Mistlands and Ashlands at RDM_mage_table_02 level 1. The
 * Black Forest, Mountains and Mistlands blocks are duplicated in ArmorHealerRegistrations, so
 * their numbers have to be kept in step there.
 */
namespace Vikings_Magic
{

    /// <summary>
    /// Has no fields; every value lives in locals of Register, and each call constructs new Item
    /// objects.
    /// </summary>
    internal static class ArmorRegistrations

    {
        /// <summary>
        /// Regions are built in the order written, and no block reads another, so a region can be
        /// moved or removed without touching the rest.
        /// </summary>
        public static void Register()
        {
            #region Meadows
            // Meadows
            ItemManager.Item RDM_m_armor_hat = new ItemManager.Item("rd_magic", "RDM_meadows_hat", "assets");
            RDM_m_armor_hat.Crafting.Add("RDM_mage_table_01", 1); // Set crafting station and level
            // Meadows craft lists use only DeerHide and LeatherScraps in equal pairs: 4 each for
            // the hat, then 10, 8 and 6 for the chest, legs and cape.
            RDM_m_armor_hat.RequiredItems.Add("DeerHide", 4);
            RDM_m_armor_hat.RequiredItems.Add("LeatherScraps", 4);
            // BoneFragments enters only at upgrade: a Meadows piece is crafted without it, but
            // each upgrade asks 2 DeerHide, 2 LeatherScraps and 2 BoneFragments.
            RDM_m_armor_hat.RequiredUpgradeItems.Add("DeerHide", 2);
            RDM_m_armor_hat.RequiredUpgradeItems.Add("LeatherScraps", 2);
            RDM_m_armor_hat.RequiredUpgradeItems.Add("BoneFragments", 2);

            // Must follow the constructor because it is given this item's Prefab; the same call
            // closes every block in this method.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_m_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_m_armor_chest = new ItemManager.Item("rd_magic", "RDM_meadows_chest", "assets");
            RDM_m_armor_chest.Crafting.Add("RDM_mage_table_01", 1); // Set crafting station and level
            // The chest is the costliest Meadows piece at 20 items; its upgrade list is identical
            // to the hat's.
            RDM_m_armor_chest.RequiredItems.Add("DeerHide", 10);
            RDM_m_armor_chest.RequiredItems.Add("LeatherScraps", 10);
            RDM_m_armor_chest.RequiredUpgradeItems.Add("DeerHide", 2);
            RDM_m_armor_chest.RequiredUpgradeItems.Add("LeatherScraps", 2);
            // All four Meadows upgrade lists are the same, so only the craft counts tell these
            // pieces apart.
            RDM_m_armor_chest.RequiredUpgradeItems.Add("BoneFragments", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_m_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_m_armor_legs = new ItemManager.Item("rd_magic", "RDM_meadows_legs", "assets");
            RDM_m_armor_legs.Crafting.Add("RDM_mage_table_01", 1); // Set crafting station and level
            RDM_m_armor_legs.RequiredItems.Add("DeerHide", 8);
            RDM_m_armor_legs.RequiredItems.Add("LeatherScraps", 8);
            RDM_m_armor_legs.RequiredUpgradeItems.Add("DeerHide", 2);
            RDM_m_armor_legs.RequiredUpgradeItems.Add("LeatherScraps", 2);
            RDM_m_armor_legs.RequiredUpgradeItems.Add("BoneFragments", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_m_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_m_armor_cape = new ItemManager.Item("rd_magic", "RDM_meadows_cape", "assets");
            RDM_m_armor_cape.Crafting.Add("RDM_mage_table_01", 1); // Set crafting station and level
            // The cape sits between hat and legs at 6 of each hide, 12 items in all.
            RDM_m_armor_cape.RequiredItems.Add("DeerHide", 6);
            RDM_m_armor_cape.RequiredItems.Add("LeatherScraps", 6);
            RDM_m_armor_cape.RequiredUpgradeItems.Add("DeerHide", 2);
            RDM_m_armor_cape.RequiredUpgradeItems.Add("LeatherScraps", 2);
            RDM_m_armor_cape.RequiredUpgradeItems.Add("BoneFragments", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_m_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Black Forest
            // Black Forest
            ItemManager.Item RDM_bf_armor_hat = new ItemManager.Item("rd_magic", "RDM_bforest_hat", "assets");
            // Black Forest keeps the Meadows gate, so both tiers unlock together at level 1 of the
            // first table.
            RDM_bf_armor_hat.Crafting.Add("RDM_mage_table_01", 1);
            // Craft totals are 15 for the hat and legs, 17 for the chest (8 BoneFragments) and 8
            // for the cape.
            RDM_bf_armor_hat.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_hat.RequiredItems.Add("BoneFragments", 6);
            RDM_bf_armor_hat.RequiredItems.Add("Bronze", 5);
            // Unlike Meadows, every Black Forest craft resource also returns in the upgrade list.
            RDM_bf_armor_hat.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_hat.RequiredUpgradeItems.Add("BoneFragments", 2);
            RDM_bf_armor_hat.RequiredUpgradeItems.Add("Bronze", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_bf_armor_chest = new ItemManager.Item("rd_magic", "RDM_bforest_chest", "assets");
            RDM_bf_armor_chest.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_chest.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_chest.RequiredItems.Add("BoneFragments", 8);
            RDM_bf_armor_chest.RequiredItems.Add("Bronze", 5);
            // The chest's upgrade differs from the hat's only in BoneFragments, 3 against 2.
            RDM_bf_armor_chest.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_chest.RequiredUpgradeItems.Add("BoneFragments", 3);
            RDM_bf_armor_chest.RequiredUpgradeItems.Add("Bronze", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_bf_armor_legs = new ItemManager.Item("rd_magic", "RDM_bforest_legs", "assets");
            RDM_bf_armor_legs.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_legs.RequiredItems.Add("TrollHide", 4);
            RDM_bf_armor_legs.RequiredItems.Add("BoneFragments", 6);
            RDM_bf_armor_legs.RequiredItems.Add("Bronze", 5);
            // Legs share the hat's craft list; their upgrade asks 4 BoneFragments, the most in
            // this tier.
            RDM_bf_armor_legs.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_legs.RequiredUpgradeItems.Add("BoneFragments", 4);
            RDM_bf_armor_legs.RequiredUpgradeItems.Add("Bronze", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_bf_armor_cape = new ItemManager.Item("rd_magic", "RDM_bforest_cape", "assets");
            RDM_bf_armor_cape.Crafting.Add("RDM_mage_table_01", 1);
            RDM_bf_armor_cape.RequiredItems.Add("TrollHide", 2);
            RDM_bf_armor_cape.RequiredItems.Add("BoneFragments", 4);
            RDM_bf_armor_cape.RequiredItems.Add("Bronze", 2);
            RDM_bf_armor_cape.RequiredUpgradeItems.Add("TrollHide", 1);
            RDM_bf_armor_cape.RequiredUpgradeItems.Add("BoneFragments", 2);
            // A single Bronze per upgrade, half the other Black Forest pieces' 2.
            RDM_bf_armor_cape.RequiredUpgradeItems.Add("Bronze", 1);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_bf_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Swamp
            // Swamp
            ItemManager.Item RDM_s_armor_hat = new ItemManager.Item("rd_magic", "RDM_swamp_hat", "assets");
            // Swamp is the first tier at level 2 of the first table.
            RDM_s_armor_hat.Crafting.Add("RDM_mage_table_01", 2);
            // The hat takes 10 Iron, 10 ElderBark and 6 Entrails, and its upgrades lean on
            // ElderBark (6) over Iron (2).
            RDM_s_armor_hat.RequiredItems.Add("Iron", 10);
            RDM_s_armor_hat.RequiredItems.Add("ElderBark", 10);
            RDM_s_armor_hat.RequiredItems.Add("Entrails", 6);
            RDM_s_armor_hat.RequiredUpgradeItems.Add("Iron", 2);
            RDM_s_armor_hat.RequiredUpgradeItems.Add("ElderBark", 6);
            RDM_s_armor_hat.RequiredUpgradeItems.Add("Entrails", 3);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_s_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_s_armor_chest = new ItemManager.Item("rd_magic", "RDM_swamp_chest", "assets");
            RDM_s_armor_chest.Crafting.Add("RDM_mage_table_01", 2);
            // Chest and legs carry identical lists (12 Iron, 8 ElderBark, 8 Entrails; upgrades 3,
            // 4, 4), so both blocks must be edited together to stay equal.
            RDM_s_armor_chest.RequiredItems.Add("Iron", 12);
            RDM_s_armor_chest.RequiredItems.Add("ElderBark", 8);
            RDM_s_armor_chest.RequiredItems.Add("Entrails", 8);
            RDM_s_armor_chest.RequiredUpgradeItems.Add("Iron", 3);
            RDM_s_armor_chest.RequiredUpgradeItems.Add("ElderBark", 4);
            RDM_s_armor_chest.RequiredUpgradeItems.Add("Entrails", 4);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_s_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_s_armor_legs = new ItemManager.Item("rd_magic", "RDM_swamp_legs", "assets");
            RDM_s_armor_legs.Crafting.Add("RDM_mage_table_01", 2);
            RDM_s_armor_legs.RequiredItems.Add("Iron", 12);
            RDM_s_armor_legs.RequiredItems.Add("ElderBark", 8);
            RDM_s_armor_legs.RequiredItems.Add("Entrails", 8);
            RDM_s_armor_legs.RequiredUpgradeItems.Add("Iron", 3);
            RDM_s_armor_legs.RequiredUpgradeItems.Add("ElderBark", 4);
            RDM_s_armor_legs.RequiredUpgradeItems.Add("Entrails", 4);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_s_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_s_armor_cape = new ItemManager.Item("rd_magic", "RDM_swamp_cape", "assets");
            RDM_s_armor_cape.Crafting.Add("RDM_mage_table_01", 2);
            // The cape is the only Swamp piece without Iron in either list, and its upgrade costs
            // just 2 ElderBark and 2 Entrails.
            RDM_s_armor_cape.RequiredItems.Add("ElderBark", 4);
            RDM_s_armor_cape.RequiredItems.Add("Entrails", 6);
            RDM_s_armor_cape.RequiredUpgradeItems.Add("ElderBark", 2);
            RDM_s_armor_cape.RequiredUpgradeItems.Add("Entrails", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_s_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Mountains
            // Mountains
            ItemManager.Item RDM_mt_armor_hat = new ItemManager.Item("rd_magic", "RDM_mountain_hat", "assets");
            // Mountains shares the Swamp gate, so both tiers appear at the same table level.
            RDM_mt_armor_hat.Crafting.Add("RDM_mage_table_01", 2);
            // WolfFang is craft-only: the hat's upgrade list leaves it out.
            RDM_mt_armor_hat.RequiredItems.Add("WolfFang", 3);
            RDM_mt_armor_hat.RequiredItems.Add("WolfPelt", 10);
            RDM_mt_armor_hat.RequiredItems.Add("FreezeGland", 6);
            // TrollHide carries over from Black Forest, 6 to craft and 4 per upgrade.
            RDM_mt_armor_hat.RequiredItems.Add("TrollHide", 6);
            RDM_mt_armor_hat.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_hat.RequiredUpgradeItems.Add("FreezeGland", 2);
            RDM_mt_armor_hat.RequiredUpgradeItems.Add("TrollHide", 4);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_chest = new ItemManager.Item("rd_magic", "RDM_mountain_chest", "assets");
            RDM_mt_armor_chest.Crafting.Add("RDM_mage_table_01", 2);
            // The chest and legs take WolfClaw in place of WolfFang, and it is likewise
            // craft-only.
            RDM_mt_armor_chest.RequiredItems.Add("WolfClaw", 3);
            RDM_mt_armor_chest.RequiredItems.Add("WolfPelt", 14);
            RDM_mt_armor_chest.RequiredItems.Add("Silver", 18);
            RDM_mt_armor_chest.RequiredItems.Add("DeerHide", 12);
            RDM_mt_armor_chest.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_chest.RequiredUpgradeItems.Add("Silver", 8);
            RDM_mt_armor_chest.RequiredUpgradeItems.Add("DeerHide", 6);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_legs = new ItemManager.Item("rd_magic", "RDM_mountain_legs", "assets");
            RDM_mt_armor_legs.Crafting.Add("RDM_mage_table_01", 2);
            RDM_mt_armor_legs.RequiredItems.Add("WolfClaw", 3);
            RDM_mt_armor_legs.RequiredItems.Add("WolfPelt", 12);
            // Legs need 24 Silver and 16 DeerHide against the chest's 18 and 12, but 12 WolfPelt
            // instead of 14.
            RDM_mt_armor_legs.RequiredItems.Add("Silver", 24);
            RDM_mt_armor_legs.RequiredItems.Add("DeerHide", 16);
            RDM_mt_armor_legs.RequiredUpgradeItems.Add("WolfPelt", 6);
            // Upgrade Silver and DeerHide rise with the craft counts, 12 and 8 against the chest's
            // 8 and 6.
            RDM_mt_armor_legs.RequiredUpgradeItems.Add("Silver", 12);
            RDM_mt_armor_legs.RequiredUpgradeItems.Add("DeerHide", 8);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_mt_armor_cape = new ItemManager.Item("rd_magic", "RDM_mountain_cape", "assets");
            RDM_mt_armor_cape.Crafting.Add("RDM_mage_table_01", 2);
            // The cape has no craft-only resource; WolfPelt, Silver and FreezeGland all return
            // among its upgrades.
            RDM_mt_armor_cape.RequiredItems.Add("WolfPelt", 12);
            RDM_mt_armor_cape.RequiredItems.Add("Silver", 6);
            RDM_mt_armor_cape.RequiredItems.Add("FreezeGland", 6);
            RDM_mt_armor_cape.RequiredUpgradeItems.Add("WolfPelt", 6);
            RDM_mt_armor_cape.RequiredUpgradeItems.Add("Silver", 4);
            RDM_mt_armor_cape.RequiredUpgradeItems.Add("FreezeGland", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_mt_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Plains
            // Plains
            ItemManager.Item RDM_p_armor_hat = new ItemManager.Item("rd_magic", "RDM_plains_hat", "assets");
            // Plains is the third tier at this gate, alongside Swamp and Mountains.
            RDM_p_armor_hat.Crafting.Add("RDM_mage_table_01", 2);
            // Every hat upgrade count is exactly half its craft count: 8 of 16 BlackMetal, 4 of 8
            // LoxPelt, 3 of 6 LinenThread, 2 of 4 JuteRed.
            RDM_p_armor_hat.RequiredItems.Add("BlackMetal", 16);
            RDM_p_armor_hat.RequiredItems.Add("LoxPelt", 8);
            RDM_p_armor_hat.RequiredItems.Add("LinenThread", 6);
            RDM_p_armor_hat.RequiredItems.Add("JuteRed", 4);
            RDM_p_armor_hat.RequiredUpgradeItems.Add("BlackMetal", 8);
            RDM_p_armor_hat.RequiredUpgradeItems.Add("LoxPelt", 4);
            RDM_p_armor_hat.RequiredUpgradeItems.Add("LinenThread", 3);
            RDM_p_armor_hat.RequiredUpgradeItems.Add("JuteRed", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_p_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_p_armor_chest = new ItemManager.Item("rd_magic", "RDM_plains_chest", "assets");
            RDM_p_armor_chest.Crafting.Add("RDM_mage_table_01", 2);
            // Chest and legs are identical at 24, 12, 12 and 4, with upgrades halved to 12, 6, 6
            // and 2.
            RDM_p_armor_chest.RequiredItems.Add("BlackMetal", 24);
            RDM_p_armor_chest.RequiredItems.Add("LoxPelt", 12);
            RDM_p_armor_chest.RequiredItems.Add("LinenThread", 12);
            RDM_p_armor_chest.RequiredItems.Add("JuteRed", 4);
            RDM_p_armor_chest.RequiredUpgradeItems.Add("BlackMetal", 12);
            RDM_p_armor_chest.RequiredUpgradeItems.Add("LoxPelt", 6);
            RDM_p_armor_chest.RequiredUpgradeItems.Add("LinenThread", 6);
            RDM_p_armor_chest.RequiredUpgradeItems.Add("JuteRed", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_p_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_p_armor_legs = new ItemManager.Item("rd_magic", "RDM_plains_legs", "assets");
            RDM_p_armor_legs.Crafting.Add("RDM_mage_table_01", 2);
            RDM_p_armor_legs.RequiredItems.Add("BlackMetal", 24);
            RDM_p_armor_legs.RequiredItems.Add("LoxPelt", 12);
            RDM_p_armor_legs.RequiredItems.Add("LinenThread", 12);
            RDM_p_armor_legs.RequiredItems.Add("JuteRed", 4);
            RDM_p_armor_legs.RequiredUpgradeItems.Add("BlackMetal", 12);
            RDM_p_armor_legs.RequiredUpgradeItems.Add("LoxPelt", 6);
            RDM_p_armor_legs.RequiredUpgradeItems.Add("LinenThread", 6);
            RDM_p_armor_legs.RequiredUpgradeItems.Add("JuteRed", 2);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_p_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_p_armor_cape = new ItemManager.Item("rd_magic", "RDM_plains_cape", "assets");
            RDM_p_armor_cape.Crafting.Add("RDM_mage_table_01", 2);
            // The cape keeps the halving for BlackMetal, LinenThread and JuteRed, but its LoxPelt
            // upgrade is 2 of 6, a third.
            RDM_p_armor_cape.RequiredItems.Add("BlackMetal", 8);
            RDM_p_armor_cape.RequiredItems.Add("LoxPelt", 6);
            RDM_p_armor_cape.RequiredItems.Add("LinenThread", 8);
            RDM_p_armor_cape.RequiredItems.Add("JuteRed", 2);
            RDM_p_armor_cape.RequiredUpgradeItems.Add("BlackMetal", 4);
            RDM_p_armor_cape.RequiredUpgradeItems.Add("LoxPelt", 2);
            RDM_p_armor_cape.RequiredUpgradeItems.Add("LinenThread", 4);
            RDM_p_armor_cape.RequiredUpgradeItems.Add("JuteRed", 1);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_p_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Mistlands
            // Mistlands
            ItemManager.Item RDM_ml_armor_hat = new ItemManager.Item("rd_magic", "RDM_mistlands_hat", "assets");
            // Mistlands is the first tier on the second mage table; level 1 there is its gate.
            RDM_ml_armor_hat.Crafting.Add("RDM_mage_table_02", 1);
            // LinenThread, also a Plains resource, is craft-only for this hat: its upgrade list
            // leaves it out.
            RDM_ml_armor_hat.RequiredItems.Add("LinenThread", 16);
            RDM_ml_armor_hat.RequiredItems.Add("ScaleHide", 12);
            RDM_ml_armor_hat.RequiredItems.Add("Carapace", 8);
            RDM_ml_armor_hat.RequiredItems.Add("Eitr", 14);
            // Upgrades here are 6 of 12 ScaleHide and 4 of 8 Carapace, but 8 of 14 Eitr.
            RDM_ml_armor_hat.RequiredUpgradeItems.Add("ScaleHide", 6);
            RDM_ml_armor_hat.RequiredUpgradeItems.Add("Carapace", 4);
            RDM_ml_armor_hat.RequiredUpgradeItems.Add("Eitr", 8);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_chest = new ItemManager.Item("rd_magic", "RDM_mistlands_chest", "assets");
            RDM_ml_armor_chest.Crafting.Add("RDM_mage_table_02", 1);
            // Mandible is craft-only, and the chest and legs carry identical lists, so both blocks
            // must change together.
            RDM_ml_armor_chest.RequiredItems.Add("Mandible", 8);
            RDM_ml_armor_chest.RequiredItems.Add("ScaleHide", 18);
            RDM_ml_armor_chest.RequiredItems.Add("Carapace", 16);
            RDM_ml_armor_chest.RequiredItems.Add("Eitr", 22);
            // Each upgrade count is half its craft count: 9 of 18, 8 of 16, 11 of 22.
            RDM_ml_armor_chest.RequiredUpgradeItems.Add("ScaleHide", 9);
            RDM_ml_armor_chest.RequiredUpgradeItems.Add("Carapace", 8);
            RDM_ml_armor_chest.RequiredUpgradeItems.Add("Eitr", 11);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_legs = new ItemManager.Item("rd_magic", "RDM_mistlands_legs", "assets");
            RDM_ml_armor_legs.Crafting.Add("RDM_mage_table_02", 1);
            RDM_ml_armor_legs.RequiredItems.Add("Mandible", 8);
            RDM_ml_armor_legs.RequiredItems.Add("ScaleHide", 18);
            RDM_ml_armor_legs.RequiredItems.Add("Carapace", 16);
            RDM_ml_armor_legs.RequiredItems.Add("Eitr", 22);
            RDM_ml_armor_legs.RequiredUpgradeItems.Add("ScaleHide", 9);
            RDM_ml_armor_legs.RequiredUpgradeItems.Add("Carapace", 8);
            RDM_ml_armor_legs.RequiredUpgradeItems.Add("Eitr", 11);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_ml_armor_cape = new ItemManager.Item("rd_magic", "RDM_mistlands_cape", "assets");
            RDM_ml_armor_cape.Crafting.Add("RDM_mage_table_02", 1);
            // The cape takes 2 Mandible where the chest and legs take 8.
            RDM_ml_armor_cape.RequiredItems.Add("Mandible", 2);
            RDM_ml_armor_cape.RequiredItems.Add("ScaleHide", 8);
            RDM_ml_armor_cape.RequiredItems.Add("Carapace", 8);
            RDM_ml_armor_cape.RequiredItems.Add("Eitr", 12);
            RDM_ml_armor_cape.RequiredUpgradeItems.Add("ScaleHide", 4);
            RDM_ml_armor_cape.RequiredUpgradeItems.Add("Carapace", 4);
            RDM_ml_armor_cape.RequiredUpgradeItems.Add("Eitr", 6);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_ml_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion


            #region Ashlands
            // Ashlands
            ItemManager.Item RDM_a_armor_hat = new ItemManager.Item("rd_magic", "RDM_ashlands_hat", "assets");
            // Ashlands shares the Mistlands gate, so both tiers open together at level 1 of the
            // second table.
            RDM_a_armor_hat.Crafting.Add("RDM_mage_table_02", 1);
            // GemstoneRed appears only in craft lists, 1 per Ashlands piece, and never among
            // upgrades.
            RDM_a_armor_hat.RequiredItems.Add("GemstoneRed", 1);
            RDM_a_armor_hat.RequiredItems.Add("AskHide", 8);
            // Hat and cape use CelestialFeather where the chest and legs use CharredBone.
            RDM_a_armor_hat.RequiredItems.Add("CelestialFeather", 4);
            RDM_a_armor_hat.RequiredItems.Add("FlametalNew", 8);
            RDM_a_armor_hat.RequiredUpgradeItems.Add("AskHide", 4);
            RDM_a_armor_hat.RequiredUpgradeItems.Add("CelestialFeather", 2);
            RDM_a_armor_hat.RequiredUpgradeItems.Add("FlametalNew", 4);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_a_armor_hat.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_a_armor_chest = new ItemManager.Item("rd_magic", "RDM_ashlands_chest", "assets");
            RDM_a_armor_chest.Crafting.Add("RDM_mage_table_02", 1);
            RDM_a_armor_chest.RequiredItems.Add("GemstoneRed", 1);
            // Chest upgrades halve AskHide and CharredBone (14 of 28, 8 of 16) but take 14 of 26
            // FlametalNew.
            RDM_a_armor_chest.RequiredItems.Add("AskHide", 28);
            RDM_a_armor_chest.RequiredItems.Add("CharredBone", 16);
            RDM_a_armor_chest.RequiredItems.Add("FlametalNew", 26);
            RDM_a_armor_chest.RequiredUpgradeItems.Add("AskHide", 14);
            RDM_a_armor_chest.RequiredUpgradeItems.Add("CharredBone", 8);
            RDM_a_armor_chest.RequiredUpgradeItems.Add("FlametalNew", 14);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_a_armor_chest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_a_armor_legs = new ItemManager.Item("rd_magic", "RDM_ashlands_legs", "assets");
            RDM_a_armor_legs.Crafting.Add("RDM_mage_table_02", 1);
            // Legs repeat the chest's lists exactly.
            RDM_a_armor_legs.RequiredItems.Add("GemstoneRed", 1);
            RDM_a_armor_legs.RequiredItems.Add("AskHide", 28);
            RDM_a_armor_legs.RequiredItems.Add("CharredBone", 16);
            RDM_a_armor_legs.RequiredItems.Add("FlametalNew", 26);
            RDM_a_armor_legs.RequiredUpgradeItems.Add("AskHide", 14);
            RDM_a_armor_legs.RequiredUpgradeItems.Add("CharredBone", 8);
            RDM_a_armor_legs.RequiredUpgradeItems.Add("FlametalNew", 14);

            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_a_armor_legs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item RDM_a_armor_cape = new ItemManager.Item("rd_magic", "RDM_ashlands_cape", "assets");
            RDM_a_armor_cape.Crafting.Add("RDM_mage_table_02", 1);
            RDM_a_armor_cape.RequiredItems.Add("GemstoneRed", 1);
            RDM_a_armor_cape.RequiredItems.Add("AskHide", 6);
            RDM_a_armor_cape.RequiredItems.Add("CelestialFeather", 6);
            RDM_a_armor_cape.RequiredItems.Add("FlametalNew", 12);
            // The cape's upgrades take 4 of 6 CelestialFeather but only 3 of 6 AskHide, so
            // feathers outweigh hides here.
            RDM_a_armor_cape.RequiredUpgradeItems.Add("AskHide", 3);
            RDM_a_armor_cape.RequiredUpgradeItems.Add("CelestialFeather", 4);
            RDM_a_armor_cape.RequiredUpgradeItems.Add("FlametalNew", 6);

            // The last registration in the method; later code sees all 28 base pieces only once
            // this call returns.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(RDM_a_armor_cape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            #endregion

        }

    }

}
