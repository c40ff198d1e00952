// Stand-in for BepInEx (the host that loads the plug-in, not rebuilt): the plug-in base class with
// its metadata, config file and logger, the main-thread synchronizing object, and a ConfigFile that
// really writes and reads its .cfg file (sections, keys, descriptions, Reload, SaveOnConfigSet,
// SettingChanged).
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        /// <summary>
        /// The arguments are dropped; in BepInEx the chainloader reads a plug-in's dependencies to
        /// order loading and to skip a plug-in whose hard dependency is missing, so this stub
        /// neither orders nor skips plug-ins.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; } = null!;
    }

    public static class Paths
    {
        /// <summary>The folder BepInEx keeps plug-in config files in; the host sets it.</summary>
        public static string ConfigPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "BepInEx", "config");
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>()!;
            Info = new PluginInfo { Metadata = metadata };
            Directory.CreateDirectory(Paths.ConfigPath);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"), false, metadata);
            Logger = new ManualLogSource(metadata.Name);
        }

        public PluginInfo Info { get; }
        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }
    }

    public static class ThreadingHelper
    {
        /// <summary>Runs delegates from other threads on the main thread at the next frame.</summary>
        public static ISynchronizeInvoke SynchronizingObject { get; } = new MainThread();

        private sealed class MainThread : ISynchronizeInvoke
        {
            public bool InvokeRequired => Environment.CurrentManagedThreadId != Engine.MainThreadId;

            /// <summary>
            /// BepInEx returns an IAsyncResult that completes once the delegate has run on the main
            /// thread; this stub returns an already completed task at once, before Engine.Post has
            /// run the delegate.
            /// </summary>
            public IAsyncResult BeginInvoke(Delegate method, object?[]? args)
            {
                Engine.Post(() => method.DynamicInvoke(args));
                return System.Threading.Tasks.Task.CompletedTask;
            }

            /// <summary>
            /// In BepInEx EndInvoke waits for the queued call and gives its return value, and
            /// Invoke from another thread goes through the main thread; here EndInvoke gives null
            /// at once and Invoke runs the delegate on the calling thread.
            /// </summary>
            public object? EndInvoke(IAsyncResult result) => null;
            public object? Invoke(Delegate method, object?[]? args) => method.DynamicInvoke(args);
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;
        public string SourceName { get; }

        public void LogInfo(object data) => Write("Info   ", data);
        public void LogWarning(object data) => Write("Warning", data);
        public void LogError(object data) => Write("Error  ", data);

        private void Write(string level, object data) => Console.WriteLine($"[{level}:{SourceName,10}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigDefinition
    {
        public ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }

        public string Section { get; }
        public string Key { get; }
        public override string ToString() => $"{Section}.{Key}";
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase? acceptableValues = null, params object[] tags)
        {
            Description = description;
            AcceptableValues = acceptableValues;
            Tags = tags;
        }

        public string Description { get; }
        public AcceptableValueBase? AcceptableValues { get; }
        public object[] Tags { get; }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile file, ConfigDefinition definition, Type type, object defaultValue, ConfigDescription description)
        {
            ConfigFile = file;
            Definition = definition;
            SettingType = type;
            DefaultValue = defaultValue;
            Description = description;
        }

        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public abstract object BoxedValue { get; set; }

        public event EventHandler? SettingChanged;

        public string GetSerializedValue() => Convert.ToString(BoxedValue, CultureInfo.InvariantCulture)!.ToLowerInvariantIfBool(SettingType);

        public void SetSerializedValue(string value)
        {
            try
            {
                BoxedValue = SettingType.IsEnum
                    ? Enum.Parse(SettingType, value.Trim(), true)
                    : Convert.ChangeType(value.Trim(), SettingType, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException)
            {
                Console.WriteLine($"[Warning:   BepInEx] Config value of setting \"{Definition}\" could not be parsed and will be ignored: {value}");
            }
        }

        protected void OnSettingChanged()
        {
            SettingChanged?.Invoke(this, EventArgs.Empty);
            ConfigFile.OnSettingChanged(this);
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T _value;

        internal ConfigEntry(ConfigFile file, ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(file, definition, typeof(T), defaultValue!, description) => _value = defaultValue;

        public T Value
        {
            get => _value;
            set
            {
                if (Description.AcceptableValues != null) value = (T)Description.AcceptableValues.Clamp(value!);
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                OnSettingChanged();
            }
        }

        public override object BoxedValue { get => _value!; set => Value = (T)value; }
    }

    /// <summary>
    /// A plug-in's .cfg file: "[Section]" headers, "## description" and "# Setting type" /
    /// "# Default value" comments, then "Key = value". Values read from the file before an entry is
    /// bound are kept and given to the entry when it is bound.
    /// </summary>
    public class ConfigFile
    {
        private readonly Dictionary<(string, string), ConfigEntryBase> _entries = new();
        private readonly Dictionary<(string, string), string> _orphans = new();
        private readonly BepInPlugin? _owner;

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin? ownerMetadata = null)
        {
            ConfigFilePath = configPath;
            _owner = ownerMetadata;
            if (File.Exists(configPath)) Reload();
            else if (saveOnInit) Save();
        }

        public string ConfigFilePath { get; }
        public bool SaveOnConfigSet { get; set; } = true;
        public event EventHandler<SettingChangedEventArgs>? SettingChanged;

        public IEnumerable<ConfigEntryBase> Entries => _entries.Values;

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription? configDescription = null)
        {
            if (_entries.TryGetValue((section, key), out ConfigEntryBase? existing)) return (ConfigEntry<T>)existing;
            var entry = new ConfigEntry<T>(this, new ConfigDefinition(section, key), defaultValue, configDescription ?? new ConfigDescription(""));
            _entries[(section, key)] = entry;
            if (_orphans.Remove((section, key), out string? stored)) entry.SetSerializedValue(stored);
            if (SaveOnConfigSet) Save();
            return entry;
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            Bind(section, key, defaultValue, new ConfigDescription(description));

        /// <summary>Reads the file again; an entry whose value differs raises SettingChanged.</summary>
        public void Reload()
        {
            string? section = null;
            foreach (string raw in File.ReadAllLines(ConfigFilePath))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith('#')) continue;
                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    section = line[1..^1];
                    continue;
                }

                int eq = line.IndexOf('=');
                if (section == null || eq < 0) continue;
                (string, string) id = (section, line[..eq].Trim());
                string value = line[(eq + 1)..].Trim();
                if (_entries.TryGetValue(id, out ConfigEntryBase? entry)) entry.SetSerializedValue(value);
                else _orphans[id] = value;
            }
        }

        public void Save()
        {
            var text = new StringBuilder();
            if (_owner != null)
            {
                text.AppendLine($"## Settings file was created by plugin {_owner.Name} v{_owner.Version}");
                text.AppendLine($"## Plugin GUID: {_owner.GUID}");
            }

            foreach (IGrouping<string, ConfigEntryBase> group in _entries.Values.GroupBy(e => e.Definition.Section).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                text.AppendLine().AppendLine($"[{group.Key}]");
                foreach (ConfigEntryBase entry in group)
                {
                    // BepInEx also writes a line listing the acceptable values for a setting that
                    // has them; this stub leaves it out, though the Value setter still clamps.
                    text.AppendLine().AppendLine($"## {entry.Description.Description}");
                    text.AppendLine($"# Setting type: {entry.SettingType.Name}");
                    text.AppendLine($"# Default value: {Convert.ToString(entry.DefaultValue, CultureInfo.InvariantCulture)!.ToLowerInvariantIfBool(entry.SettingType)}");
                    text.AppendLine($"{entry.Definition.Key} = {entry.GetSerializedValue()}");
                }
            }

            foreach (KeyValuePair<(string, string), string> orphan in _orphans)
                text.AppendLine().AppendLine($"[{orphan.Key.Item1}]").AppendLine($"{orphan.Key.Item2} = {orphan.Value}");

            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath)!);
            File.WriteAllText(ConfigFilePath, text.ToString());
        }

        internal void OnSettingChanged(ConfigEntryBase entry)
        {
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(entry));
            if (SaveOnConfigSet) Save();
        }
    }

    public sealed class SettingChangedEventArgs : EventArgs
    {
        public SettingChangedEventArgs(ConfigEntryBase changedSetting) => ChangedSetting = changedSetting;
        public ConfigEntryBase ChangedSetting { get; }
    }

    internal static class BoolText
    {
        /// <summary>BepInEx writes booleans as "true"/"false".</summary>
        internal static string ToLowerInvariantIfBool(this string text, Type type) => type == typeof(bool) ? text.ToLowerInvariant() : text;
    }
}
