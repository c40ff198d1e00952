/*
 * Registers twelve spell codex items from the rd_magic bundle: fire, thunder, ice and poison,
 * three tiers each. Every entry takes the same steps: load the prefab, set the station and its
 * minimum level, list the crafting cost, then request a shader swap for the prefab. Within a tier,
 * all four schools share the same station and base cost, and only the third ingredient varies. A
 * change to a tier's base cost therefore has to be repeated in all four schools to keep them
 * equal.
 */
using ItemManager;
using PieceManager;


namespace Vikings_Magic;
internal static class Registrations_Codex
{
    /// <summary>
    /// Unlike the heal books, codex items get only a crafting cost and no upgrade cost.
    /// </summary>
    public static void RegisterCodex()
    {
        // Tier one of every school uses the first mage table at level 2, with 12 Bronze and 10
        // AncientSeed plus a school item.
        ItemManager.Item Codex_ball_fire_01 = new("rd_magic", "RDM_codex_fire_01", "assets");// codex fire ball basic 1
        Codex_ball_fire_01.Crafting.Add("RDM_mage_table_01", 2);
        Codex_ball_fire_01.RequiredItems.Add("Bronze", 12);
        Codex_ball_fire_01.RequiredItems.Add("AncientSeed", 10);
        Codex_ball_fire_01.RequiredItems.Add("SurtlingCore", 5);
        // The prefab is passed to PieceManager's MaterialReplacer with the UseUnityShader type,
        // and each codex below repeats this call for its own prefab.
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ball_fire_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_ball_fire_02 = new("rd_magic", "RDM_codex_fire_02", "assets");// codex fire ball basic 2
        // Tier two needs the same table raised to level 3, with 20 Silver and 18 WolfPelt as the
        // shared base.
        Codex_ball_fire_02.Crafting.Add("RDM_mage_table_01", 3);
        Codex_ball_fire_02.RequiredItems.Add("Silver", 20);
        Codex_ball_fire_02.RequiredItems.Add("WolfPelt", 18);
        Codex_ball_fire_02.RequiredItems.Add("TrophyCultist", 1); // Trophy Cultist
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ball_fire_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_ball_fire_03 = new("rd_magic", "RDM_codex_fire_03", "assets");// codex fire ball basic 3
        // Tier three switches to the second mage table at level 1, with 20 Eitr and 20 Carapace,
        // and in every school the extra item is a single trophy.
        Codex_ball_fire_03.Crafting.Add("RDM_mage_table_02", 1);
        Codex_ball_fire_03.RequiredItems.Add("Eitr", 20);
        Codex_ball_fire_03.RequiredItems.Add("Carapace", 20);
        Codex_ball_fire_03.RequiredItems.Add("TrophySkeletonHildir", 1); // Trophy Hildir Skeleton
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ball_fire_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);



        // The thunder school mirrors fire tier for tier; only the third ingredient differs.
        ItemManager.Item Codex_thunder_01 = new("rd_magic", "RDM_codex_thunder_01", "assets");// codex thunder 1
        Codex_thunder_01.Crafting.Add("RDM_mage_table_01", 2);
        Codex_thunder_01.RequiredItems.Add("Bronze", 12);
        Codex_thunder_01.RequiredItems.Add("AncientSeed", 10);
        Codex_thunder_01.RequiredItems.Add("HardAntler", 5);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_thunder_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_thunder_02 = new("rd_magic", "RDM_codex_thunder_02", "assets");// codex thunder 2
        Codex_thunder_02.Crafting.Add("RDM_mage_table_01", 3);
        Codex_thunder_02.RequiredItems.Add("Silver", 20);
        Codex_thunder_02.RequiredItems.Add("WolfPelt", 18);
        // Thunder's tier two item is 3 Thunderstone, where fire asked for a single trophy.
        Codex_thunder_02.RequiredItems.Add("Thunderstone", 3);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_thunder_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_thunder_03 = new("rd_magic", "RDM_codex_thunder_03", "assets");// codex thunder 3
        Codex_thunder_03.Crafting.Add("RDM_mage_table_02", 1);
        Codex_thunder_03.RequiredItems.Add("Eitr", 20);
        Codex_thunder_03.RequiredItems.Add("Carapace", 20);
        Codex_thunder_03.RequiredItems.Add("TrophyGoblinBruteBrosBrute", 1);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_thunder_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        // Ice follows the same three-tier layout; its tier one item is a trophy, 3 of them rather
        // than fire's 5 SurtlingCore.
        ItemManager.Item Codex_ice_01 = new("rd_magic", "RDM_codex_ice_01", "assets");// codex ice 1
        Codex_ice_01.Crafting.Add("RDM_mage_table_01", 2);
        Codex_ice_01.RequiredItems.Add("Bronze", 12);
        Codex_ice_01.RequiredItems.Add("AncientSeed", 10);
        Codex_ice_01.RequiredItems.Add("TrophyFrostTroll", 3);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ice_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_ice_02 = new("rd_magic", "RDM_codex_ice_02", "assets");// codex ice 2
        Codex_ice_02.Crafting.Add("RDM_mage_table_01", 3);
        Codex_ice_02.RequiredItems.Add("Silver", 20);
        Codex_ice_02.RequiredItems.Add("WolfPelt", 18);
        Codex_ice_02.RequiredItems.Add("TrophySGolem", 1);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ice_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_ice_03 = new("rd_magic", "RDM_codex_ice_03", "assets");// codex ice 3
        Codex_ice_03.Crafting.Add("RDM_mage_table_02", 1);
        Codex_ice_03.RequiredItems.Add("Eitr", 20);
        Codex_ice_03.RequiredItems.Add("Carapace", 20);
        Codex_ice_03.RequiredItems.Add("TrophyCultist_Hildir", 1);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_ice_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);




        // Poison completes the set with the same station levels and base costs as the other three
        // schools.
        ItemManager.Item Codex_poison_01 = new("rd_magic", "RDM_codex_poison_01", "assets");// codex poison 1
        Codex_poison_01.Crafting.Add("RDM_mage_table_01", 2);
        Codex_poison_01.RequiredItems.Add("Bronze", 12);
        Codex_poison_01.RequiredItems.Add("AncientSeed", 10);
        Codex_poison_01.RequiredItems.Add("TrophyGreydwarfShaman", 3);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_poison_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_poison_02 = new("rd_magic", "RDM_codex_poison_02", "assets");// codex poison 2
        Codex_poison_02.Crafting.Add("RDM_mage_table_01", 3);
        Codex_poison_02.RequiredItems.Add("Silver", 20);
        Codex_poison_02.RequiredItems.Add("WolfPelt", 18);
        // Poison's tier two extra is 5 YmirRemains, the largest tier two extra count among the
        // four schools.
        Codex_poison_02.RequiredItems.Add("YmirRemains", 5);
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_poison_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item Codex_poison_03 = new("rd_magic", "RDM_codex_poison_03", "assets");// codex poison 3
        Codex_poison_03.Crafting.Add("RDM_mage_table_02", 1);
        Codex_poison_03.RequiredItems.Add("Eitr", 20);
        Codex_poison_03.RequiredItems.Add("Carapace", 20);
        Codex_poison_03.RequiredItems.Add("TrophyGoblinBruteBrosShaman", 1);
        // This is the last codex registration; another school would take three more blocks in this
        // same shape.
        MaterialReplacer.RegisterGameObjectForShaderSwap(Codex_poison_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
    }
}
