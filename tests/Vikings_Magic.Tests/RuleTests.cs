// The rules, branches and error paths that the jobs rest on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using Xunit;
using static Vikings_Magic.Tests.Game;

namespace Vikings_Magic.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Custom-data keys for the staff secondary cooldown: last use, duration, and the status
        /// effect that shows it.
        /// </summary>
        private const string Last = "vmagic_cd_staff_secondary_last", Duration = "vmagic_cd_staff_secondary_duration", Se = "SE_VMAGIC_CD_STAFF_SECONDARY";
        /// <summary>
        /// Seconds from DateTime ticks, the same scale as the stored last-use times.
        /// </summary>
        private static double Now => DateTime.UtcNow.Ticks / 10000000.0;
        /// <summary>
        /// The invariant culture keeps a dot as the decimal mark whatever the machine's locale.
        /// </summary>
        private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

        [Fact]
        public void Cooldown_data_that_is_missing_malformed_or_spent_clears_the_cooldown()
        {
            Player player = Fresh();
            // With no stored data, there is no cooldown.
            Assert.False(CooldownCore.IsOnCooldown(player, Last, Duration, Se, out _));

            // The four cases are an unparsable time, a NaN duration, a zero duration, and a use 40
            // s ago with a 30 s duration, which has run out.
            foreach ((string last, string duration) in new[] { ("soon", "30"), (Text(Now), "NaN"), (Text(Now), "0"), (Text(Now - 40), "30") })
            {
                player.m_customData[Last] = last;
                player.m_customData[Last + "_utc"] = "1";
                player.m_customData[Duration] = duration;
                // The effect is shown before each check to prove the check removes it.
                CooldownCore.ApplyStatusEffect(player, Se, "$se_cooldown_global_staff", null, 30f);
                Assert.False(CooldownCore.IsOnCooldown(player, Last, Duration, Se, out float remaining));
                Assert.Equal(0f, remaining);
                // Clearing removes every key, the "_utc" marker included.
                Assert.Empty(player.m_customData);
                Assert.False(Has(Se));
            }
        }

        [Fact]
        public void Cooldown_times_are_wall_clock_with_utc_marker_and_legacy_game_time_is_converted()
        {
            Player player = Fresh();
            player.m_customData[Last] = Text(Now - 10);
            player.m_customData[Last + "_utc"] = "1";
            player.m_customData[Duration] = "30";
            Assert.True(CooldownCore.IsOnCooldown(player, Last, Duration, Se, out float remaining));
            // Used 10 s ago with 30 s to run: about 20 s remain, with the range allowing for the
            // time the test takes.
            Assert.InRange(remaining, 19.5f, 20.1f);

            // Without the marker, the stored 100 is read as game time. At net time 130 with a 60 s
            // duration, 30 s remain.
            player.m_customData.Remove(Last + "_utc");
            ZNet.instance!.m_netTime = 130;
            player.m_customData[Last] = "100";
            player.m_customData[Duration] = "60";
            Assert.True(CooldownCore.IsOnCooldown(player, Last, Duration, Se, out remaining));
            Assert.InRange(remaining, 29.5f, 30.1f);
            // The marker is written back, so the value is from then on treated as wall clock.
            Assert.Equal("1", player.m_customData[Last + "_utc"]);

            // A last use 1000 s in the future still gives about 30 s, so remaining time stays
            // within the duration.
            player.m_customData[Last] = Text(Now + 1000);
            Assert.True(CooldownCore.IsOnCooldown(player, Last, Duration, Se, out remaining));
            Assert.InRange(remaining, 29.5f, 30.1f);
        }

        [Fact]
        public void A_running_cooldown_is_shown_again_when_the_player_spawns()
        {
            Player player = Fresh();
            CooldownCore.RegisterUse(player, Last, Duration, 30f);
            CooldownCore.RegisterUse(player, "vmagic_cd_healing_books_last", "vmagic_cd_healing_books_duration", 60f);
            CooldownCore.RegisterUse(player, "vmagic_cd_healer_armor_equip_global_last", "vmagic_cd_healer_armor_equip_global_duration", 90f);
            // OnSpawned brings back the status effect of each of the three running cooldowns.
            player.OnSpawned(false);
            Assert.True(Has(Se) && Has("SE_VMAGIC_CD_HEALING_BOOKS") && Has("SE_VMAGIC_CD_HEALER_ARMOR_EQUIP_GLOBAL"));
            // The books effect shows the stored 60 s, less the time elapsed.
            Assert.InRange(player.GetSEMan().GetStatusEffect("SE_VMAGIC_CD_HEALING_BOOKS".GetStableHashCode())!.GetRemaningTime(), 59f, 60f);
        }

        [Fact]
        public void Config_reload_retries_while_the_file_is_locked_and_is_skipped_on_a_client()
        {
            string original = File.ReadAllText(ConfigFilePath);
            try
            {
                File.WriteAllText(ConfigFilePath, original.Replace("Books Cooldown Seconds = 300", "Books Cooldown Seconds = 99"));
                // An exclusive FileStream keeps the file unreadable for 1.1 s, and the value stays
                // 300 meanwhile.
                using (new FileStream(ConfigFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Host.Wait(1.1f);
                Assert.Equal(300f, HealingBooksCooldown.CooldownSeconds.Value);
                // Once the lock is released, a later attempt loads 99.
                Host.Wait(1.2f);
                Assert.Equal(99f, HealingBooksCooldown.CooldownSeconds.Value);

                // As a client the host ignores the edit, and the value stays 99.
                ZNet.instance!.m_isServer = false;
                File.WriteAllText(ConfigFilePath, original.Replace("Books Cooldown Seconds = 300", "Books Cooldown Seconds = 77"));
                Host.Wait(1.5f);
                Assert.Equal(99f, HealingBooksCooldown.CooldownSeconds.Value);
            }
            finally
            {
                // The server flag is restored before the file, so the restoring reload is applied.
                ZNet.instance!.m_isServer = true;
                File.WriteAllText(ConfigFilePath, original);
                Host.Wait(1.5f);
            }
            Assert.Equal(300f, HealingBooksCooldown.CooldownSeconds.Value);
        }

        [Fact]
        public void Book_heal_settings_are_clamped_before_they_reach_the_book()
        {
            // Looks up a setting of the book_heal_03 section by key.
            BepInEx.Configuration.ConfigEntryBase Setting(string key) =>
                Host.Plugin.Config.Entries.Single(e => e.Definition.Section == "04 - Book Healing Effect - book_heal_03" && e.Definition.Key == key);
            var (radius, ttl, interval) = (Setting("Radius"), Setting("TTL"), Setting("Heal_Interval"));
            ItemDrop.ItemData.SharedData book = ObjectDB.instance.GetItemPrefab("RDM_book_heal_03")!.GetComponent<ItemDrop>()!.m_itemData.m_shared;
            try
            {
                // The settings are applied at the next frame. A radius of 0.2 is raised to 0.5,
                // and the test lists the other values derived from TTL 10 and interval 3.
                radius.BoxedValue = 0.2f;
                ttl.BoxedValue = 10f;
                interval.BoxedValue = 3f;
                Engine.Frame(0f);
                Assert.Equal(0.5f, book.m_attack.m_attackProjectile!.GetComponent<Aoe>()!.m_radius);
                var heal = (SE_Stats)book.m_attackStatusEffect!;
                Assert.Equal((10f, 120f, 10f), (heal.m_ttl, heal.m_healthOverTime, heal.m_healthOverTimeDuration));
                Assert.Equal(10f / 3f, heal.m_healthOverTimeInterval, 4);

                // The test expects a TTL of 0.01 and an interval of 50 both to end as 0.1, and a
                // NaN radius to end as 10.
                ttl.BoxedValue = 0.01f;
                interval.BoxedValue = 50f;
                radius.BoxedValue = float.NaN;
                Engine.Frame(0f);
                Assert.Equal((0.1f, 0.1f), (heal.m_ttl, heal.m_healthOverTimeInterval));
                Assert.Equal(10f, book.m_attack.m_attackProjectile!.GetComponent<Aoe>()!.m_radius);
            }
            finally
            {
                // These are the values the other tests rely on, applied by one more frame.
                radius.BoxedValue = 10f;
                ttl.BoxedValue = 5f;
                interval.BoxedValue = 1f;
                Engine.Frame(0f);
            }
        }

        [Fact]
        public void A_bottle_is_not_filled_on_dry_land_outside_the_listed_biomes_or_twice_in_a_quarter_second()
        {
            Player player = Fresh();
            ItemDrop.ItemData empty = Give("RDM_water_bootle_empty");
            // Fresh left the player on dry ground, so nothing fills here. Swamp water below does
            // not fill either.
            player.UseItem(player.GetInventory(), empty, true);
            Host.Run("stand Swamp inwater");
            player.UseItem(player.GetInventory(), empty, true);
            Assert.Equal("RDM_water_bootle_empty", player.GetInventory().GetAllItems().Single().m_dropPrefab!.name);

            Host.Run("stand BlackForest inwater");
            player.UseItem(player.GetInventory(), empty, true);
            ItemDrop.ItemData second = Give("RDM_water_bootle_empty");
            // The second bottle, used in the same instant as the first, stays empty.
            player.UseItem(player.GetInventory(), second, true);
            Assert.Equal(new[] { "RDM_water_bootle_full", "RDM_water_bootle_empty" }, player.GetInventory().GetAllItems().Select(i => i.m_dropPrefab!.name));
            // After 0.3 s it fills.
            Engine.Frame(0.3f);
            player.UseItem(player.GetInventory(), second, true);
            Assert.Equal("RDM_water_bootle_full", player.GetInventory().GetAllItems()[1].m_dropPrefab!.name);
        }

        [Fact]
        public void A_stack_of_empties_larger_than_a_full_stack_is_split()
        {
            Player player = Fresh();
            Host.Run("stand Plains inwater");
            ItemDrop.ItemData empty = Give("RDM_water_bootle_empty", 15);
            // With 15 empties, 10 fill and 5 stay empty in their own stack.
            player.UseItem(player.GetInventory(), empty, true);
            Assert.Equal(new[] { ("RDM_water_bootle_empty", 5), ("RDM_water_bootle_full", 10) },
                player.GetInventory().GetAllItems().Select(i => (i.m_dropPrefab!.name, i.m_stack)));
        }

        [Fact]
        public void The_codex_slot_takes_only_codices_and_keeps_the_codex_beside_a_utility_item()
        {
            Player player = Fresh();
            var slot = AzuExtendedPlayerInventory.API.GetSlots().Single(s => s.Name == "$vm_slot_codex");
            ItemDrop.ItemData belt = Give("BeltStrength");
            // IsValid rejects a utility belt and accepts a codex.
            Assert.False(slot.IsValid(belt));

            ItemDrop.ItemData codex = Give("RDM_codex_fire_01");
            Assert.True(slot.IsValid(codex));
            Assert.True(player.EquipItem(codex));
            // The belt and the codex are worn together, so the codex does not take the utility
            // slot.
            Assert.True(player.EquipItem(belt));
            Assert.True(player.IsItemEquiped(codex) && player.IsItemEquiped(belt));
            Assert.Same(codex, slot.GetItem(player));

            ItemDrop.ItemData other = Give("RDM_codex_ice_01");
            // A second codex replaces the first in the slot.
            Assert.True(player.EquipItem(other));
            Assert.False(player.IsItemEquiped(codex));
            Assert.Same(other, slot.GetItem(player));
        }

        /// <summary>
        /// A prefix patch on AddSlot counts its calls. Its void return lets the real method run as
        /// well.
        /// </summary>
        private static int _addSlotCalls;
        private static void CountAddSlot() => _addSlotCalls++;

        [Fact]
        public void The_codex_slot_setting_turned_off_adds_no_slot()
        {
            var enabled = (BepInEx.Configuration.ConfigEntry<bool>)Host.Plugin.Config.Entries.Single(e => e.Definition.Key == "EnableCodexSlot");
            // A separate Harmony id lets finally remove only this test's patch.
            var harmony = new Harmony("tests.codexslot");
            harmony.Patch(AccessTools.Method(typeof(AzuExtendedPlayerInventory.API), nameof(AzuExtendedPlayerInventory.API.AddSlot)),
                prefix: new HarmonyMethod(typeof(RuleTests), nameof(CountAddSlot)));
            try
            {
                _addSlotCalls = 0;
                // With the setting off, initialization adds no slot. Turned on, it adds exactly
                // one.
                enabled.Value = false;
                Host.Plugin.InitializeCodexSlot();
                Assert.Equal(0, _addSlotCalls);
                enabled.Value = true;
                Host.Plugin.InitializeCodexSlot();
                Assert.Equal(1, _addSlotCalls);
            }
            finally
            {
                harmony.UnpatchAll("tests.codexslot");
                // The setting is restored in finally for the other codex-slot tests.
                enabled.Value = true;
            }
        }
    }
}
