/*
 * Raises the damage of the listed staff side-effect prefabs by the owner's active status effects.
 * Postfixes on Aoe.Setup and Projectile.Setup check that the owner is a player and that the
 * spawned object's prefab is listed. They then pass the damage through the owner's
 * SEMan.ModifyAttack, using the skill of the attacking item, and write the result back.
 * Projectiles that received hit data are left alone, and so are AoEs that received hit data and
 * also use attack settings.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace Vikings_Magic;

internal static class StaffSecondaryDamage
{
    // Only affects these known side-effect projectile prefabs.
    private static readonly HashSet<string> SecondaryPrefabs = new HashSet<string>(StringComparer.Ordinal)
    {
        "projectile_nova_aoe_meadows",
        "projectile_nova_aoe_bforest",
        "projectile_nova_aoe_swamp",
        "projectile_nova_aoe_mountain",
        "projectile_meteor_plains",
        "projectile_nova_aoe_mistlands",
        "projectile_nova_aoe_ashlands"
    };

    // Internal: is this the exact prefab we've targeted for the listed-staff effects?
    private static bool IsSecondaryPrefab(GameObject go)
    {
        return go != null && SecondaryPrefabs.Contains(Utils.GetPrefabName(go));
    }

    // Reuse the same skill lookup shape as Mythical's staff AoE damage scaling.
    private static Skills.SkillType ResolveSkill(Character owner, [CanBeNull] ItemDrop.ItemData item)
    {
        // Prefers the item passed to Setup, then the owner's current weapon, then ElementalMagic
        // when neither gives a skill type.
        var weapon = item ?? (owner as Humanoid)?.GetCurrentWeapon();
        return weapon?.m_shared?.m_skillType ?? Skills.SkillType.ElementalMagic;
    }

    // Ask the owner's SE manager to apply the same ModifyAttack result Mythical uses.
    private static HitData.DamageTypes ApplyOwnerModifiers(Character owner, [CanBeNull] ItemDrop.ItemData item,
        HitData.DamageTypes damage)
    {
        var seMan = owner.GetSEMan();
        if (seMan == null) return damage;

        // A throwaway HitData carries the damage into ModifyAttack, and only its damage is read
        // back.
        var probe = new HitData { m_damage = damage };
        seMan.ModifyAttack(ResolveSkill(owner, item), ref probe);
        return probe.m_damage;
    }

    [HarmonyPatch(typeof(Aoe), nameof(Aoe.Setup))]
    private static class Patch_Aoe_Setup
    {
        // Patch AoE projectiles directly.
        // When the projectile is already using attack settings, leave it to Mythical.
        private static void Postfix(Aoe __instance, Character owner, HitData hitData, ItemDrop.ItemData item)
        {
            // Any exception leaves the damage as Setup set it.
            try
            {
                if (owner == null || !owner.IsPlayer()) return;
                // Skipped only when both conditions hold; an AoE with hit data but without attack
                // settings is still scaled.
                if (hitData != null && __instance.m_useAttackSettings) return;
                if (!IsSecondaryPrefab(__instance.gameObject)) return;

                __instance.m_damage = ApplyOwnerModifiers(owner, item, __instance.m_damage);
            }
            catch
            {
            }
        }
    }

    [HarmonyPatch(typeof(Projectile), nameof(Projectile.Setup))]
    private static class Patch_Projectile_Setup
    {
        // Patch non-AoE projectiles only.
        // When hitData exists, Mythical already handled modifier logic.
        private static void Postfix(Projectile __instance, Character owner, HitData hitData, ItemDrop.ItemData item)
        {
            try
            {
                if (owner == null || !owner.IsPlayer()) return;
                // Any hit data skips the projectile, a stricter test than the one in the AoE
                // patch.
                if (hitData != null) return;
                if (!IsSecondaryPrefab(__instance.gameObject)) return;

                __instance.m_damage = ApplyOwnerModifiers(owner, item, __instance.m_damage);
            }
            catch
            {
            }
        }
    }
}
