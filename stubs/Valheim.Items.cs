// Stand-in for Valheim's item and prefab databases, areas and projectiles, the audio manager and the
// localization table (the game is a host, not rebuilt). Methods that the plug-in patches keep the
// game's signatures, are not inlined, and do the game's plain part.
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Item data, prefab and status-effect registries are kept here, keyed by name or hash. It also
/// holds the Aoe and Projectile pair that Attack spawns. Aoe checks every registered character by
/// distance, then applies its damage and the weapon's attack status effect.
/// </summary>
public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    public class ItemData
    {
        public SharedData m_shared = new();
        public GameObject? m_dropPrefab;
        public int m_stack = 1;
        public bool m_equipped;
        public float m_durability = 100f;
        public int m_quality = 1;
        public int m_worldLevel;

        public ItemData Clone() => (ItemData)MemberwiseClone();

        public float GetMaxDurability() => m_shared.m_maxDurability;

        public bool IsEquipable() => m_shared.m_itemType is ItemType.OneHandedWeapon or ItemType.TwoHandedWeapon or ItemType.Shield
            or ItemType.Helmet or ItemType.Chest or ItemType.Legs or ItemType.Shoulder or ItemType.Utility or ItemType.Trinket;

        public enum ItemType { None = 0, Material = 1, Consumable = 2, OneHandedWeapon = 3, Shield = 5, Helmet = 6, Chest = 7, Legs = 11, TwoHandedWeapon = 14, Shoulder = 17, Utility = 18, Trinket = 24 }

        public class SharedData
        {
            public string m_name = "";
            public string m_description = "";
            public ItemType m_itemType = ItemType.Material;
            public int m_maxStackSize = 1;
            public float m_weight = 1f;
            public string m_setName = "";
            public int m_setSize;
            public StatusEffect? m_setStatusEffect;
            public StatusEffect? m_equipStatusEffect;
            public StatusEffect? m_consumeStatusEffect;
            public StatusEffect? m_attackStatusEffect;
            public Attack m_attack = new();
            public Attack m_secondaryAttack = new();
            public Sprite[] m_icons = Array.Empty<Sprite>();
            public bool m_useDurability;
            public float m_maxDurability = 100f;
            public string m_dlc = "";
            public bool m_questItem;
            public Skills.SkillType m_skillType;
        }
    }
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance = null!;
    public List<GameObject> m_items = new();
    public List<Recipe> m_recipes = new();
    public List<StatusEffect> m_StatusEffects = new();
    private readonly Dictionary<string, GameObject> m_itemByName = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        UpdateRegisters();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyOtherDB(ObjectDB other)
    {
        m_items = other.m_items.ToList();
        m_recipes = other.m_recipes.ToList();
        m_StatusEffects = other.m_StatusEffects.ToList();
        UpdateRegisters();
    }

    public void UpdateRegisters()
    {
        m_itemByName.Clear();
        foreach (GameObject item in m_items)
        {
            m_itemByName[item.name] = item;
            item.GetComponent<ItemDrop>()!.m_itemData.m_dropPrefab = item;
        }
    }

    public GameObject? GetItemPrefab(string name) => m_itemByName.TryGetValue(name, out GameObject? item) ? item : null;

    public StatusEffect? GetStatusEffect(int nameHash) => m_StatusEffects.FirstOrDefault(se => se.NameHash() == nameHash);
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance = null!;
    public List<GameObject> m_prefabs = new();
    private readonly Dictionary<string, GameObject> m_namedPrefabs = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        foreach (GameObject prefab in m_prefabs) m_namedPrefabs[prefab.name] = prefab;
    }

    public GameObject? GetPrefab(string name) => m_namedPrefabs.TryGetValue(name, out GameObject? prefab) ? prefab : null;
}

public class Recipe : ScriptableObject
{
    public ItemDrop m_item = null!;
    public int m_amount = 1;
    public bool m_enabled = true;
    public CraftingStation? m_craftingStation;
    public int m_minStationLevel = 1;
    public Piece.Requirement[] m_resources = Array.Empty<Piece.Requirement>();
}

public class Piece : MonoBehaviour
{
    public string m_category = "";
    public CraftingStation? m_craftingStation;
    public Requirement[] m_resources = Array.Empty<Requirement>();

    public class Requirement
    {
        public ItemDrop m_resItem = null!;
        public int m_amount = 1;
        public int m_amountPerLevel = 1;
        public bool m_recover = true;
        public bool m_upgraderResource;
    }
}

public class CraftingStation : MonoBehaviour
{
    public string m_name = "";
}

public static class Utils
{
    public static string GetPrefabName(GameObject gameObject) => GetPrefabName(gameObject.name);

    /// <summary>"RDM_staff_meadows(Clone)" gives "RDM_staff_meadows".</summary>
    public static string GetPrefabName(string name)
    {
        int end = name.IndexOfAny(new[] { '(', ' ' });
        return end >= 0 ? name[..end] : name;
    }
}

public static class StringExtensionMethods
{
    /// <summary>A hash that is the same in every process (FNV-1a), unlike string.GetHashCode.</summary>
    public static int GetStableHashCode(this string str)
    {
        unchecked
        {
            uint hash = 2166136261;
            foreach (char c in str) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
    }
}

/// <summary>An area that hits every character within its radius, the owner only when it says so.</summary>
public class Aoe : MonoBehaviour
{
    public HitData.DamageTypes m_damage;
    public float m_radius = 4f;
    public bool m_useAttackSettings = true;
    public bool m_hitOwner;
    private Character? m_owner;
    private ItemDrop.ItemData? m_itemData;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup(Character owner, Vector3 velocity, float hitNoise, HitData? hitData, ItemDrop.ItemData? item, ItemDrop.ItemData? ammo)
    {
        m_owner = owner;
        m_itemData = item;
        if (m_useAttackSettings && hitData != null) m_damage = hitData.m_damage;
    }

    public void CheckHits()
    {
        foreach (Character c in Character.s_characters.ToList())
        {
            if (c == null || (c == m_owner && !m_hitOwner)) continue;
            if (Vector3.Distance(c.transform.position, transform.position) > m_radius) continue;
            Collider? collider = c.GetComponent<Collider>();
            if (collider != null) OnHit(collider, c.transform.position);
        }
    }

    /// <summary>Deals the area's damage and gives the attacking item's status effect.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool OnHit(Collider collider, Vector3 hitPoint)
    {
        Character? target = Projectile.FindHitObject(collider)?.GetComponent<Character>();
        if (target == null) return false;
        if (m_damage.GetTotalDamage() > 0f) target.Damage(new HitData { m_damage = m_damage });
        StatusEffect? se = m_itemData?.m_shared.m_attackStatusEffect;
        if (se != null) target.GetSEMan().AddStatusEffect(se, true);
        return true;
    }
}

public class Projectile : MonoBehaviour
{
    public HitData.DamageTypes m_damage;
    private Character? m_owner;

    /// <summary>
    /// Velocity is ignored and nothing moves the projectile afterwards, so a spawned projectile
    /// never flies or hits here, unlike the game's.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup(Character owner, Vector3 velocity, float hitNoise, HitData? hitData, ItemDrop.ItemData? item, ItemDrop.ItemData? ammo)
    {
        m_owner = owner;
        if (hitData != null) m_damage = hitData.m_damage;
    }

    public static GameObject? FindHitObject(Collider collider) =>
        collider.gameObject.GetComponentInParent<ZNetView>()?.gameObject ?? collider.gameObject;
}

public class CircleProjector : MonoBehaviour
{
    public float m_radius = 5f;
}

public class AudioMan : MonoBehaviour
{
    public static AudioMan? instance;
    public AudioMixer m_masterMixer = new("Master", "Master", "Music", "SFX", "GUI", "Ambient");

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => instance = this;
}

/// <summary>The game's translation table; "$token" words are replaced, unknown ones shown as "[token]".</summary>
public class Localization
{
    private static Localization? s_instance;
    private readonly Dictionary<string, string> m_translations = new();

    /// <summary>Created the first time the game asks for it, which sets up its language.</summary>
    public static Localization instance
    {
        get
        {
            if (s_instance != null) return s_instance;
            s_instance = new Localization();
            s_instance.SetupLanguage("English");
            return s_instance;
        }
    }

    /// <summary>
    /// The language argument is ignored and the table is only cleared, so every token shows as
    /// [token] until AddWord fills it, whereas the game loads that language's translations.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool SetupLanguage(string language)
    {
        m_translations.Clear();
        return true;
    }

    public void AddWord(string key, string value) => m_translations[key] = value;

    public string Localize(string text) =>
        Regex.Replace(text, @"\$([A-Za-z0-9_]+)", m => m_translations.TryGetValue(m.Groups[1].Value, out string? word) ? word : $"[{m.Groups[1].Value}]");
}

public class Game : MonoBehaviour
{
    public static Game? instance;
    public static int m_worldLevel;

    private void Awake() => instance = this;
}

public class DLCMan
{
    public static DLCMan instance = new();
    /// <summary>
    /// Every DLC counts as not installed in this stub.
    /// </summary>
    public bool IsDLCInstalled(string name) => false;
}
