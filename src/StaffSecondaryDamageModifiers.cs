/*
 * Scales the damage of chosen player-cast area and projectile effects by the caster's active
 * status effects. Harmony postfixes on Aoe.Setup and Projectile.Setup run only when the owner is a
 * player, no attack HitData governs the damage and the object's prefab name is listed. The damage
 * then goes through the owner's status effect manager, using the skill of the given item, else the
 * current weapon, else elemental magic, and is written back.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class StaffSecondaryDamageModifiers
    {
        /// <summary>
        /// Matched ordinally and case-sensitively against Utils.GetPrefabName, so each entry must
        /// equal that name exactly.
        /// </summary>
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

        private static bool IsSecondaryPrefab(GameObject go)
        {
            return go != null && SecondaryPrefabs.Contains(Utils.GetPrefabName(go));
        }

        private static Skills.SkillType ResolveSkill(Character owner, ItemDrop.ItemData item)
        {
            var source = item ?? ((owner as Humanoid)?.GetCurrentWeapon());
            var shared = source?.m_shared;
            return shared != null ? shared.m_skillType : Skills.SkillType.ElementalMagic;
        }

        private static HitData.DamageTypes ApplyOwnerModifiers(
            Character owner,
            ItemDrop.ItemData item,
            HitData.DamageTypes damage)
        {
            var sem = owner.GetSEMan();
            if (sem == null)
                return damage;

            // ModifyAttack works on a whole HitData by ref, so the damage is wrapped in a
            // temporary one and only its m_damage is read back; every other field stays at its
            // default.
            var hit = new HitData {m_damage = damage};
            sem.ModifyAttack(ResolveSkill(owner, item), ref hit);
            return hit.m_damage;
        }

        [HarmonyPatch(typeof(Aoe), nameof(Aoe.Setup))]
        private static class Patch_Aoe_Setup
        {
            private static void Postfix(Aoe __instance, Character owner, HitData hitData, ItemDrop.ItemData item)
            {
                // Exceptions are swallowed, so any failure leaves the damage unscaled without
                // interrupting Setup.
                try
                {
                    if (owner == null || !owner.IsPlayer())
                        return;
                    // When a HitData is supplied and the Aoe uses attack settings, scaling is
                    // skipped; only the Aoe's own m_damage is ever changed.
                    if (hitData != null && __instance.m_useAttackSettings)
                        return;
                    if (!IsSecondaryPrefab(__instance.gameObject))
                        return;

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
            private static void Postfix(Projectile __instance, Character owner, HitData hitData, ItemDrop.ItemData item)
            {
                try
                {
                    if (owner == null || !owner.IsPlayer())
                        return;
                    // Any supplied HitData skips scaling here, while the Aoe patch also requires
                    // m_useAttackSettings.
                    if (hitData != null)
                        return;
                    if (!IsSecondaryPrefab(__instance.gameObject))
                        return;

                    __instance.m_damage = ApplyOwnerModifiers(owner, item, __instance.m_damage);
                }
                catch
                {
                }
            }
        }
    }
}
