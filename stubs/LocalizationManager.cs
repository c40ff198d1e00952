// Small working replacement for the LocalizationManager library (no registry serves it): Load
// remembers the calling plug-in and, whenever the game sets up its language (after the plug-ins
// load), adds the plug-in's embedded translation "translations/<language>.yml" (plain "key: text"
// lines) to Localization, fills in the placeholders ("{name}" replaced by a config entry's value,
// updated when the entry changes) and raises OnLocalizationComplete.
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx.Configuration;
using HarmonyLib;

namespace LocalizationManager
{
    public static class Localizer
    {
        private static readonly List<Assembly> Plugins = new();
        private static readonly Dictionary<string, string> Texts = new();
        private static readonly Dictionary<string, Dictionary<string, Func<string>>> Placeholders = new();
        private static string _language = "English";

        public static event Action? OnLocalizationComplete;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Load()
        {
            Assembly plugin = Assembly.GetCallingAssembly();
            if (!Plugins.Contains(plugin)) Plugins.Add(plugin);
            if (Plugins.Count == 1)
                new Harmony("org.bepinex.helpers.LocalizationManager").Patch(
                    AccessTools.Method(typeof(Localization), nameof(Localization.SetupLanguage)),
                    postfix: new HarmonyMethod(typeof(Localizer), nameof(LoadLocalization)));
        }

        private static void LoadLocalization(Localization __instance, string language)
        {
            _language = language;
            Texts.Clear();
            foreach (Assembly plugin in Plugins)
            {
                // A language file, when found, is used alone, so keys it lacks are not filled in
                // from English, whereas the library loads English first and lays the chosen
                // language over it.
                string? resource = plugin.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith($"translations.{language}.yml", StringComparison.Ordinal))
                    ?? plugin.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith("translations.English.yml", StringComparison.Ordinal));
                if (resource == null) continue;
                using var reader = new StreamReader(plugin.GetManifestResourceStream(resource)!);
                // Each line is split at its first colon, so YAML features such as multi-line
                // values or escape sequences are not read, unlike the library, which parses the
                // file as YAML.
                foreach (string line in reader.ReadToEnd().Split('\n'))
                {
                    int colon = line.IndexOf(':');
                    if (colon <= 0 || line.TrimStart().StartsWith('#')) continue;
                    Texts[line[..colon].Trim()] = line[(colon + 1)..].Trim().Trim('"');
                }
            }
            foreach (string key in Texts.Keys) UpdatePlaceholderText(__instance, key);
            OnLocalizationComplete?.Invoke();
        }

        private static void UpdatePlaceholderText(Localization localization, string key)
        {
            if (!Texts.TryGetValue(key, out string? text)) return;
            if (Placeholders.TryGetValue(key, out Dictionary<string, Func<string>>? placeholders))
                foreach (KeyValuePair<string, Func<string>> placeholder in placeholders)
                    text = text.Replace("{" + placeholder.Key + "}", placeholder.Value());
            localization.AddWord(key, text);
        }

        public static void AddPlaceholder<T>(string key, string placeholder, ConfigEntry<T> config, Func<T, string>? convertConfigValue = null)
        {
            convertConfigValue ??= value => value!.ToString()!;
            if (!Placeholders.TryGetValue(key, out Dictionary<string, Func<string>>? placeholders))
                Placeholders[key] = placeholders = new Dictionary<string, Func<string>>();
            placeholders[placeholder] = () => convertConfigValue(config.Value);
            config.SettingChanged += (_, _) => UpdatePlaceholderText(Localization.instance, key);
            UpdatePlaceholderText(Localization.instance, key);
        }
    }
}
