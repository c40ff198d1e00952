/*
 * Removes burning, poison, cold, freezing and frost from any player hit by one of the heal area
 * effects named in HealAoEs. When the local peer owns the hit player, the effects are removed on
 * the spot. Otherwise a routed RPC goes to the owning peer, and that peer's handler cleanses its
 * own local player. The handler is registered on ZNetScene.Awake and checked again on every hit,
 * so it is registered once per ZRoutedRpc instance.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Magic
{
  internal static class BookCleanse
  {
    private const string RpcName = "VM_HealBookCleanse";
    private static readonly string[] HealAoEs = new[]
    {
      "magic_heal_aoe_01",
      "magic_heal_aoe_02",
      "magic_heal_aoe_03"
    };
    /// <summary>
    /// Holds the ZRoutedRpc instance that already has the handler; when ZRoutedRpc.instance is
    /// replaced, the mismatch triggers one new registration.
    /// </summary>
    private static ZRoutedRpc? _registeredRpc;

    private static void EnsureRpcRegistered()
    {
      ZRoutedRpc? instance = ZRoutedRpc.instance;
      if (_registeredRpc == instance) return;
      if (instance == null) return;
      instance.Register(RpcName, new System.Action<long>(RPC_CleanseLocalPlayer));
      _registeredRpc = instance;
    }

    [HarmonyPatch(typeof(ZNetScene), "Awake")]
    private static class Patch_ZNetScene_Awake
    {
      private static void Postfix()
      {
        EnsureRpcRegistered();
      }
    }

    [HarmonyPatch(typeof(Aoe), "OnHit")]
    private static class Patch_Aoe_OnHit
    {
      private static void Postfix(Aoe __instance, Collider collider, Vector3 hitPoint, bool __result)
      {
        // Only hits that the original OnHit accepted lead to a cleanse.
        if (!__result) return;
        EnsureRpcRegistered();

        if (!IsHealAoeInstance(__instance)) return;

        Player? hitPlayer = FindHitPlayer(collider);
        // Hits on anything other than a player, such as creatures or buildings, are ignored.
        if (!hitPlayer) return;

        CleansePlayerRouted(hitPlayer);
      }

      private static Player? FindHitPlayer(Collider collider)
      {
        GameObject? go = Projectile.FindHitObject(collider);
        if (!go) return null;

        Player? p = go.GetComponent<Player>();
        if (p) return p;

        // Covers colliders that sit on child objects of the player.
        return go.GetComponentInParent<Player>();
      }

      private static bool IsHealAoeInstance(Aoe aoe)
      {
        string name = aoe.gameObject.name;

        for (int i = 0; i < HealAoEs.Length; i++)
        {
          string prefab = HealAoEs[i];
          // Prefix match, so names with a suffix after the prefab name, such as Unity's "(Clone)",
          // still count.
          if (name.StartsWith(prefab, System.StringComparison.Ordinal)) return true;
        }

        return false;
      }
    }

    /// <summary>
    /// The sender argument is not used; the handler cleanses whichever player is local on the
    /// receiving peer.
    /// </summary>
    private static void RPC_CleanseLocalPlayer(long sender)
    {
      Player? p = Player.m_localPlayer;
      if (!p) return;

      RemoveDebuffs(p);
    }

    private static void CleansePlayerRouted(Player p)
    {
      if (p.IsOwner())
      {
        RemoveDebuffs(p);
        return;
      }

      ZNetView nv = p.m_nview;
      if (nv == null || !nv.IsValid()) return;

      ZDO? zdo = nv.GetZDO();
      if (zdo == null) return;

      long owner = zdo.GetOwner();
      // An owner id of zero gives no peer to route to, so nothing is sent.
      if (owner == 0L) return;
      if (ZRoutedRpc.instance == null) return;

      ZRoutedRpc.instance.InvokeRoutedRPC(owner, RpcName);
    }

    private static void RemoveDebuffs(Player p)
    {
      SEMan sem = p.GetSEMan();
      sem.RemoveStatusEffect(SEMan.s_statusEffectBurning, true);
      sem.RemoveStatusEffect(SEMan.s_statusEffectPoison, true);
      sem.RemoveStatusEffect(SEMan.s_statusEffectCold, true);
      sem.RemoveStatusEffect(SEMan.s_statusEffectFreezing, true);
      sem.RemoveStatusEffect(SEMan.s_statusEffectFrost, true);
    }
  }
}
