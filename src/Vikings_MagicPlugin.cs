/*
 * Bootstraps the plugin once per process. It sets up ServerSync, binds the settings through
 * BindConfig, registers the codex slot and all item and effect registrations, applies Harmony
 * patches and routes audio. It then saves the config and starts a file watcher. BindConfig needs
 * SetupServerSync to have run first, and saving is suspended while binding so the file is written
 * once at the end. File changes are debounced: each watcher event refreshes a timestamp, and one
 * coroutine waits for a quiet period before reloading, retrying on I/O errors. Update forwards
 * per-frame work to the healing effect and the radius marker, and OnDestroy tears down the watcher
 * and shared resources.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using ServerSync;

namespace Vikings_Magic
{
    /// <summary>
    /// The soft dependency loads this plugin after AzuExtendedPlayerInventory when that mod is
    /// installed, without requiring it. The slot is added only if AzuEpiApi reports the mod as
    /// loaded.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    [BepInDependency("Azumatt.AzuExtendedPlayerInventory", BepInDependency.DependencyFlags.SoftDependency)]
    public class Vikings_MagicPlugin : BaseUnityPlugin
    {
        internal const string ModName = "Vikings_Magic";
        internal const string ModVersion = "1.2.1";
        internal const string Author = "caldebex";
        private const string ModGUID = "caldebex.Vikings_Magic";
        private const string CodexSlotName = "$vm_slot_codex";
        /// <summary>
        /// Static, so a second plugin instance in the same process skips everything in Awake except
        /// localization.
        /// </summary>
        private static bool _bootstrapped;

        /// <summary>
        /// Harmony instance keyed by the GUID. PatchAll later applies every [HarmonyPatch] class in
        /// this assembly, nested ones included.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);

        /// <summary>
        /// Bound with synchronizedSetting false, so each client keeps its own value. The value is
        /// read only here at startup, which is why the description asks for a restart.
        /// </summary>
        internal void InitializeCodexSlot()
        {
            ConfigEntry<bool> enableCodexSlot = BindConfig("02 - Codex Slot", "EnableCodexSlot", true, "Show the Codex slot in AzuExtendedPlayerInventory. Codex items can still be equipped without it. Requires restart.", false);
            if (enableCodexSlot.Value && AzuEpiApi.IsLoaded())
            {
                // The slot getter resolves the tracked codex for each player, and IsCodexItem
                // limits what the slot accepts.
                AzuEpiApi.AddSlot(CodexSlotName, p => CodexSlot.GetEquippedCodex(p), CodexSlot.IsCodexItem, -1);
            }
        }

        /// <summary>
        /// Tag object carried on the lock entry's description. Configuration-manager UIs that read
        /// a Browsable field by name will hide that entry.
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            public bool? Browsable = false;
        }

        /// <summary>
        /// Both fields are assigned in SetupServerSync. The null! only silences nullable warnings
        /// until then, so ConfigSync really is null before that call.
        /// </summary>
        private static ConfigEntry<bool> _serverConfigLocked = null!;
        private static ConfigSync ConfigSync = null!;

        private void SetupServerSync()
        {
            // Current and minimum version are both this plugin's version and ModRequired is set,
            // so ServerSync expects connecting peers to run this exact version.
            ConfigSync = new ConfigSync(this.Info.Metadata.GUID)
            {
                DisplayName = this.Info.Metadata.Name,
                CurrentVersion = this.Info.Metadata.Version.ToString(),
                MinimumRequiredVersion = this.Info.Metadata.Version.ToString(),
                ModRequired = true
            };

            // Bound directly rather than through BindConfig, then registered as the locking entry.
            // With the default true, the server's synced values take precedence.
            _serverConfigLocked = Config.Bind(
                "01 - General",
                "LockConfiguration",
                true,
                new ConfigDescription(
                    "If true, the server locks synchronized configs.",
                    null,
                    new ConfigurationManagerAttributes { Browsable = false }));

            ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
        }

        /// <summary>
        /// Appends a synced or not-synced marker to the description, binds the entry, and always
        /// registers it with ServerSync. synchronizedSetting only decides whether the server's
        /// value applies. Example: description "X" with the default flag becomes "X [Synced with
        /// Server]".
        /// </summary>
        internal ConfigEntry<T> BindConfig<T>(
            string group,
            string name,
            T value,
            ConfigDescription description,
            bool synchronizedSetting = true)
        {
            var syncInfo =
                synchronizedSetting
                    ? " [Synced with Server]"
                    : " [Not Synced with Server]";

            ConfigDescription syncingDescription =
                new ConfigDescription(
                    description.Description + syncInfo,
                    description.AcceptableValues,
                    description.Tags
                );

            ConfigEntry<T> configEntry = Config.Bind(
                group,
                name,
                value,
                syncingDescription);

            // Checked after Config.Bind, so an early call still leaves the entry in the config
            // file before throwing.
            if (ConfigSync == null)
                throw new System.InvalidOperationException("ServerSync has not been initialized.");

            SyncedConfigEntry<T> syncedConfig = ConfigSync.AddConfigEntry(configEntry);
            syncedConfig.SynchronizedConfig = synchronizedSetting;

            return configEntry;
        }

        /// <summary>
        /// Wraps a plain string into a ConfigDescription with no acceptable values or tags.
        /// </summary>
        internal ConfigEntry<T> BindConfig<T>(
            string group,
            string name,
            T value,
            string description,
            bool synchronizedSetting = true)
            => BindConfig(
                group,
                name,
                value,
                new ConfigDescription(description),
                synchronizedSetting);

        private System.IO.FileSystemWatcher? _configWatcher;
        /// <summary>
        /// _lastCfgWrite holds the Stopwatch timestamp of the latest change event, and
        /// _reloadScheduled marks a running reload coroutine. _watcherReady gates both the event
        /// handler and the coroutine, so clearing it stops pending work.
        /// </summary>
        private long _lastCfgWrite;
        private bool _reloadScheduled;
        private bool _watcherReady;

        /// <summary>
        /// Disposes any previous watcher first, so repeated calls leave exactly one watcher.
        /// </summary>
        private void SetupConfigWatcher()
        {
            try
            {
                _watcherReady = false;
                _configWatcher?.Dispose();

                // Watches only this plugin's config file. SynchronizingObject marshals events onto
                // the main thread, so the handler can start coroutines and touch fields without
                // locks.
                _configWatcher = new System.IO.FileSystemWatcher(System.IO.Path.GetDirectoryName(Config.ConfigFilePath), System.IO.Path.GetFileName(Config.ConfigFilePath))
                {
                    IncludeSubdirectories = false,
                    NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.Size | System.IO.NotifyFilters.LastWrite,
                    SynchronizingObject = ThreadingHelper.SynchronizingObject
                };
                _configWatcher.Changed += OnConfigFileChanged;
                _configWatcher.Created += OnConfigFileChanged;
                // Renamed uses a different delegate type, so a lambda forwards its args, which
                // derive from FileSystemEventArgs. Editors that save by renaming a temp file still
                // trigger a reload.
                _configWatcher.Renamed += (sender, args) => OnConfigFileChanged(sender, args);
                _configWatcher.Error += (_, args) => Logger.LogWarning($"Configuration watcher failed: {args.GetException()}");
                // Set before events are enabled so the first notifications are not dropped by the
                // handler's guard.
                _watcherReady = true;
                _configWatcher.EnableRaisingEvents = true;
            }
            catch (System.Exception error)
            {
                // On any setup failure the watcher is discarded and the mod runs without automatic
                // reload.
                _watcherReady = false;
                _configWatcher?.Dispose();
                _configWatcher = null;
                Logger.LogWarning($"Automatic configuration reload is unavailable: {error}");
            }
        }

        /// <summary>
        /// Each event pushes the quiet-period deadline forward. Only the first event while no
        /// reload is scheduled starts the coroutine, so a burst of writes yields one reload.
        /// </summary>
        private void OnConfigFileChanged(object sender, System.IO.FileSystemEventArgs args)
        {
            if (!_watcherReady)
                return;

            _lastCfgWrite = System.Diagnostics.Stopwatch.GetTimestamp();
            if (_reloadScheduled)
                return;

            _reloadScheduled = true;
            StartCoroutine(ReloadConfigAfterQuietPeriod());
        }

        /// <summary>
        /// Waits until 0.75 s pass with no new event, then reloads, for up to three attempts.
        /// Example: events at 0 s and 0.5 s give a reload at about 1.25 s. If that throws an
        /// IOException, the timestamp is reset and the next attempt waits another 0.75 s.
        /// </summary>
        private System.Collections.IEnumerator ReloadConfigAfterQuietPeriod()
        {
            try
            {
                for (int attempt = 0; attempt < 3 && _watcherReady; attempt++)
                {
                    while (_watcherReady && (System.Diagnostics.Stopwatch.GetTimestamp() - _lastCfgWrite) / (double)System.Diagnostics.Stopwatch.Frequency < 0.75)
                        yield return null;
                    if (!_watcherReady)
                        yield break;
                    // In a network session on a machine that is not the server, the file is not
                    // reloaded here.
                    if (ZNet.instance != null && !ZNet.instance.IsServer())
                        yield break;

                    // Saving is suspended during Reload so that setting the reloaded values does
                    // not write the file back and raise another change event. The previous setting
                    // is restored in finally.
                    bool saveOnSet = Config.SaveOnConfigSet;
                    bool retry = false;
                    try
                    {
                        Config.SaveOnConfigSet = false;
                        Config.Reload();
                    }
                    catch (System.IO.IOException error)
                    {
                        // An IOException is treated as the file still being written and is
                        // retried. Any other exception is logged and ends the coroutine, because
                        // retry stays false.
                        retry = true;
                        if (attempt == 2)
                            Logger.LogWarning($"Configuration could not be read after 3 attempts: {error}");
                    }
                    catch (System.Exception error)
                    {
                        Logger.LogError($"Configuration reload failed: {error}");
                    }
                    finally
                    {
                        Config.SaveOnConfigSet = saveOnSet;
                    }

                    if (!retry)
                        yield break;
                    _lastCfgWrite = System.Diagnostics.Stopwatch.GetTimestamp();
                }
            }
            finally
            {
                // Cleared on every exit from the iterator so a later change can schedule a new
                // reload.
                _reloadScheduled = false;
            }
        }

        /// <summary>
        /// Localization loads on every Awake; everything after the static guard runs once per
        /// process.
        /// </summary>
        private void Awake()
        {
            LocalizationManager.Localizer.Load();

            if (_bootstrapped)
                return;
            _bootstrapped = true;

            // Suspending saves makes the many Bind calls below cost one Save. The finally restores
            // the flag even if a registration throws, though Save and the watcher are then
            // skipped.
            bool saveOnSet = Config.SaveOnConfigSet;
            Config.SaveOnConfigSet = false;

            try
            {
                // Must come first: BindConfig throws while ConfigSync is unset, and every bind
                // below goes through it.
                SetupServerSync();
                BindStaffSecondaryCooldown();
                BindHealingBooksCooldown();
                BindBookHealEffects();
                BindHealerSetCooldownMultiplier();
                BindHealerArmorEquipCooldown();

                InitializeCodexSlot();
                HealerArmorEquipCooldownTooltip.Register();

                WorkBenchRegistrations.Register();
                StaffRegistrations.Register();
                OrbRegistrations.Register();
                GameObjectRegistrations.Register();
                WandRegistrations.Register();
                ArmorRegistrations.Register();
                FoodRegistrations.Register();
                BottleWaterRegistrations.Register();
                BookHealRegistrations.Register();
                ArmorHealerRegistrations.Register();
                CodexRegistrations.Register();

                // Patching runs after all registrations, and AzuUtilityExclusivityCompat receives
                // the same Harmony instance.
                _harmony.PatchAll();
                AzuUtilityExclusivityCompat.Apply(_harmony, Logger);
                // Registers the asset bundle and reroutes its audio; it returns early in batch
                // mode.
                AudioMixerFix.Initialize();
            }
            finally
            {
                Config.SaveOnConfigSet = saveOnSet;
            }

            // Writes all defaults once, before the watcher exists, so this save cannot trigger a
            // reload.
            Config.Save();
            SetupConfigWatcher();
        }
        private void BindStaffSecondaryCooldown()
        {
            // Stores the entry objects rather than their values, so readers of these fields see
            // later reloads and server-synced values.
            StaffSecondaryCooldown.Enabled = BindConfig("03 - Staffs Secondary Attack Cooldown", "Enable", true, "Enable global cooldown for staffs secondary attack.");
            StaffSecondaryCooldown.CooldownSeconds = BindConfig("03 - Staffs Secondary Attack Cooldown", "CooldownSeconds", 30f, "Global cooldown seconds for staffs secondary attack.");
        }

        private void BindHealingBooksCooldown()
        {
            HealingBooksCooldown.Enabled = BindConfig("04 - Books Healing Cooldown", "Books Enable", true, "Enables the global cooldown for healing book attacks.");
            HealingBooksCooldown.CooldownSeconds = BindConfig("04 - Books Healing Cooldown", "Books Cooldown Seconds", 300f, "Global cooldown time, in seconds, for healing books.");
        }

        private void BindBookHealEffects()
        {
            // Per-book defaults are TTL, total heal, tick interval and radius. For example,
            // book_heal_01 lasts 15 s and heals 45 in total.
            BindBookHealEffect("book_heal_01", 15f, 45f, 1f, 10f);
            BindBookHealEffect("book_heal_02", 10f, 70f, 1f, 10f);
            BindBookHealEffect("book_heal_03", 5f, 120f, 1f, 10f);
        }

        private void BindBookHealEffect(string book, float ttl, float healTotal, float healInterval, float radius)
        {
            // The config group uses the plain book id, while the effect is keyed by "RDM_" plus
            // the id, e.g. RDM_book_heal_01.
            string group = "04 - Book Healing Effect - " + book;
            BookHealEffect.SetBookConfig(
                "RDM_" + book,
                BindConfig(group, "TTL", ttl, "Total duration of the effect."),
                BindConfig(group, "Heal_Total", healTotal, "Total healing distributed over TTL / Heal_Interval."),
                BindConfig(group, "Heal_Interval", healInterval, "Time of each healing tick. Minimum value is 0.1."),
                BindConfig(group, "Radius", radius, "Healing area radius in meters. Also sets the ground marker shown while the book is equipped. Minimum value is 0.5."),
                BindConfig(group, "Show_Radius_Marker", true, "Shows a ground circle with the healing radius while the book is equipped."));
        }

        private void BindHealerSetCooldownMultiplier()
        {
            HealingBooksCooldown.HealerSetCooldownMultiplier = BindConfig(
                "05 - Healer Set",
                "Cooldown Multiplier",
                0.05f,
                "Cooldown multiplier for healing books when any Healer set effect is active. Example: 0.25 = Reduces 75% cooldown.");
        }

        private void BindHealerArmorEquipCooldown()
        {
            HealerArmorEquipCooldown.Enabled = BindConfig(
                "05 - Healer Set Equip Cooldown",
                "Enable",
                true,
                "Enable cooldown to re-equip set pieces after removing any piece.");
            HealerArmorEquipCooldown.CooldownSeconds = BindConfig(
                "05 - Healer Set Equip Cooldown",
                "CooldownSeconds",
                300f,
                "Cooldown seconds (global) after removing any piece.");
        }

        /// <summary>
        /// Runs every frame on the plugin object.
        /// </summary>
        private void Update()
        {
            BookHealEffect.ApplyPending();
            HealRadiusMarker.Tick();
        }

        /// <summary>
        /// Clearing _watcherReady before disposal makes any queued event return early and ends a
        /// running reload coroutine at its next check.
        /// </summary>
        private void OnDestroy()
        {
            CooldownCore.DisposeTemplates();
            HealRadiusMarker.Dispose();
            _watcherReady = false;
            if (_configWatcher is not null)
            {
                _configWatcher.EnableRaisingEvents = false;
                _configWatcher.Dispose();
                _configWatcher = null;
            }
            _reloadScheduled = false;
        }
    }
}
