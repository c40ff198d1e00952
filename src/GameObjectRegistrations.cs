/*
 * Registers a fixed list of effect, sound and projectile prefabs, each pulled by name from the
 * rd_magic asset bundle in its assets folder through ItemManager's PrefabManager. Register is one
 * flat pass with no branching and no state of its own. The item and build-piece registrations in
 * the other files load their own prefabs from the same rd_magic bundle name. The names come in
 * groups by kind, and most groups repeat one suffix per biome, the same suffixes used for the
 * staffs, wands and orbs.
 */
using ItemManager;
namespace
    Vikings_Magic
{
    internal static class GameObjectRegistrations
    {
        /// <summary>
        /// Each call names the bundle, the prefab and the folder. The prefab string is the name the
        /// object is looked up by inside the bundle, so it must match that name exactly.
        /// </summary>
        internal static void Register() {
            // These are projectile explosion effects, eight in all: begin, plus the seven biomes
            // meadows, bforest, swamp, mountain, plains, mistlands and ashlands. Each biome entry
            // is followed by its nova ring, so begin is the only tier with no ring.
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_begin_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_meadows_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_meadows", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_bforest_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_bforest", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_swamp_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_swamp", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_mountain_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_mountain", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_plains_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_plains", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_mistlands_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_mistlands", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_ashlands_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_ashlands", "assets");
            // These are launch sounds for the same eight tiers, in the same order as the
            // explosions above.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_begin_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_meadows_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_bforest_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_swamp_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mountain_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_plains_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mistlands_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_ashlands_rd_magic", "assets");
            // Single effects with no biome suffix follow here, before the wand group.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_wood_blocked_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_blocked_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_block_camshake_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_bomb_throw_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_goblinking_meteor_hit_rd_magic", "assets");
            // The wand sounds and explosions cover only four biomes: plains, bforest, swamp and
            // mountain. These are the same four suffixes as the wands and orbs registered in the
            // other files.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_plains_wand_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_bforest_wand_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_swamp_wand_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mountain_wand_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_plains_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_bforest_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_swamp_explosion", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_mountain_explosion", "assets");
            // Crafting-station sounds and placement effects share the _rd_magic suffix with the
            // effects above.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_craftitem_workbench_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_craftitem_workbench_end_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_repairitem_workbench_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_SawDust_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_wood_destroyed_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_workbench_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_build_hammer_wood_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_stone_wall_2x1_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_ExtensionConnection_rd_magic", "assets");
            // Eating and drinking effects, again with no biome suffix.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_drink_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_Eat_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_FeastSmall_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_eat_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_unarmed_hit_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_wood_pole_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_Potion_health_medium_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_Potion_health_large_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_water_bottle_rd_magic", "assets");
            // The heal start effects, the healer set effects and, further down, the heal area
            // effects all come in numbered triples 01 to 03 rather than per biome.
            PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_01_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_02_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_03_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_01", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_02", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_03", "assets");
            // Shield visuals exist for four biomes, matching the four protection orbs in
            // OrbRegistrations by suffix.
            PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_bforest", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_swamp", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_mountain", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_plains", "assets");
            // Incantation launch sounds cover meadows through ashlands, seven entries. Unlike the
            // plain launch sounds, they have no begin tier.
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_meadows_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_bforest_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_swamp_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_mountain_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_plains_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_mistlands_rd_magic", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_ashlands_rd_magic", "assets");
            // Projectiles pair a bolt with a nova area projectile for each biome. Begin has only a
            // single entry.
            PrefabManager.RegisterPrefab("rd_magic", "projectile_begin", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_meadows", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_meadows", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_bforest", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_bforest", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_swamp", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_swamp", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_mountain", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_mountain", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_plains", "assets");
            // Plains is the exception: instead of a nova, its second and third entries are a
            // meteor and a meteor spawn.
            PrefabManager.RegisterPrefab("rd_magic", "projectile_meteor_plains", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_meteor_spawn", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_mistlands", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_mistlands", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_ashlands", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_ashlands", "assets");
            // These are the wand projectiles for the same four biomes as the wand sounds and
            // explosions.
            PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_plains", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_bforest", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_swamp", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_mountain", "assets");
            // These are the heal area projectiles, in the same 01 to 03 numbering as the heal
            // start effects.
            PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_01", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_02", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_03", "assets");
            PrefabManager.RegisterPrefab("rd_magic", "vfx_heal_book_rd_magic", "assets");
        }
    }
}
