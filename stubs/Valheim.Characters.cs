// Stand-in for Valheim's characters (the game is a host, not rebuilt): health, equipment slots,
// attacks that spawn their projectile, an inventory, and status effects that run over time. The
// methods that the plug-in patches keep the game's signatures, are not inlined, and do the game's
// plain part, so a patch on them really changes the outcome.
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Characters keep health, worn items and a status-effect manager. Every Unity Update advances that
/// manager by the frame time. Equipping, using and attacking go through Humanoid, which recomputes
/// the equipment status effects after each slot change. Attacks instantiate the weapon's projectile
/// through Attack.Fire.
/// </summary>
public class Character : MonoBehaviour
{
    public static readonly List<Character> s_characters = new();
    public ZNetView m_nview = null!;
    public SEMan m_seman = null!;
    public float m_maxHealth = 100f;
    public float m_health = 100f;

    public virtual void Awake()
    {
        m_nview = GetComponent<ZNetView>()!;
        m_seman = new SEMan(this, m_nview);
        s_characters.Add(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void OnDestroy() => s_characters.Remove(this);

    private void Update() => m_seman.Update(Time.deltaTime);

    public virtual bool IsPlayer() => false;
    public SEMan GetSEMan() => m_seman;
    public bool IsOwner() => m_nview != null && m_nview.IsOwner();
    public bool IsDead() => m_health <= 0f;
    public float GetHealth() => m_health;
    public float GetMaxHealth() => m_maxHealth;
    public virtual bool InAttack() => false;
    /// <summary>
    /// Dodging, swimming and ground contact are fixed here as false, false and true for every
    /// character, whereas the game reports the character's actual movement state.
    /// </summary>
    public bool InDodge() => false;
    public bool IsSwimming() => false;
    public bool IsOnGround() => true;

    /// <summary>
    /// showText is ignored and no floating text appears, unlike the game, which can display the
    /// healed amount.
    /// </summary>
    public void Heal(float hp, bool showText = true) => m_health = Mathf.Min(m_maxHealth, m_health + hp);

    /// <summary>
    /// The raw damage total is subtracted with no resistances, blocking or armor applied, unlike
    /// the game, which runs the hit through those first.
    /// </summary>
    public void Damage(HitData hit) => m_health = Mathf.Max(0f, m_health - hit.m_damage.GetTotalDamage());
}

public class Humanoid : Character
{
    public ItemDrop.ItemData? m_rightItem, m_leftItem, m_chestItem, m_legItem, m_helmetItem, m_shoulderItem, m_utilityItem;
    protected Inventory m_inventory = null!;
    public readonly HashSet<StatusEffect> m_equipmentStatusEffects = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Awake()
    {
        base.Awake();
        m_inventory = new Inventory("Inventory", 8, 4);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Start() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnDestroy() => base.OnDestroy();

    public Inventory GetInventory() => m_inventory;

    public ItemDrop.ItemData? GetCurrentWeapon() => m_rightItem ?? m_leftItem;

    private IEnumerable<ItemDrop.ItemData> EquippedItems() =>
        new[] { m_rightItem, m_leftItem, m_chestItem, m_legItem, m_helmetItem, m_shoulderItem, m_utilityItem }.OfType<ItemDrop.ItemData>();

    /// <summary>Puts the item into the slot of its type, taking off what was there.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool EquipItem(ItemDrop.ItemData item, bool triggerEquipEffects = true)
    {
        if (item == null || !m_inventory.ContainsItem(item)) return false;
        if (IsItemEquiped(item)) return true;
        switch (item.m_shared.m_itemType)
        {
            case ItemDrop.ItemData.ItemType.OneHandedWeapon:
            case ItemDrop.ItemData.ItemType.TwoHandedWeapon:
                if (m_rightItem != null) UnequipItem(m_rightItem, false);
                if (item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.TwoHandedWeapon && m_leftItem != null) UnequipItem(m_leftItem, false);
                m_rightItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Shield:
                if (m_leftItem != null) UnequipItem(m_leftItem, false);
                m_leftItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Helmet:
                if (m_helmetItem != null) UnequipItem(m_helmetItem, false);
                m_helmetItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Chest:
                if (m_chestItem != null) UnequipItem(m_chestItem, false);
                m_chestItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Legs:
                if (m_legItem != null) UnequipItem(m_legItem, false);
                m_legItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Shoulder:
                if (m_shoulderItem != null) UnequipItem(m_shoulderItem, false);
                m_shoulderItem = item;
                break;
            case ItemDrop.ItemData.ItemType.Utility:
                if (m_utilityItem != null) UnequipItem(m_utilityItem, false);
                m_utilityItem = item;
                break;
            default:
                return false;
        }

        item.m_equipped = true;
        SetupEquipment();
        if (triggerEquipEffects) TriggerEquipEffect(item);
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnequipItem(ItemDrop.ItemData item, bool triggerEquipEffects = true)
    {
        if (item == null) return;
        if (m_rightItem == item) m_rightItem = null;
        if (m_leftItem == item) m_leftItem = null;
        if (m_helmetItem == item) m_helmetItem = null;
        if (m_chestItem == item) m_chestItem = null;
        if (m_legItem == item) m_legItem = null;
        if (m_shoulderItem == item) m_shoulderItem = null;
        if (m_utilityItem == item) m_utilityItem = null;
        item.m_equipped = false;
        SetupEquipment();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsItemEquiped(ItemDrop.ItemData item) => item != null && EquippedItems().Contains(item);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnequipAllItems()
    {
        foreach (ItemDrop.ItemData item in EquippedItems().ToList()) UnequipItem(item, false);
    }

    /// <summary>Equipable items are put on or taken off; consumables are eaten; anything else does nothing.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UseItem(Inventory inventory, ItemDrop.ItemData item, bool fromInventoryGui)
    {
        inventory ??= m_inventory;
        if (item == null || !inventory.ContainsItem(item)) return;
        if (item.IsEquipable())
        {
            if (IsItemEquiped(item)) UnequipItem(item);
            else EquipItem(item);
        }
        else if (item.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Consumable)
        {
            inventory.RemoveItem(item, 1);
            if (item.m_shared.m_consumeStatusEffect != null) m_seman.AddStatusEffect(item.m_shared.m_consumeStatusEffect, true);
        }
    }

    /// <summary>Starts the weapon's primary or secondary attack, which spawns its projectile.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool StartAttack(Character target, bool secondaryAttack)
    {
        ItemDrop.ItemData? weapon = GetCurrentWeapon();
        if (weapon == null) return false;
        Attack attack = secondaryAttack ? weapon.m_shared.m_secondaryAttack : weapon.m_shared.m_attack;
        if (attack.m_attackProjectile == null) return false;
        attack.Fire(this, weapon);
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DropItem(Inventory inventory, ItemDrop.ItemData item, int amount)
    {
        if (amount <= 0 || item == null) return false;
        if (IsItemEquiped(item)) UnequipItem(item, false);
        inventory.RemoveItem(item, amount);
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetEquipmentWeight() => EquippedItems().Sum(i => i.m_shared.m_weight);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetSetCount(string setName) => EquippedItems().Count(i => i.m_shared.m_setName == setName);

    public void SetupEquipment() => UpdateEquipmentStatusEffects();

    /// <summary>Equip effects of the worn items, and set effects of complete sets, are kept active.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateEquipmentStatusEffects()
    {
        var wanted = new HashSet<StatusEffect>();
        foreach (ItemDrop.ItemData item in EquippedItems())
        {
            ItemDrop.ItemData.SharedData s = item.m_shared;
            if (s.m_equipStatusEffect != null) wanted.Add(s.m_equipStatusEffect);
            if (s.m_setStatusEffect != null && !string.IsNullOrEmpty(s.m_setName) && GetSetCount(s.m_setName) >= s.m_setSize)
                wanted.Add(s.m_setStatusEffect);
        }

        foreach (StatusEffect se in m_equipmentStatusEffects.Where(se => !wanted.Contains(se)).ToList())
        {
            m_seman.RemoveStatusEffect(se.NameHash());
            m_equipmentStatusEffects.Remove(se);
        }

        foreach (StatusEffect se in wanted)
            if (m_equipmentStatusEffects.Add(se)) m_seman.AddStatusEffect(se);
    }

    /// <summary>
    /// This has an empty body, so no equip effect plays; the game plays the item's equip effects
    /// here.
    /// </summary>
    public void TriggerEquipEffect(ItemDrop.ItemData item) { }
}

public class Player : Humanoid
{
    public static Player? m_localPlayer;
    public Dictionary<string, string> m_customData = new();

    public override bool IsPlayer() => true;

    public void SetLocalPlayer() => m_localPlayer = this;

    /// <summary>
    /// OnSpawned has an empty body, so nothing the game does when the player spawns happens in this
    /// stub.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSpawned(bool spawnValkyrie) { }
}

public class Attack
{
    public GameObject? m_attackProjectile;

    /// <summary>Spawns the projectile at the attacker: an area hits at once, a projectile flies.</summary>
    internal void Fire(Humanoid owner, ItemDrop.ItemData weapon)
    {
        GameObject go = Object.Instantiate(m_attackProjectile!, owner.transform.position, Quaternion.identity);
        if (go.TryGetComponent(out Aoe aoe))
        {
            aoe.Setup(owner, Vector3.zero, 0f, null, weapon, null);
            aoe.CheckHits();
        }
        else if (go.TryGetComponent(out Projectile projectile))
        {
            projectile.Setup(owner, Vector3.zero, 0f, null, weapon, null);
        }
    }
}

public class HitData
{
    public DamageTypes m_damage;

    public struct DamageTypes
    {
        public float m_damage, m_blunt, m_slash, m_pierce, m_fire, m_frost, m_lightning, m_poison, m_spirit;

        public void Modify(float multiplier)
        {
            m_damage *= multiplier; m_blunt *= multiplier; m_slash *= multiplier; m_pierce *= multiplier; m_fire *= multiplier;
            m_frost *= multiplier; m_lightning *= multiplier; m_poison *= multiplier; m_spirit *= multiplier;
        }

        public float GetTotalDamage() => m_damage + m_blunt + m_slash + m_pierce + m_fire + m_frost + m_lightning + m_poison + m_spirit;
    }
}

public class Skills
{
    public enum SkillType { None = 0, Swords = 1, Knives = 2, Clubs = 3, Polearms = 4, Spears = 5, Blocking = 6, Axes = 7, Bows = 8, ElementalMagic = 9, BloodMagic = 10, Unarmed = 11, All = 999 }
}

/// <summary>The status effects on one character: added as copies, updated every frame, removed when done.</summary>
public class SEMan
{
    public static readonly int s_statusEffectBurning = "Burning".GetStableHashCode();
    public static readonly int s_statusEffectPoison = "Poison".GetStableHashCode();
    public static readonly int s_statusEffectCold = "Cold".GetStableHashCode();
    public static readonly int s_statusEffectFreezing = "Freezing".GetStableHashCode();
    public static readonly int s_statusEffectFrost = "Frost".GetStableHashCode();

    private readonly Character m_character;
    private readonly List<StatusEffect> m_statusEffects = new();

    /// <summary>
    /// The network view is ignored, and status effects exist only in this local list, with no
    /// synchronization as in the game.
    /// </summary>
    public SEMan(Character character, ZNetView nview) => m_character = character;

    public List<StatusEffect> GetStatusEffects() => m_statusEffects;

    /// <summary>
    /// itemLevel and skillLevel are accepted but ignored, so copies are never scaled by item or
    /// skill level as the game can do.
    /// </summary>
    public StatusEffect AddStatusEffect(StatusEffect statusEffect, bool resetTime = false, int itemLevel = 0, float skillLevel = 0f)
    {
        StatusEffect? existing = GetStatusEffect(statusEffect.NameHash());
        if (existing != null)
        {
            if (resetTime) existing.ResetTime();
            return existing;
        }

        StatusEffect copy = statusEffect.Clone();
        copy.Setup(m_character);
        m_statusEffects.Add(copy);
        return copy;
    }

    public StatusEffect? AddStatusEffect(int nameHash, bool resetTime = false, int itemLevel = 0, float skillLevel = 0f)
    {
        StatusEffect? se = ObjectDB.instance != null ? ObjectDB.instance.GetStatusEffect(nameHash) : null;
        return se == null ? null : AddStatusEffect(se, resetTime, itemLevel, skillLevel);
    }

    public bool RemoveStatusEffect(int nameHash, bool quiet = false) => m_statusEffects.RemoveAll(se => se.NameHash() == nameHash) > 0;

    public StatusEffect? GetStatusEffect(int nameHash) => m_statusEffects.FirstOrDefault(se => se.NameHash() == nameHash);

    public void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
    {
        foreach (StatusEffect se in m_statusEffects) se.ModifyAttack(skill, ref hitData);
    }

    public void Update(float dt)
    {
        foreach (StatusEffect se in m_statusEffects.ToList()) se.UpdateStatusEffect(dt);
        m_statusEffects.RemoveAll(se => se.IsDone());
    }
}

public class StatusEffect : ScriptableObject
{
    public string m_name = "";
    public Sprite? m_icon;
    public float m_ttl;
    protected float m_time;
    protected Character? m_character;

    public int NameHash() => name.GetStableHashCode();
    public void ResetTime() => m_time = 0f;
    public float GetRemaningTime() => m_ttl - m_time;
    public bool IsDone() => m_ttl > 0f && m_time > m_ttl;

    public StatusEffect Clone() => (StatusEffect)MemberwiseClone();

    public virtual void Setup(Character character) => m_character = character;

    public virtual void UpdateStatusEffect(float dt) => m_time += dt;

    public virtual void ModifyAttack(Skills.SkillType skill, ref HitData hitData) { }
}

/// <summary>Health over time in equal ticks, and an attack damage multiplier for one skill or all.</summary>
public class SE_Stats : StatusEffect
{
    public float m_healthOverTime;
    public float m_healthOverTimeDuration;
    public float m_healthOverTimeInterval = 5f;
    public Skills.SkillType m_modifyAttackSkill;
    public float m_damageModifier = 1f;
    private float m_healthOverTimeTimer;
    private int m_healthOverTimeTicks;
    private float m_healthPerTick;

    public override void Setup(Character character)
    {
        base.Setup(character);
        float duration = m_healthOverTimeDuration > 0f ? m_healthOverTimeDuration : m_ttl;
        if (m_healthOverTime == 0f || m_healthOverTimeInterval <= 0f || duration <= 0f) return;
        m_healthOverTimeTicks = Mathf.Max(1, (int)(duration / m_healthOverTimeInterval + 0.001f));
        m_healthPerTick = m_healthOverTime / m_healthOverTimeTicks;
        m_healthOverTimeTimer = 0f;
    }

    public override void UpdateStatusEffect(float dt)
    {
        base.UpdateStatusEffect(dt);
        m_healthOverTimeTimer += dt;
        while (m_healthOverTimeTicks > 0 && m_healthOverTimeTimer >= m_healthOverTimeInterval)
        {
            m_healthOverTimeTimer -= m_healthOverTimeInterval;
            m_healthOverTimeTicks--;
            if (m_healthPerTick > 0f) m_character!.Heal(m_healthPerTick);
            else m_character!.Damage(new HitData { m_damage = { m_damage = -m_healthPerTick } });
        }
    }

    public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
    {
        if (m_modifyAttackSkill == Skills.SkillType.All || m_modifyAttackSkill == skill) hitData.m_damage.Modify(m_damageModifier);
    }
}

/// <summary>Items in slots, in slot order; same items stack up to their stack size.</summary>
public class Inventory
{
    private readonly List<ItemDrop.ItemData> m_inventory = new();
    private readonly int m_slots;

    public Inventory(string name, int w, int h) => m_slots = w * h;

    public List<ItemDrop.ItemData> GetAllItems() => m_inventory;

    public bool ContainsItem(ItemDrop.ItemData item) => m_inventory.Contains(item);

    /// <summary>
    /// Changed has an empty body, so no weight recalculation or change notification follows
    /// inventory edits, unlike the game.
    /// </summary>
    public void Changed(bool updateWeight, bool updateGui) { }

    private IEnumerable<ItemDrop.ItemData> StacksOf(ItemDrop.ItemData item) =>
        m_inventory.Where(i => i.m_shared.m_name == item.m_shared.m_name && i.m_quality == item.m_quality);

    private int FreeSpaceFor(ItemDrop.ItemData item) =>
        StacksOf(item).Sum(i => i.m_shared.m_maxStackSize - i.m_stack)
        + (m_slots - m_inventory.Count) * item.m_shared.m_maxStackSize;

    public bool CanAddItem(ItemDrop.ItemData item, int stack = -1) => FreeSpaceFor(item) >= (stack < 0 ? item.m_stack : stack);

    public bool AddItem(ItemDrop.ItemData item)
    {
        if (!CanAddItem(item)) return false;
        int left = item.m_stack;
        foreach (ItemDrop.ItemData i in StacksOf(item))
        {
            int moved = Mathf.Min(left, i.m_shared.m_maxStackSize - i.m_stack);
            i.m_stack += moved;
            left -= moved;
        }

        while (left > 0)
        {
            ItemDrop.ItemData stack = item.Clone();
            stack.m_stack = Mathf.Min(left, item.m_shared.m_maxStackSize);
            left -= stack.m_stack;
            m_inventory.Add(stack);
        }

        return true;
    }

    /// <summary>Adds n of the item prefab with this name, as picking it up would.</summary>
    public bool AddItem(string name, int stack)
    {
        GameObject? prefab = ObjectDB.instance.GetItemPrefab(name);
        if (prefab == null) return false;
        ItemDrop.ItemData item = prefab.GetComponent<ItemDrop>()!.m_itemData.Clone();
        item.m_stack = stack;
        item.m_durability = item.GetMaxDurability();
        return AddItem(item);
    }

    public void RemoveItem(ItemDrop.ItemData item, int amount)
    {
        item.m_stack -= amount;
        if (item.m_stack <= 0) m_inventory.Remove(item);
    }
}
