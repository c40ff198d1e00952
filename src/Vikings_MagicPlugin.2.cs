/*
 * BepInEx entry point. Awake runs once: it creates ServerSync, binds settings with batched saving,
 * passes them to the cooldown and book classes, registers content, applies Harmony patches, then
 * writes the config file once and starts watching it. File changes are merged into one coroutine
 * that waits for 0.75 s without further changes. It reloads unless a network session exists on a
 * non-server, and retries up to three times on IOException.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using ServerSync;

namespace Vikings_Magic
{
    /// <summary>
    /// A soft dependency lets the plugin load without the inventory mod; slot registration checks
    /// AzuEpiApi.IsLoaded before using it.
    /// </summary>
    [BepInDependency("Azumatt.AzuExtendedPlayerInventory", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    public class Vikings_MagicPlugin : BaseUnityPlugin
    {
        private const string CodexSlotName = "$vm_slot_codex";

        /// <summary>
        /// Nullable because it is assigned only inside InitializeCodexSlot.
        /// </summary>
        internal static ConfigEntry<bool>? CE_CodexSlot_Enabled;

        internal const string ModName = "Vikings_Magic";
        internal const string ModVersion = "1.1.8";
        internal const string Author = "caldebex";
        private const string ModGUID = Author + "." + ModName;

        /// <summary>
        /// A static guard, so a second Awake neither rebinds settings nor repatches. Localization
        /// loading runs before the guard on every Awake.
        /// </summary>
        private static bool _bootstrapped = false;

        internal static ConfigEntry<bool> StaffsSecondary_Enable;
        internal static ConfigEntry<float> StaffsSecondary_CooldownSeconds;

        internal static ConfigEntry<bool> Books_Enable;               // habilito global
        internal static ConfigEntry<float> Books_CooldownSeconds;     // CD global para curas

        internal static ConfigEntry<float> BookHeal01_TTL;
        internal static ConfigEntry<float> BookHeal01_HealTotal;
        internal static ConfigEntry<float> BookHeal01_HealInterval;

        internal static ConfigEntry<float> BookHeal02_TTL;
        internal static ConfigEntry<float> BookHeal02_HealTotal;
        internal static ConfigEntry<float> BookHeal02_HealInterval;

        internal static ConfigEntry<float> BookHeal03_TTL;
        internal static ConfigEntry<float> BookHeal03_HealTotal;
        internal static ConfigEntry<float> BookHeal03_HealInterval;  
        
        internal static ConfigEntry<float> HealerSetCooldownMultiplier;

        internal static ConfigEntry<bool> HealerSetEquip_Enable;
        internal static ConfigEntry<float> HealerSetEquip_CooldownSeconds;   
     
        /// <summary>
        /// The setting is not synced and is read only here, so a change takes effect only after a
        /// restart. When disabled, or when the API is absent, the slot is not shown, but the Codex
        /// patches still run.
        /// </summary>
        internal void InitializeCodexSlot()
        {
            CE_CodexSlot_Enabled = config("02 - Codex Slot", "EnableCodexSlot", true,
                "Show the Codex slot in AzuExtendedPlayerInventory. Codex items can still be equipped without it. Requires restart.", false);

            if (!CE_CodexSlot_Enabled.Value) return;
            if (!AzuEpiApi.IsLoaded()) return;

            AzuEpiApi.AddSlot(
                CodexSlotName,
                p => CodexCustomSlotManager.GetEquippedCodex(p),
                CodexCustomSlotManager.IsCodexItem,
                priority: -1);
        }

        /// <summary>
        /// Order matters: SetupServerSyncAndWatcher must run before any config() call, because
        /// config throws while ConfigSync is null.
        /// </summary>
        private void Awake()
        {
            LocalizationManager.Localizer.Load();
            if (_bootstrapped) return;
            _bootstrapped = true;

            // Saving on each Bind is turned off during binding. The finally block restores the
            // previous value even if a registration throws; in that case the exception propagates,
            // so the save and watcher setup below do not run.
            bool prev = Config.SaveOnConfigSet;
            Config.SaveOnConfigSet = false;
            try
            {
                SetupServerSyncAndWatcher();
                Bind_StaffsSecondaryCooldown();
                Bind_CooldownBooks();
                Bind_BookStatusEffect();        
                Bind_HealerSetCooldownMultiplier();
                Bind_HealerSetEquipCooldown();
                InitializeCodexSlot();
                HealerArmorEquipCooldownTooltip.Register();

                // Scripts
                Registrations_Bench.RegisterBench();
                Registrations_Staffs.RegisterStaffs();
                Registrations_Orbs.RegisterOrbs();
                Registrations_GameObjects.RegisterGameObjects();
                Registrations_Wands.RegisterWands();
                Registrations_Armor.RegisterArmor();
                Registrations_Foods.RegisterFoods();
                Registrations_BottleWater.RegisterBottleWater();
                Registrations_BookHeal.RegisterBookHeal();
                Registrations_ArmorHealer.RegisterArmorHealer();
                Registrations_Codex.RegisterCodex();

                // PatchAll applies every [HarmonyPatch] class in this assembly, including the
                // Codex Humanoid patches, after all content is registered.
                _harmony.PatchAll();
                AzuUtilityExclusivityCompat.Apply(_harmony, Logger);
                ValheimSfxMixerFix.Initialize(this);
            }
            finally
            {
                Config.SaveOnConfigSet = prev;        // restaura
            }

            Config.Save();              // luego da UN único escritura en disco.
            // The watcher is created after the single save, so startup's own write cannot trigger
            // a reload.
            SetupConfigWatcher();
        }

        private void Bind_StaffsSecondaryCooldown()
        {
            StaffsSecondary_Enable = config("03 - Staffs Secondary Attack Cooldown", "Enable", true,
                "Enable global cooldown for staffs secondary attack.");

            StaffsSecondary_CooldownSeconds = config("03 - Staffs Secondary Attack Cooldown", "CooldownSeconds", 30f,
                "Global cooldown seconds for staffs secondary attack.");

            // The entry objects themselves are handed over, not their current values.
            WeaponSecondaryCooldown.CE_Enable = StaffsSecondary_Enable;
            WeaponSecondaryCooldown.CE_Seconds = StaffsSecondary_CooldownSeconds;
        }

        private void Bind_CooldownBooks()
        {
            Books_Enable = config("04 - Books Healing Cooldown", "Books Enable", true,
                "Enables the global cooldown for healing book attacks.");

            Books_CooldownSeconds = config("04 - Books Healing Cooldown", "Books Cooldown Seconds", 300f,
                "Global cooldown time, in seconds, for healing books.");

            // Puente hacia la clase del cooldown
            WeaponPrimaryGlobalCooldown._cfg.Enable = Books_Enable;
            // Books_Enable and Books_CooldownSeconds are stored on the shared cooldown config.
            WeaponPrimaryGlobalCooldown._cfg.CooldownSeconds = Books_CooldownSeconds;

        }
        private void Bind_BookStatusEffect()
        {
            // 01
            BookHeal01_TTL = config("04 - Book Healing Effect - book_heal_01", "TTL", 15f,
                "Total duration of the effect.");

            BookHeal01_HealTotal = config("04 - Book Healing Effect - book_heal_01", "Heal_Total", 45f,
                "Total healing distributed over TTL / Heal_Interval.");

            BookHeal01_HealInterval = config("04 - Book Healing Effect - book_heal_01", "Heal_Interval", 1.0f,
                "Time of each healing tick. Minimum value is 0.1.");

            // Each book's three settings are registered under its prefab name.
            Registrations_BookStatusEffect.SetBookCfg("RDM_book_heal_01", BookHeal01_TTL, BookHeal01_HealTotal, BookHeal01_HealInterval);

            // 02
            BookHeal02_TTL = config("04 - Book Healing Effect - book_heal_02", "TTL", 10f,
                "Total duration of the effect.");

            BookHeal02_HealTotal = config("04 - Book Healing Effect - book_heal_02", "Heal_Total", 70f,
                "Total healing distributed over TTL / Heal_Interval.");

            BookHeal02_HealInterval = config("04 - Book Healing Effect - book_heal_02", "Heal_Interval", 1.0f,
                "Time of each healing tick. Minimum value is 0.1.");

            Registrations_BookStatusEffect.SetBookCfg("RDM_book_heal_02", BookHeal02_TTL, BookHeal02_HealTotal, BookHeal02_HealInterval);

            // 03
            BookHeal03_TTL = config("04 - Book Healing Effect - book_heal_03", "TTL", 5f,
                "Total duration of the effect.");

            BookHeal03_HealTotal = config("04 - Book Healing Effect - book_heal_03", "Heal_Total", 120f,
                "Total healing distributed over TTL / Heal_Interval.");

            BookHeal03_HealInterval = config("04 - Book Healing Effect - book_heal_03", "Heal_Interval", 1.0f,
                "Time of each healing tick. Minimum value is 0.1.");

            Registrations_BookStatusEffect.SetBookCfg("RDM_book_heal_03", BookHeal03_TTL, BookHeal03_HealTotal, BookHeal03_HealInterval);
        }

        private void Bind_HealerSetCooldownMultiplier()
        {
            HealerSetCooldownMultiplier = config("05 - Healer Set", "Cooldown Multiplier", 0.05f,
                "Cooldown multiplier for healing books when any Healer set effect is active. " +
                "Example: 0.25 = Reduces 75% cooldown.");

            // The multiplier goes to the same cooldown config object as the book settings.
            WeaponPrimaryGlobalCooldown._cfg.HealerSetCooldownMultiplier = HealerSetCooldownMultiplier;
        }

        private void Bind_HealerSetEquipCooldown()
        {

            HealerSetEquip_Enable = config("05 - Healer Set Equip Cooldown", "Enable", true,
            "Enable cooldown to re-equip set pieces after removing any piece.");

            HealerSetEquip_CooldownSeconds = config("05 - Healer Set Equip Cooldown", "CooldownSeconds", 300f,
                "Cooldown seconds (global) after removing any piece.");

            // The Healer set equip cooldown entries are given to SetEquipCooldown.
            SetEquipCooldown.CE_Enable = HealerSetEquip_Enable;
            SetEquipCooldown.CE_Seconds = HealerSetEquip_CooldownSeconds;

        }

        private void Update()
        {
            // Runs every frame and calls Registrations_BookStatusEffect.ApplyPending.
            Registrations_BookStatusEffect.ApplyPending();
        }

        private void OnDestroy()
        {
            // Clearing _watcherReady first makes queued file events and a running reload coroutine
            // stop at their next check. Errors while disposing the watcher are ignored.
            MagicCooldowns.DisposeTemplates();
            _watcherReady = false;
            if (_configWatcher is not null)
            {
                try
                {
                    _configWatcher.EnableRaisingEvents = false;
                    _configWatcher.Dispose();
                }
                catch { }
                _configWatcher = null;
            }
            _reloadScheduled = false;
        }

        // ================== ServerSync & Config (detectar cambios) ==================
        internal static ConfigSync? ConfigSync;
        private readonly Harmony _harmony = new(ModGUID);

        /// <summary>
        /// Appends a sync tag to the description, binds the entry, then registers it with
        /// ConfigSync. Passing synchronizedSetting false keeps the entry local.
        /// </summary>
        internal ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
        {
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

            if (ConfigSync == null) throw new InvalidOperationException("ServerSync has not been initialized.");
            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            return configEntry;
        }

        internal ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true) => config(group, name, value, new ConfigDescription(description), synchronizedSetting);

        /// <summary>
        /// Tag object that hides the lock entry (Browsable false) in a configuration manager that
        /// reads this class by name.
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            public bool? Browsable = false;
        }


        public void SetupServerSyncAndWatcher()
        {

            // The minimum required version equals the current version and ModRequired is true, so
            // ServerSync expects clients to run the same version.
            ConfigSync = new ConfigSync(Info.Metadata.GUID)
            {
                DisplayName = Info.Metadata.Name,
                CurrentVersion = Info.Metadata.Version.ToString(),
                MinimumRequiredVersion = Info.Metadata.Version.ToString(),
                ModRequired = true
            };

            // Bound directly with Config.Bind rather than config(), then registered as the locking
            // entry that decides whether the server's synced values are enforced.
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

        private static ConfigEntry<bool>? _serverConfigLocked;

        /* ======================  Watcher de BepInEx  ====================== */
        private FileSystemWatcher? _configWatcher;
        /// <summary>
        /// Stopwatch ticks of the latest file event; the coroutine measures the quiet period from
        /// this.
        /// </summary>
        private long _lastCfgWrite;           // timestamp por Stopwatch
        private bool _reloadScheduled;        // evita más de una recarga en cola
        private bool _watcherReady;

        /// <summary>
        /// Watches only the config file's own name. The synchronizing object routes events through
        /// the BepInEx helper so the handler can start a coroutine. _watcherReady is set before
        /// events are enabled, and any setup failure leaves automatic reload off.
        /// </summary>
        private void SetupConfigWatcher()
        {
            try
            {
                _watcherReady = false;
                _configWatcher?.Dispose();
                _configWatcher = new FileSystemWatcher(
                    Path.GetDirectoryName(Config.ConfigFilePath)!,
                    Path.GetFileName(Config.ConfigFilePath))
                {
                    IncludeSubdirectories = false,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite,
                    SynchronizingObject = BepInEx.ThreadingHelper.SynchronizingObject
                };

                _configWatcher.Changed += OnConfigFileChanged;
                _configWatcher.Created += OnConfigFileChanged;
                // Renamed events use the same handler, so saves that replace the file by renaming
                // also trigger a reload.
                _configWatcher.Renamed += (sender, args) => OnConfigFileChanged(sender, args);
                _configWatcher.Error += (_, args) =>
                    Logger.LogWarning($"Configuration watcher failed: {args.GetException()}");
                _watcherReady = true;
                _configWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                _watcherReady = false;
                _configWatcher?.Dispose();
                _configWatcher = null;
                Logger.LogWarning($"Automatic configuration reload is unavailable: {e}");
            }
        }

        /// <summary>
        /// Each event moves the timestamp forward, extending the quiet wait; only the first event
        /// while no reload is scheduled starts the coroutine.
        /// </summary>
        private void OnConfigFileChanged(object? _, FileSystemEventArgs __)
        {
            if (!_watcherReady) return;
            _lastCfgWrite = Stopwatch.GetTimestamp();
            if (_reloadScheduled) return;

            _reloadScheduled = true;
            // coroutine persistente del plugin
            StartCoroutine(ReloadConfigAfterQuietPeriod());
        }

        /// <summary>
        /// Example: events at 0 s and 0.5 s give a reload near 1.25 s.
        /// </summary>
        private IEnumerator ReloadConfigAfterQuietPeriod()
        {
            try
            {
                // At most three reload attempts, and only while the watcher is active.
                for (int attempt = 0; attempt < 3 && _watcherReady; attempt++)
                {
                    // ------ espera fija de 750 ms sin nuevos cambios ------
                    while (_watcherReady && (Stopwatch.GetTimestamp() - _lastCfgWrite) / (double)Stopwatch.Frequency < 0.75)
                        yield return null;              // espera hasta el próximo frame

                    if (!_watcherReady) break;

                    // ------ solo el servidor re‑lee el archivo ------
                    if (ZNet.instance != null && !ZNet.instance.IsServer()) break;

                    // Automatic saving is turned off during the reload so applying the values does
                    // not write the file back and raise another event.
                    var prev = Config.SaveOnConfigSet;
                    bool retry = false;
                    try
                    {
                        Config.SaveOnConfigSet = false;         // evita escribir de vuelta
                        Config.Reload();                        // recarga el .cfg
                    }
                    catch (IOException e)
                    {
                        // An IOException, such as the file still being locked by its writer, asks
                        // for another attempt; the warning is logged only on the third failure.
                        retry = true;
                        if (attempt == 2)
                            Logger.LogWarning($"Configuration could not be read after 3 attempts: {e}");
                    }
                    catch (Exception e)
                    {
                        Logger.LogError($"Configuration reload failed: {e}");
                    }
                    finally
                    {
                        Config.SaveOnConfigSet = prev;
                    }

                    if (!retry) break;
                    // Resetting the timestamp makes the next attempt wait another full 0.75 s.
                    _lastCfgWrite = Stopwatch.GetTimestamp();
                }
            }
            finally
            {
                // Cleared when the coroutine finishes, so a later file change schedules a new
                // reload.
                _reloadScheduled = false;
            }
        }

    }
}
