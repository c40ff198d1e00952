// Stand-in for Unity's asset bundle loading (no art is made): a bundle shipped as an embedded text
// file in the plug-in, one line per component, "<asset> <Component> key=value ...". Each asset
// becomes a blank placeholder: a GameObject holding only the gameplay fields that the data gives,
// a status effect, or a blank sprite. Items get "$item_<prefab>" names and a blank icon.
#nullable enable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public partial class AssetBundle
    {
        private static readonly List<AssetBundle> Loaded = new();

        public static AssetBundle[] GetAllLoadedAssetBundles() => Loaded.ToArray();

        /// <summary>
        /// The bundle "file" that a plug-in ships as the embedded resource "...{folder}.{file}",
        /// loaded once; null when no loaded assembly holds it.
        /// </summary>
        internal static AssetBundle? LoadEmbedded(string file, string folder)
        {
            // Unity refuses to load a bundle whose files are already loaded and gives null; this
            // stub instead hands back the bundle it read earlier under the same file name.
            AssetBundle? bundle = Loaded.FirstOrDefault(b => b.name == file);
            if (bundle != null) return bundle;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                string? resource = assembly.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith($".{folder}.{file}", StringComparison.Ordinal));
                if (resource == null) continue;
                using var reader = new StreamReader(assembly.GetManifestResourceStream(resource)!);
                bundle = Read(file, reader.ReadToEnd());
                Loaded.Add(bundle);
                return bundle;
            }
            return null;
        }

        private static AssetBundle Read(string file, string text)
        {
            var bundle = new AssetBundle { name = file };
            var mixer = new AudioMixer(file, "SFX");
            List<string[]> lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith('#'))
                .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToList();

            foreach (string[] line in lines.Where(l => !bundle.Assets.ContainsKey(l[0])))
                bundle.Assets[line[0]] = line.Length > 1 && line[1] == "SE_Stats" ? new SE_Stats { name = line[0] }
                    : line.Length > 1 && line[1] == "Sprite" ? new Sprite { name = line[0] }
                    : new GameObject(line[0]);

            foreach (string[] line in lines.Where(l => l.Length > 1))
            {
                Dictionary<string, string> v = line.Skip(2).Select(kv => kv.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1]);
                float F(string key, float fallback) => v.TryGetValue(key, out string? s) ? float.Parse(s, CultureInfo.InvariantCulture) : fallback;
                T? Ref<T>(string key) where T : Object => v.TryGetValue(key, out string? s) ? (T)bundle.Assets[s] : null;
                T Add<T>() where T : Component, new()
                {
                    var c = new T();
                    c.Attach((GameObject)bundle.Assets[line[0]]);
                    return c;
                }

                switch (line[1])
                {
                    case "SE_Stats":
                        var se = (SE_Stats)bundle.Assets[line[0]];
                        se.m_name = "$" + (line[0].StartsWith("SE_") ? line[0] : "se_" + line[0]).ToLowerInvariant();
                        se.m_ttl = F("ttl", 0f);
                        break;
                    case "ItemDrop":
                        ItemDrop.ItemData.SharedData s = Add<ItemDrop>().m_itemData.m_shared;
                        s.m_name = "$item_" + line[0];
                        s.m_description = s.m_name + "_description";
                        s.m_icons = new[] { new Sprite { name = line[0] } };
                        s.m_itemType = Enum.Parse<ItemDrop.ItemData.ItemType>(v["type"]);
                        s.m_maxStackSize = (int)F("stack", 1);
                        s.m_weight = F("weight", 1f);
                        if (v.TryGetValue("skill", out string? skill)) s.m_skillType = Enum.Parse<Skills.SkillType>(skill);
                        s.m_attack.m_attackProjectile = Ref<GameObject>("attack");
                        s.m_secondaryAttack.m_attackProjectile = Ref<GameObject>("secondary");
                        s.m_attackStatusEffect = Ref<StatusEffect>("attackEffect");
                        s.m_equipStatusEffect = Ref<StatusEffect>("equipEffect");
                        s.m_setStatusEffect = Ref<StatusEffect>("setEffect");
                        s.m_setName = v.GetValueOrDefault("setName", "");
                        s.m_setSize = (int)F("setSize", 0);
                        break;
                    case "Aoe":
                        Aoe aoe = Add<Aoe>();
                        aoe.m_radius = F("radius", 4f);
                        aoe.m_damage.m_damage = F("damage", 0f);
                        aoe.m_hitOwner = v.GetValueOrDefault("hitOwner") == "true";
                        break;
                    case "Projectile":
                        Add<Projectile>().m_damage.m_damage = F("damage", 0f);
                        break;
                    case "AudioSource":
                        Add<AudioSource>().outputAudioMixerGroup = mixer.FindMatchingGroups("SFX")[0];
                        break;
                    case "CircleProjector":
                        Add<CircleProjector>();
                        break;
                    case "Piece":
                        Add<Piece>();
                        break;
                    case "CraftingStation":
                        Add<CraftingStation>().m_name = "$piece_" + line[0];
                        break;
                }
            }
            return bundle;
        }
    }
}
