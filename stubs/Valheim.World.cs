// Stand-in for Valheim's network session and world (the game is a host, not rebuilt): ZNet is the
// session (a local server in single player), objects are owned by a session id, a routed
// call is delivered here, and the world is a grid of zones with a biome and a ground height under
// one water level.
#nullable enable
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZNet : MonoBehaviour
{
    public static ZNet? instance;
    public bool m_isServer = true;
    public double m_netTime;

    private void Awake() => instance = this;
    private void OnDestroy() => instance = null;

    public bool IsServer() => m_isServer;

    public DateTime GetTime() => new((long)(m_netTime * TimeSpan.TicksPerSecond));
}

public class ZDOMan
{
    public static ZDOMan? instance;
    private static readonly long s_sessionID = 1;

    public ZDOMan() => instance = this;

    public static long GetSessionID() => s_sessionID;
}

public class ZDO
{
    private long m_owner = ZDOMan.GetSessionID();

    public long GetOwner() => m_owner;
    public void SetOwner(long owner) => m_owner = owner;
    public bool IsOwner() => m_owner == ZDOMan.GetSessionID();
}

public class ZNetView : MonoBehaviour
{
    private ZDO? m_zdo = new();

    public ZDO? GetZDO() => m_zdo;
    public bool IsValid() => m_zdo != null;
    public bool IsOwner() => m_zdo != null && m_zdo.IsOwner();
}

/// <summary>Routed calls by name; every peer of this stand-in is this process, so a call to any peer runs here.</summary>
public class ZRoutedRpc
{
    public static ZRoutedRpc? instance;
    private readonly Dictionary<int, Action<long>> m_functions = new();

    public ZRoutedRpc(bool server) => instance = this;

    public void Register(string name, Action<long> f) => m_functions[name.GetStableHashCode()] = f;

    public void InvokeRoutedRPC(long targetPeerID, string methodName, params object[] parameters)
    {
        if (m_functions.TryGetValue(methodName.GetStableHashCode(), out Action<long>? f)) f(ZDOMan.GetSessionID());
    }
}

public class ZoneSystem : MonoBehaviour
{
    public static ZoneSystem? instance;
    public float m_waterLevel = 30f;
    private readonly Dictionary<(int, int), (Heightmap.Biome Biome, float Ground)> m_zones = new();

    private void Awake() => instance = this;

    private static (int, int) Zone(Vector3 p) => ((int)Math.Floor(p.x / 64f), (int)Math.Floor(p.z / 64f));

    /// <summary>Sets the biome and ground height of the zone around this point.</summary>
    public void SetZone(Vector3 point, Heightmap.Biome biome, float groundHeight) => m_zones[Zone(point)] = (biome, groundHeight);

    public float GetGroundHeight(Vector3 p) => m_zones.TryGetValue(Zone(p), out var z) ? z.Ground : m_waterLevel + 2f;

    public Heightmap.Biome GetBiome(Vector3 p) => m_zones.TryGetValue(Zone(p), out var z) ? z.Biome : Heightmap.Biome.Meadows;
}

public class Heightmap
{
    [Flags]
    public enum Biome { None = 0, Meadows = 1, Swamp = 2, Mountain = 4, BlackForest = 8, Plains = 16, AshLands = 32, DeepNorth = 64, Ocean = 256, Mistlands = 512 }

    public static Biome FindBiome(Vector3 point) => ZoneSystem.instance != null ? ZoneSystem.instance.GetBiome(point) : Biome.None;
}
