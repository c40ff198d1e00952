// The host's part, and no more: BepInEx's (a config folder, the plug-in's GameObject, frames,
// OnDestroy at exit) and the game's (AudioMan, ZNetScene, ObjectDB with the vanilla items the
// recipes name, a local Player), then one command a line, as a player acts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;

namespace Example
{
    public class GameHost
    {
        /// <summary>
        /// Split on single spaces, so every name becomes one Material item prefab in ObjectDB,
        /// stacking to 50 (see Item).
        /// </summary>
        private static readonly string[] VanillaItems =
        ("AncientSeed AskHide BarleyFlour BlackCore BlackMetal Blackwood Bloodbag Blueberries BoneFragments Bronze Carapace Carrot " +
         "CelestialFeather CharredBone ChickenEgg Cloudberry Crystal Dandelion DeerHide Eitr ElderBark Entrails Feathers FineWood " +
         "FlametalNew Flint FreezeGland GemstoneRed GoblinTotem GreydwarfEye Guck HardAntler Iron JuteRed LeatherScraps LinenThread " +
         "LoxPelt Mandible Mushroom MushroomYellow Onion Ooze Raspberry RawMeat Resin Root RoundLog ScaleHide ShieldCore Silver " +
         "SurtlingCore Thistle Thunderstone Tin TrollHide TrophyCultist TrophyCultist_Hildir TrophyDvergr TrophyFrostTroll " +
         "TrophyGoblinBruteBrosBrute TrophyGoblinBruteBrosShaman TrophyGreydwarfShaman TrophySGolem TrophySkeletonHildir Turnip " +
         "WolfClaw WolfFang WolfMeat WolfPelt Wood YggdrasilWood YmirRemains").Split(' ');

        /// <summary>
        /// Set only through Start's ??=, so a second Start returns the first host and ignores its
        /// configPath.
        /// </summary>
        public static GameHost? Current { get; private set; }
        public Vikings_Magic.Vikings_MagicPlugin Plugin { get; }
        public Player Player { get; }
        /// <summary>
        /// Kept so Quit can destroy the magic plug-in's object at exit, after the player.
        /// </summary>
        private readonly GameObject _pluginObject;

        /// <summary>Starts the game and the plug-in once per process, with the config in configPath.</summary>
        public static GameHost Start(string configPath) => Current ??= new GameHost(configPath);

        private GameHost(string configPath)
        {
            // Must be set before any plug-in is constructed, because BaseUnityPlugin's constructor
            // builds its ConfigFile path from Paths.ConfigPath at that moment.
            Paths.ConfigPath = configPath;
            Application.isBatchMode = false;
            // The extended-inventory plug-in is added ahead of the magic plug-in, so its API can
            // already report loaded when the later plug-in sets itself up.
            Load<AzuExtendedPlayerInventory.AzuExtendedPlayerInventoryPlugin>(new GameObject("AzuExtendedPlayerInventory"));
            _pluginObject = new GameObject("BepInEx_Manager");
            Plugin = Load<Vikings_Magic.Vikings_MagicPlugin>(_pluginObject);
            // Read only for the getter's side effect; the value is discarded.
            _ = Localization.instance;

            new GameObject("ZNet").AddComponent<ZNet>();
            new ZRoutedRpc(true);
            new ZDOMan();
            new GameObject("ZoneSystem").AddComponent<ZoneSystem>();
            new GameObject("AudioMan").AddComponent<AudioMan>();
            // Both crafting stations go into the scene's prefab list before it activates, so
            // recipes and pieces that name a workbench or cauldron can find them.
            StartScene("ZNetScene", (ZNetScene scene) => scene.m_prefabs.AddRange(new[] { Station("piece_workbench"), Station("piece_cauldron") }));
            StartScene("ObjectDB", (ObjectDB db) =>
            {
                db.m_items.AddRange(VanillaItems.Select(n => Item(n, ItemDrop.ItemData.ItemType.Material)));
                // Ranks 0 through 6 inclusive give 7 ranks, each with an armor and a weapon
                // upgrader: 14 material items.
                for (int rank = 0; rank <= 6; rank++)
                    db.m_items.AddRange(new[] { Item($"Upgrader{rank}Armor", ItemDrop.ItemData.ItemType.Material), Item($"Upgrader{rank}Weapon", ItemDrop.ItemData.ItemType.Material) });
                db.m_items.Add(Item("BeltStrength", ItemDrop.ItemData.ItemType.Utility));
                // Five damage-over-time effects, each lasting 10 s and taking 10 health every 1 s;
                // "Burning" is named "$se_burning".
                db.m_StatusEffects.AddRange(new[] { "Burning", "Poison", "Cold", "Freezing", "Frost" }
                    .Select(n => new SE_Stats { name = n, m_name = "$se_" + n.ToLowerInvariant(), m_ttl = 10f, m_healthOverTime = -10f, m_healthOverTimeInterval = 1f }));
                // A 60 s effect multiplying damage by 1.5 for every skill.
                db.m_StatusEffects.Add(new SE_Stats { name = "DamageBuff", m_name = "$se_damagebuff", m_ttl = 60f, m_modifyAttackSkill = Skills.SkillType.All, m_damageModifier = 1.5f });
            });
            new GameObject("Game").AddComponent<Game>();

            var playerObject = new GameObject("Player");
            // The player stays inactive while its components are added, so under Unity's rules its
            // start-up runs only once all of them exist.
            playerObject.SetActive(false);
            playerObject.AddComponent<ZNetView>();
            playerObject.AddComponent<Collider>();
            Player = playerObject.AddComponent<Player>();
            playerObject.SetActive(true);
            Player.SetLocalPlayer();
            Player.OnSpawned(false);
            // One frame lets the freshly spawned player and the plug-ins run their first update
            // before any command.
            Engine.Frame();
        }

        private static T Load<T>(GameObject go) where T : BaseUnityPlugin, new()
        {
            // The ! assumes T carries BepInPlugin; for the inventory plug-in this prints "[Info
            // :   BepInEx] Loading [AzuExtendedPlayerInventory 1.0.0]".
            var info = (BepInPlugin)Attribute.GetCustomAttribute(typeof(T), typeof(BepInPlugin))!;
            Console.WriteLine($"[Info   :   BepInEx] Loading [{info.Name} {info.Version}]");
            return go.AddComponent<T>();
        }

        private static void StartScene<T>(string name, Action<T> fill) where T : MonoBehaviour, new()
        {
            var go = new GameObject(name);
            // Added while inactive so fill can populate the component's lists before the
            // component's start-up sees them.
            go.SetActive(false);
            fill(go.AddComponent<T>());
            go.SetActive(true);
        }

        private static GameObject Station(string name)
        {
            var go = new GameObject(name);
            // The slice drops the "piece_" prefix and the name gets "$piece_" back, so
            // "piece_workbench" is named "$piece_workbench"; a name shorter than the prefix
            // throws.
            go.AddComponent<CraftingStation>().m_name = "$piece_" + name["piece_".Length..];
            return go;
        }

        private static GameObject Item(string name, ItemDrop.ItemData.ItemType type)
        {
            var go = new GameObject(name);
            ItemDrop.ItemData.SharedData shared = go.AddComponent<ItemDrop>().m_itemData.m_shared;
            shared.m_name = "$item_" + name.ToLowerInvariant();
            shared.m_itemType = type;
            // "BlackMetal" gives "$item_blackmetal" stacking to 50; a Utility item such as
            // BeltStrength stacks to 1.
            shared.m_maxStackSize = type == ItemDrop.ItemData.ItemType.Material ? 50 : 1;
            return go;
        }

        /// <summary>Lets real time pass while frames keep running.</summary>
        public void Wait(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // do-while runs at least one frame even for zero or negative seconds; with 20 ms
            // sleeps Wait(0.05) checks at about 0.02, 0.04 and 0.06 s, so it runs three frames, or
            // fewer if a sleep overshoots.
            do
            {
                System.Threading.Thread.Sleep(20);
                Engine.Frame();
            } while (clock.Elapsed.TotalSeconds < seconds);
        }

        public void Quit()
        {
            // The player goes first, then the plug-in object.
            Engine.Destroy(Player.gameObject);
            Engine.Destroy(_pluginObject);
        }

        private ItemDrop.ItemData? Find(string prefab) =>
            Player.GetInventory().GetAllItems().FirstOrDefault(i => i.m_dropPrefab != null && i.m_dropPrefab.name == prefab);

        private static string L(string text) => Localization.instance.Localize(text);

        /// <summary>Runs one command and returns what the game shows.</summary>
        public string Run(string line)
        {
            // Empty entries are dropped, so extra spaces between words do not matter; a blank line
            // returns "" without running a frame.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            // Looked up for any command with a second word, even ones that do not use it; a
            // missing second word on commands that read a[1] throws IndexOutOfRangeException.
            ItemDrop.ItemData? item = a.Length > 1 ? Find(a[1]) : null;
            // Count, float and enum parse failures surface as FormatException or
            // ArgumentException; "server" takes its value as the last word, so "server
            // General/Cost 5" sets General/Cost to 5.
            string result = a[0] switch
            {
                "give" => Player.GetInventory().AddItem(a[1], a.Length > 2 ? int.Parse(a[2]) : 1) ? $"added {a[1]}" : $"cannot add {a[1]}",
                "equip" => item == null ? $"no {a[1]} in inventory" : Player.EquipItem(item) && Player.IsItemEquiped(item) ? $"equipped {a[1]}" : $"cannot equip {a[1]}",
                "unequip" => item == null ? $"no {a[1]} in inventory" : Unequip(item),
                "attack" => Attack(a.Length > 1 && a[1] == "secondary"),
                "use" => item == null ? $"no {a[1]} in inventory" : Use(item),
                "stand" => Stand(Enum.Parse<Heightmap.Biome>(a[1], true), a.Length > 2 && a[2] == "inwater"),
                "hit" => Hit(a[1]),
                "effect" => Player.GetSEMan().AddStatusEffect(a[1].GetStableHashCode(), true) is { } se ? $"status effect {L(se.m_name)} added" : $"no status effect {a[1]}",
                "status" => Status(),
                "recipes" => Recipes(),
                "translate" => L("$" + a[1].TrimStart('$')),
                "config" => string.Join("\n", Plugin.Config.Entries.Select(e => $"[{e.Definition.Section}] {e.Definition.Key} = {e.GetSerializedValue()}")),
                "server" => Server(string.Join(' ', a[1..^1]), a[^1]),
                "wait" => Waited(float.Parse(a[1], CultureInfo.InvariantCulture)),
                _ => $"unknown command {a[0]}"
            };
            // Runs one frame after every command so its effects are processed before the result is
            // read back by the next one.
            Engine.Frame();
            return result;
        }

        private string Unequip(ItemDrop.ItemData item)
        {
            Player.UnequipItem(item);
            // Reports from the equipped state afterwards, because UnequipItem may leave the item
            // equipped.
            return Player.IsItemEquiped(item) ? $"{item.m_dropPrefab!.name} stays equipped" : $"unequipped {item.m_dropPrefab!.name}";
        }

        private string Attack(bool secondary)
        {
            // Snapshots every live behaviour so that anything the attack spawns can be found by
            // difference.
            HashSet<object> before = Resources.FindObjectsOfTypeAll<MonoBehaviour>().ToHashSet<object>();
            if (!Player.StartAttack(null!, secondary)) return "attack refused";
            // Only new Aoe and Projectile behaviours produce a line; other new behaviours map to
            // null and are dropped by OfType<string>. Damage prints with at most one decimal, so
            // 12.34 shows as "12.3".
            IEnumerable<string> spawned = Resources.FindObjectsOfTypeAll<MonoBehaviour>().Where(b => !before.Contains(b)).Select(b => b switch
            {
                Aoe aoe => $"{aoe.gameObject.name}: area radius {aoe.m_radius:0.#}, damage {aoe.m_damage.GetTotalDamage():0.#}",
                Projectile p => $"{p.gameObject.name}: projectile damage {p.m_damage.GetTotalDamage():0.#}",
                _ => null
            }).OfType<string>();
            // The first line names the attack kind, even when nothing was spawned.
            return string.Join("\n", new[] { (secondary ? "secondary" : "primary") + " attack" }.Concat(spawned));
        }

        private string Use(ItemDrop.ItemData item)
        {
            Player.UseItem(Player.GetInventory(), item, true);
            // Reports "used" whatever UseItem did.
            return "used " + item.m_dropPrefab!.name;
        }

        private string Stand(Heightmap.Biome biome, bool inWater)
        {
            ZoneSystem zones = ZoneSystem.instance!;
            Vector3 point = Player.transform.position;
            // With a water level of 30, standing in water puts the player at 29 over ground at 28;
            // on dry land the player and the ground are both at 32.
            point.y = inWater ? zones.m_waterLevel - 1f : zones.m_waterLevel + 2f;
            zones.SetZone(point, biome, inWater ? zones.m_waterLevel - 2f : point.y);
            Player.transform.position = point;
            return $"standing {(inWater ? "in water" : "on dry land")} in {biome}";
        }

        private string Hit(string prefab)
        {
            GameObject? area = ZNetScene.instance.GetPrefab(prefab);
            if (area == null || area.GetComponent<Aoe>() == null) return $"no area prefab {prefab}";
            // The prefab must exist in the scene and carry an Aoe; the copy is placed at the
            // player and handed the player in Setup.
            Aoe aoe = UnityEngine.Object.Instantiate(area, Player.transform.position, Quaternion.identity).GetComponent<Aoe>()!;
            aoe.Setup(Player, Vector3.zero, 0f, null, null, null);
            // Hits are checked at once instead of waiting for a frame, so the result of "status"
            // right after already shows them.
            aoe.CheckHits();
            return $"{prefab} hits the player";
        }

        private string Waited(float seconds)
        {
            Wait(seconds);
            return $"waited {seconds:0.##} s";
        }

        /// <summary>"server &lt;section&gt;/&lt;key&gt; &lt;value&gt;": the server's copy of a synced setting arrives.</summary>
        private string Server(string setting, string value)
        {
            // Split at the last '/', so "A/B/Key" gives section "A/B" and key "Key"; a setting
            // without '/' throws ArgumentOutOfRangeException.
            string section = setting[..setting.LastIndexOf('/')], key = setting[(setting.LastIndexOf('/') + 1)..];
            ServerSync.ConfigSync.ReceiveFromServer(section, key, value);
            // Looked up after the server value was applied, so the reply shows what the entry
            // holds now, not just what was sent.
            ConfigEntryBase? entry = Plugin.Config.Entries.FirstOrDefault(e => e.Definition.Section == section && e.Definition.Key == key);
            return entry == null ? $"no setting [{section}] {key}" : $"server sent [{section}] {key} = {value}; now {entry.GetSerializedValue()}";
        }

        private string Status()
        {
            // Lines come in a fixed order: health, then effects, cooldowns, items and slots.
            var lines = new List<string> { $"health {Player.GetHealth():0.#}/{Player.GetMaxHealth():0}" };
            lines.AddRange(Player.GetSEMan().GetStatusEffects().Select(se =>
                $"effect {L(se.m_name)}" + (se.m_ttl > 0f ? $" {se.GetRemaningTime():0.#} s left" : "")));
            // A custom data key "vmagic_cd_x_duration" is listed as cooldown "x"; keys without
            // both affixes are skipped.
            lines.AddRange(Player.m_customData.Where(kv => kv.Key.StartsWith("vmagic_cd_") && kv.Key.EndsWith("_duration"))
                .Select(kv => $"cooldown {kv.Key["vmagic_cd_".Length..^"_duration".Length]} {kv.Value} s"));
            lines.AddRange(Player.GetInventory().GetAllItems().Select(i =>
                $"item {i.m_dropPrefab?.name} x{i.m_stack}{(i.m_equipped ? " (equipped)" : "")}"));
            lines.AddRange(AzuExtendedPlayerInventory.API.GetSlots().Select(s =>
                $"slot {L(s.Name)}: {s.GetItem(Player)?.m_dropPrefab?.name ?? "empty"}"));
            return string.Join("\n", lines);
        }

        /// <summary>
        /// A requirement reads like "Wood 5 (+2/level) [upgrader]"; the per-level part appears only
        /// when above zero.
        /// </summary>
        private static string Costs(IEnumerable<Piece.Requirement> resources) => string.Join(", ", resources.Select(r =>
            $"{r.m_resItem.gameObject.name} {r.m_amount}" + (r.m_amountPerLevel > 0 ? $" (+{r.m_amountPerLevel}/level)" : "") + (r.m_upgraderResource ? " [upgrader]" : "")));

        private static string Recipes()
        {
            // A recipe with no crafting station is shown as made at "inventory".
            IEnumerable<string> recipes = ObjectDB.instance.m_recipes.Select(r =>
                $"recipe {r.m_item.gameObject.name} x{r.m_amount} at {(r.m_craftingStation != null ? r.m_craftingStation.gameObject.name : "inventory")} level {r.m_minStationLevel}: {Costs(r.m_resources)}");
            // Pieces come only from scene prefabs that have a Piece component, and are listed
            // after all recipes.
            IEnumerable<string> pieces = ZNetScene.instance.m_prefabs.Select(p => p.GetComponent<Piece>()).OfType<Piece>().Select(p =>
                $"piece {p.gameObject.name} [{p.m_category}] near {(p.m_craftingStation != null ? p.m_craftingStation.gameObject.name : "nothing")}: {Costs(p.m_resources)}");
            return string.Join("\n", recipes.Concat(pieces));
        }
    }
}
