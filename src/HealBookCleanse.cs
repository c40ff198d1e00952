/*
 * Strips burning, poison, cold, freezing and frost from players hit by one of three healing area
 * effects. A postfix on Aoe.OnHit checks that the hit counted and that the effect's object name
 * starts with a listed prefix. It then finds the Player on or above the hit collider. If this
 * client owns that player, the debuffs are removed directly. Otherwise a routed RPC goes to the
 * owning peer, whose handler cleanses its own local player. The handler is registered from
 * ZNetScene.Awake and lazily on each hit.
 */
using System;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
    internal static class HealBookCleanse
    {
        private const string RpcName = "VM_HealBookCleanse";
        /// <summary>
        /// Remembers which routed-RPC instance received the handler. A new instance, for example
        /// after reconnecting, gets registered again, while the same instance is not registered
        /// twice.
        /// </summary>
        private static ZRoutedRpc? _registeredRpc;

        private static void EnsureRpcRegistered()
        {
            ZRoutedRpc? zNetRouted = ZRoutedRpc.instance;
            if (ReferenceEquals(_registeredRpc, zNetRouted)) return;
            if (zNetRouted == null) return;

            zNetRouted.Register(RpcName, new Action<long>(RPC_CleanseLocalPlayer));
            _registeredRpc = zNetRouted;
        }

        /// <summary>
        /// Ignores the sender id and cleanses the receiving machine's local player, which is the
        /// owner that CleansePlayerRouted targeted.
        /// </summary>
        private static void RPC_CleanseLocalPlayer(long _)
        {
			Player? localPlayer = Player.m_localPlayer;
            if (!(bool)localPlayer) return;
            RemoveDebuffs(localPlayer);
        }

        private static void CleansePlayerRouted(Player p)
        {
            if (p.IsOwner())
            {
                RemoveDebuffs(p);
                return;
            }

            ZNetView? view = p.m_nview;
            if (view == null || !view.IsValid()) return;

            ZDO? zdo = view.GetZDO();
            if (zdo == null) return;

            long owner = zdo.GetOwner();
            // An owner of zero means no peer owns the object, so there is nowhere to route the
            // request.
            if (owner == 0L) return;
            if (ZRoutedRpc.instance == null) return;

            ZRoutedRpc.instance.InvokeRoutedRPC(owner, RpcName);
        }

        private static void RemoveDebuffs(Player p)
        {
            var sem = p.GetSEMan();
            sem.RemoveStatusEffect(SEMan.s_statusEffectBurning, true);
            sem.RemoveStatusEffect(SEMan.s_statusEffectPoison, true);
            sem.RemoveStatusEffect(SEMan.s_statusEffectCold, true);
            sem.RemoveStatusEffect(SEMan.s_statusEffectFreezing, true);
            sem.RemoveStatusEffect(SEMan.s_statusEffectFrost, true);
        }

        private static readonly string[] HealAoEs =
        {
            "magic_heal_aoe_01",
            "magic_heal_aoe_02",
            "magic_heal_aoe_03",
        };

        [HarmonyPatch(typeof(ZNetScene), "Awake")]
        private static class Patch_ZNetScene_Awake
        {
            private static void Postfix() => EnsureRpcRegistered();
        }

        [HarmonyPatch(typeof(Aoe), nameof(Aoe.OnHit))]
        private static class Patch_Aoe_OnHit
        {
            private static void Postfix(Aoe __instance, Collider collider, Vector3 hitPoint, bool __result)
            {
                // A false result means the effect did not count this collider as hit, so nothing
                // is cleansed.
                if (!__result) return;
                EnsureRpcRegistered();

                if (!IsHealAoeInstance(__instance)) return;

                Player? hitPlayer = FindHitPlayer(collider);
                if (!(bool)hitPlayer) return;

                CleansePlayerRouted(hitPlayer);
            }

            private static Player? FindHitPlayer(Collider collider)
            {
                GameObject? go = Projectile.FindHitObject(collider);
                if (!(bool)go) return null;

                Player? root = go.GetComponent<Player>();
                // Checks the hit object itself first, then walks up its parents.
                if ((bool)root) return root!;

                return go.GetComponentInParent<Player>();
            }

            private static bool IsHealAoeInstance(Aoe aoe)
            {
                string name = aoe.gameObject.name;
                for (int i = 0; i < HealAoEs.Length; i++)
                {
                    string prefix = HealAoEs[i];
                    // An ordinal prefix match lets spawned instances whose names carry a suffix,
                    // such as magic_heal_aoe_01(Clone), still count.
                    if (name.StartsWith(prefix, StringComparison.Ordinal)) return true;
                }
                return false;
            }
        }
    }
}
