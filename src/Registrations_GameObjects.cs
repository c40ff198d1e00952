/*
 * Registers 94 effect, sound and projectile prefabs from the same rd_magic bundle and assets
 * folder that the item registrations use, with one PrefabManager.RegisterPrefab call per prefab.
 * The calls take no input from each other, and each string must name a prefab present in the
 * bundle. The returned GameObject references are kept only in locals, and nothing here reads them
 * after the call. Most groups are suffixed by the food series names (meadows, bforest, swamp,
 * mountain, plains) plus begin, mistlands and ashlands.
 */
using ItemManager;
using UnityEngine;

namespace Vikings_Magic;
/// <summary>
/// Static and stateless; the one method below is its only member.
/// </summary>
internal static class Registrations_GameObjects
{
    /// <summary>
    /// Each line has the same shape of bundle name, prefab name and folder, so adding a prefab
    /// means one more line with its exact prefab name.
    /// </summary>
    public static void RegisterGameObjects()
    {
        // Explosions for projectile hits: a begin entry and then, for meadows through ashlands, an
        // explosion followed by its nova ring, fifteen prefabs in all.
        GameObject fx_ball_basic_begin_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_begin_explosion", "assets");
        GameObject fx_ball_basic_meadows_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_meadows_explosion", "assets");
        // Nova rings are registered only for the seven names after begin; begin has an explosion
        // but no ring.
        GameObject fx_ball_basic_meadows_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_meadows", "assets");
        GameObject fx_ball_basic_bforest_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_bforest_explosion", "assets");
        GameObject fx_ball_basic_bforest_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_bforest", "assets");
        GameObject fx_ball_basic_swamp_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_swamp_explosion", "assets");
        GameObject fx_ball_basic_swamp_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_swamp", "assets");
        GameObject fx_ball_basic_mountain_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_mountain_explosion", "assets");
        GameObject fx_ball_basic_mountain_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_mountain", "assets");
        GameObject fx_ball_basic_plains_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_plains_explosion", "assets");
        GameObject fx_ball_basic_plains_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_plains", "assets");
        GameObject fx_ball_basic_mistlands_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_mistlands_explosion", "assets");
        GameObject fx_ball_basic_mistlands_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_mistlands", "assets");
        GameObject fx_ball_basic_ashlands_projectile = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_ashlands_explosion", "assets");
        // Ashlands ends the explosion group, and its ring is the last of seven.
        GameObject fx_ball_basic_ashlands_nova = PrefabManager.RegisterPrefab("rd_magic", "fx_nova_ring_ashlands", "assets");

        // Launch sounds for the staff, one for begin and one for each of the seven names used
        // above, eight in all.
        GameObject sfx_ball_basic_begin_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_begin_rd_magic", "assets");
        GameObject sfx_ball_basic_meadows_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_meadows_rd_magic", "assets");
        GameObject sfx_ball_basic_bforest_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_bforest_rd_magic", "assets");
        GameObject sfx_ball_basic_swamp_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_swamp_rd_magic", "assets");
        GameObject sfx_ball_basic_mountain_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mountain_rd_magic", "assets");
        GameObject sfx_ball_basic_plains_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_plains_rd_magic", "assets");
        GameObject sfx_ball_basic_mistlands_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mistlands_rd_magic", "assets");
        GameObject sfx_ball_basic_ashlands_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_ashlands_rd_magic", "assets");
        // Blocking effects: a sound, a visual and a camera shake prefab registered side by side.
        GameObject sfx_woodWall_blocked_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_wood_blocked_rd_magic", "assets");
        GameObject vfx_woodWall_blocked_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_blocked_rd_magic", "assets");
        GameObject wood_wall_block_camshake = PrefabManager.RegisterPrefab("rd_magic", "fx_block_camshake_rd_magic", "assets");
        GameObject sfx_bomb_throw_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_bomb_throw_rd_magic", "assets");
        // The local is named as a sound, but the prefab string starts with fx_; only the string
        // decides what gets registered.
        GameObject sfx_goblinking_meteor_hit = PrefabManager.RegisterPrefab("rd_magic", "fx_goblinking_meteor_hit_rd_magic", "assets");

        // Wand variants exist for only four names, plains, bforest, swamp and mountain: four
        // launch sounds here and four explosions after them.
        GameObject sfx_ball_basic_plains_staff_wand_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_plains_wand_rd_magic", "assets");
        GameObject sfx_ball_basic_bforest_staff_wand_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_bforest_wand_rd_magic", "assets");
        GameObject sfx_ball_basic_swamp_staff_wand_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_swamp_wand_rd_magic", "assets");
        GameObject sfx_ball_basic_mountain_staff_wand_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_staff_launch_mountain_wand_rd_magic", "assets");
        // These explosions match the wand launch sounds line for line, in the order plains,
        // bforest, swamp, mountain.
        GameObject fx_ball_basic_plains_projectile_wand = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_plains_explosion", "assets");
        GameObject fx_ball_basic_bforest_projectile_wand = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_bforest_explosion", "assets");
        GameObject fx_ball_basic_swamp_projectile_wand = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_swamp_explosion", "assets");
        GameObject fx_ball_basic_mountain_projectile_wand = PrefabManager.RegisterPrefab("rd_magic", "fx_projectile_wand_mountain_explosion", "assets");
        // General crafting, building, eating and drinking effects follow, and several locals are
        // named differently from the prefab they load.
        GameObject sfx_workbench_repairitem_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_craftitem_workbench_rd_magic", "assets");
        GameObject sfx_workbench_repairitem_end_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_craftitem_workbench_end_rd_magic", "assets");
        // This local says upgrade while the prefab string says repairitem, and the line above
        // pairs a repair-named local with a craftitem prefab.
        GameObject sfx_workbench_upgraditem_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_gui_repairitem_workbench_rd_magic", "assets");
        GameObject workbench_sawdust_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_SawDust_rd_magic", "assets");
        // Building effects for the workbench and wood pieces follow: a destroy sound, placement
        // visuals, a hammer sound and an extension connection visual.
        GameObject sfx_place_workbench_destroyed_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_wood_destroyed_rd_magic", "assets");
        GameObject fx_place_workbench_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_workbench_rd_magic", "assets");
        GameObject sfx_build_wood_wall_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_build_hammer_wood_rd_magic", "assets");
        GameObject fx_build_wood_wall_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_stone_wall_2x1_rd_magic", "assets");
        GameObject fx_ExtensionConnection_wall_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_ExtensionConnection_rd_magic", "assets");
        // Consumption effects: a drink sound, an eat effect, a small feast visual and an eat
        // sound.
        GameObject sfx_drink_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_drink_rd_magic", "assets");
        GameObject fx_eat_ = PrefabManager.RegisterPrefab("rd_magic", "fx_Eat_rd_magic", "assets");
        GameObject vfx_food_ = PrefabManager.RegisterPrefab("rd_magic", "fx_FeastSmall_rd_magic", "assets");
        GameObject sfx_eat_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_eat_rd_magic", "assets");
        GameObject sfx_unarmed_hit_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_unarmed_hit_rd_magic", "assets");
        GameObject fx_build_wood_pole_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_Place_wood_pole_rd_magic", "assets");
        // Health potion visual and sound; their prefab strings name different sizes, medium and
        // large.
        GameObject vfx_potionHeal_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_Potion_health_medium_rd_magic", "assets");
        GameObject sfx_potionHeal_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_Potion_health_large_rd_magic", "assets");

        // The water bottle sound is registered alone between the potion and heal groups.
        GameObject sfx_WaterBottle_ = PrefabManager.RegisterPrefab("rd_magic", "sfx_water_bottle_rd_magic", "assets");

        // Heal start effects and healer set equip effects come as two numbered runs of three, 01
        // to 03.
        GameObject fx_heal_start_01_ = PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_01_rd_magic", "assets");
        GameObject fx_heal_start_02_ = PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_02_rd_magic", "assets");
        GameObject fx_heal_start_03_ = PrefabManager.RegisterPrefab("rd_magic", "fx_heal_start_03_rd_magic", "assets");
        // The healer equip effects reuse the 01 to 03 numbering of the heal start effects and of
        // the heal books' prefab names.
        GameObject fx_equip_set_healer_01_ = PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_01", "assets");
        GameObject fx_equip_set_healer_02_ = PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_02", "assets");
        GameObject fx_equip_set_healer_03_ = PrefabManager.RegisterPrefab("rd_magic", "fx_equip_set_healer_03", "assets");

        // Shield orbs come as four prefabs; this first local is named meadows while its prefab
        // string is bforest, so no meadows shield string appears here.
        GameObject fx_buff_shild_meadows_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_bforest", "assets");
        GameObject fx_buff_shild_swamp_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_swamp", "assets");
        GameObject fx_buff_shild_mountain_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_mountain", "assets");
        GameObject fx_buff_shild_plains_ = PrefabManager.RegisterPrefab("rd_magic", "vfx_orb_shield_plains", "assets");

        // Incantation launch sounds cover meadows through ashlands, seven entries, with no begin
        // entry, unlike the staff launch sounds.
        GameObject sfx_ball_basic_meadows_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_meadows_rd_magic", "assets");
        GameObject sfx_ball_basic_bforest_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_bforest_rd_magic", "assets");
        GameObject sfx_ball_basic_swamp_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_swamp_rd_magic", "assets");
        GameObject sfx_ball_basic_mountain_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_mountain_rd_magic", "assets");
        GameObject sfx_ball_basic_plains_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_plains_rd_magic", "assets");
        GameObject sfx_ball_basic_mistlands_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_mistlands_rd_magic", "assets");
        GameObject sfx_ball_basic_ashlands_incantation_staff_launch = PrefabManager.RegisterPrefab("rd_magic", "sfx_incantation_staff_launch_ashlands_rd_magic", "assets");



        // Projectiles: begin, then most names with both a projectile and a nova area prefab.
        GameObject projectile_ball_basic_begin = PrefabManager.RegisterPrefab("rd_magic", "projectile_begin", "assets");
        GameObject projectile_ball_basic_meadows = PrefabManager.RegisterPrefab("rd_magic", "projectile_meadows", "assets");
        // Nova area prefab names use nova_aoe, while the matching rings above use nova_ring; both
        // forms must stay as written to find the bundle assets.
        GameObject projectile_ball_basic_meadows_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_meadows", "assets");
        GameObject projectile_ball_basic_bforest = PrefabManager.RegisterPrefab("rd_magic", "projectile_bforest", "assets");
        GameObject projectile_ball_basic_bforest_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_bforest", "assets");
        GameObject projectile_ball_basic_swamp = PrefabManager.RegisterPrefab("rd_magic", "projectile_swamp", "assets");
        GameObject projectile_ball_basic_swamp_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_swamp", "assets");
        GameObject projectile_ball_basic_mountain = PrefabManager.RegisterPrefab("rd_magic", "projectile_mountain", "assets");
        GameObject projectile_ball_basic_mountain_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_mountain", "assets");
        GameObject projectile_ball_basic_plains = PrefabManager.RegisterPrefab("rd_magic", "projectile_plains", "assets");
        // Two meteor prefabs follow the plains projectile; their locals call them normal and
        // reflect, but their strings are projectile_meteor_plains and projectile_meteor_spawn.
        GameObject projectile_wand_ball_basic_plains_normal = PrefabManager.RegisterPrefab("rd_magic", "projectile_meteor_plains", "assets");
        GameObject projectile_wand_ball_basic_plains_reflect = PrefabManager.RegisterPrefab("rd_magic", "projectile_meteor_spawn", "assets");

        // Mistlands and ashlands complete the projectile list, each with a nova area prefab.
        GameObject projectile_ball_basic_mistlands = PrefabManager.RegisterPrefab("rd_magic", "projectile_mistlands", "assets");
        GameObject projectile_ball_basic_mistlands_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_mistlands", "assets");
        GameObject projectile_ball_basic_ashlands = PrefabManager.RegisterPrefab("rd_magic", "projectile_ashlands", "assets");
        GameObject projectile_ball_basic_ashlands_nova_aoe = PrefabManager.RegisterPrefab("rd_magic", "projectile_nova_aoe_ashlands", "assets");



        // Wand projectiles, for the same four names as the wand launch sounds and wand explosions
        // above.
        GameObject projectile_ball_basic_plains_wand = PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_plains", "assets");
        GameObject projectile_ball_basic_bforest_wand = PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_bforest", "assets");
        GameObject projectile_ball_basic_swamp_wand = PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_swamp", "assets");
        GameObject projectile_ball_basic_mountain_wand = PrefabManager.RegisterPrefab("rd_magic", "projectile_wand_mountain", "assets");

        // Three heal area prefabs numbered 01 to 03; the colour words in two of them appear only
        // in the local names.
        GameObject cloud_enchant_heal = PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_01", "assets");
        GameObject cloud_enchant_heal_blue = PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_02", "assets");
        // This is the last registration, and the method ends without returning anything, leaving
        // the locals to go out of scope.
        GameObject cloud_enchant_heal_yellow = PrefabManager.RegisterPrefab("rd_magic", "magic_heal_aoe_03", "assets");

    }
}
