/*
 * Shows a ring around the local player while it holds a tracked healing book whose config turns
 * the marker on. Tick must be called again and again. It hides the ring when there is no living
 * local player or no such book. Otherwise it keeps one marker instance attached to the current
 * player and sets its CircleProjector radius from the book's config. The prefab lookup is tried
 * only once, so if it fails no marker is ever shown.
 */
using UnityEngine;

namespace Vikings_Magic
{
  internal static class HealRadiusMarker
  {
    private const string MarkerPrefabName = "QUARORO_heal_radius_marker";
    private static GameObject? _prefab;
    /// <summary>
    /// Marks that the lookup ran, so a null result is not looked up again.
    /// </summary>
    private static bool _prefabLoaded;
    private static GameObject? _instance;
    private static CircleProjector? _projector;
    private static Player? _owner;

    internal static void Tick()
    {
      Player? player = Player.m_localPlayer;
      if (player == null || player.IsDead() || !TryGetEquippedBookRadius(player, out float radius))
      {
        Hide();
        return;
      }

      if (!EnsureInstance(player)) return;

      _projector!.m_radius = radius;
      if (!_instance!.activeSelf) _instance.SetActive(true);
    }

    internal static void Dispose()
    {
      if (_instance != null) Object.Destroy(_instance);
      _instance = null;
      _projector = null;
      _owner = null;
    }

    private static bool TryGetEquippedBookRadius(Player player, out float radius)
    {
      radius = 0f;
      ItemDrop.ItemData weapon = player.GetCurrentWeapon();
      if (weapon == null || !HealingBooksCooldown.IsTrackedWeapon(weapon)) return false;

      return BookHealEffect.TryGetMarkerRadius(Utils.GetPrefabName(weapon.m_dropPrefab), out radius);
    }

    private static bool EnsureInstance(Player player)
    {
      // The instance is parented to a single player, so it is rebuilt whenever the local player
      // object changes.
      if (_instance != null && _projector != null && _owner == player) return true;

      Dispose();
      if (!_prefabLoaded)
      {
        _prefab = AssetLoader.GetPrefab(MarkerPrefabName);
        _prefabLoaded = true;
      }

      if (_prefab == null) return false;

      _instance = Object.Instantiate(_prefab, player.transform);
      _instance.transform.localPosition = Vector3.zero;
      _instance.transform.localRotation = Quaternion.identity;

      // Inactive children are searched too, since the marker may have been hidden with
      // SetActive(false).
      _projector = _instance.GetComponentInChildren<CircleProjector>(true);
      if (_projector == null)
      {
        Dispose();
        return false;
      }

      _owner = player;
      return true;
    }

    private static void Hide()
    {
      if (_instance != null && _instance.activeSelf) _instance.SetActive(false);
    }
  }
}
