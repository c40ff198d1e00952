// Small working replacement for the ServerSync library (no registry serves it): config entries are
// registered with a ConfigSync; when the server's copy of a setting arrives (ReceiveFromServer
// stands in for the network message), this machine stops being the source of truth, and while the
// locking entry is on, every synchronized entry takes the server's value and local edits revert.
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;

namespace ServerSync
{
    public abstract class OwnConfigEntryBase
    {
        public abstract ConfigEntryBase BaseConfig { get; }
        public bool SynchronizedConfig = true;
        internal string? ServerValue;
        internal string? LocalValue;
    }

    public class SyncedConfigEntry<T> : OwnConfigEntryBase
    {
        public readonly ConfigEntry<T> SourceConfig;
        public SyncedConfigEntry(ConfigEntry<T> sourceConfig) => SourceConfig = sourceConfig;
        public override ConfigEntryBase BaseConfig => SourceConfig;
    }

    public class ConfigSync
    {
        private static readonly List<ConfigSync> Instances = new();
        private readonly List<OwnConfigEntryBase> _entries = new();
        private OwnConfigEntryBase? _lockedConfig;
        private bool _applying;

        public readonly string Name;
        public string? DisplayName;
        /// <summary>
        /// The version fields and ModRequired are only stored; no version check is made, whereas
        /// the library compares versions when a peer connects and can refuse a mismatched one.
        /// </summary>
        public string? CurrentVersion;
        public string? MinimumRequiredVersion;
        public bool ModRequired;

        public ConfigSync(string name)
        {
            Name = name;
            Instances.Add(this);
        }

        public bool IsSourceOfTruth { get; private set; } = true;

        public bool IsLocked => _lockedConfig != null && Convert.ToInt32(_lockedConfig.BaseConfig.BoxedValue) != 0;

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            var entry = new SyncedConfigEntry<T>(configEntry);
            _entries.Add(entry);
            configEntry.SettingChanged += (_, _) => OnLocalChange(entry);
            return entry;
        }

        public OwnConfigEntryBase AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible
        {
            _lockedConfig = AddConfigEntry(lockingConfig);
            return _lockedConfig;
        }

        /// <summary>The server's copy of one setting arriving at this machine.</summary>
        public static void ReceiveFromServer(string section, string key, string value)
        {
            foreach (ConfigSync sync in Instances)
            {
                OwnConfigEntryBase? entry = sync._entries.FirstOrDefault(e => e.BaseConfig.Definition.Section == section && e.BaseConfig.Definition.Key == key);
                if (entry == null) continue;
                sync.IsSourceOfTruth = false;
                entry.ServerValue = value;
                sync.Apply();
            }
        }

        private bool TakesServerValue(OwnConfigEntryBase entry) =>
            !IsSourceOfTruth && entry.ServerValue != null && (entry == _lockedConfig || (entry.SynchronizedConfig && IsLocked));

        private void OnLocalChange(OwnConfigEntryBase entry)
        {
            if (_applying || !TakesServerValue(entry)) return;
            entry.LocalValue = entry.BaseConfig.GetSerializedValue();
            Apply();
        }

        private void Apply()
        {
            _applying = true;
            try
            {
                foreach (OwnConfigEntryBase entry in _entries.OrderBy(e => e != _lockedConfig))
                {
                    ConfigFile file = entry.BaseConfig.ConfigFile;
                    bool saveOnSet = file.SaveOnConfigSet;
                    file.SaveOnConfigSet = false;
                    if (TakesServerValue(entry))
                    {
                        entry.LocalValue ??= entry.BaseConfig.GetSerializedValue();
                        entry.BaseConfig.SetSerializedValue(entry.ServerValue!);
                    }
                    else if (entry.LocalValue != null)
                    {
                        entry.BaseConfig.SetSerializedValue(entry.LocalValue);
                        entry.LocalValue = null;
                    }
                    file.SaveOnConfigSet = saveOnSet;
                }
            }
            finally
            {
                _applying = false;
            }
        }
    }
}
