// One short test per job of the plug-in, driven as the game drives it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using HarmonyLib;
using ServerSync;
using UnityEngine;
using Xunit;
using static Vikings_Magic.Tests.Game;

namespace Vikings_Magic.Tests
{
    public class JobTests
    {
        [Fact]
        public void Start_writes_every_bound_section_once_and_applies_the_patches()
        {
            // Reading Host runs the static initializer, so the game is started and the config file
            // exists before it is read.
            _ = Host;
            string cfg = File.ReadAllText(ConfigFilePath);
            // Every section must appear exactly once as a whole trimmed header line. A duplicate
            // bind or a missing section fails the test.
            foreach (string section in new[] { "01 - General", "02 - Codex Slot", "03 - Staffs Secondary Attack Cooldown", "04 - Books Healing Cooldown",
                         "04 - Book Healing Effect - book_heal_01", "04 - Book Healing Effect - book_heal_02", "04 - Book Healing Effect - book_heal_03",
                         "05 - Healer Set", "05 - Healer Set Equip Cooldown" })
                Assert.Single(cfg.Split('\n'), line => line.Trim() == $"[{section}]");
            // Checks that Humanoid.StartAttack carries a Harmony patch registered under the
            // plug-in's id.
            Assert.Contains("caldebex.Vikings_Magic", Harmony.GetPatchInfo(AccessTools.Method(typeof(Humanoid), nameof(Humanoid.StartAttack)))!.Owners);
        }

        [Fact]
        public void Locked_synced_settings_take_the_servers_value()
        {
            // The cooldown entry is marked synced and the codex-slot entry is not. The lock
            // decides which of the two server values take effect.
            var cooldown = StaffSecondaryCooldown.CooldownSeconds;
            var codexSlot = Host.Plugin.Config.Entries.Single(e => e.Definition.Key == "EnableCodexSlot");
            Assert.EndsWith(" [Synced with Server]", cooldown.Description.Description);
            Assert.EndsWith(" [Not Synced with Server]", codexSlot.Description.Description);
            try
            {
                // Lock first, so the following values arrive while the server lock is on.
                ConfigSync.ReceiveFromServer("01 - General", "LockConfiguration", "true");
                ConfigSync.ReceiveFromServer("03 - Staffs Secondary Attack Cooldown", "CooldownSeconds", "45");
                ConfigSync.ReceiveFromServer("02 - Codex Slot", "EnableCodexSlot", "false");
                Assert.Equal(45f, cooldown.Value);
                // The server sent false, but an unsynced entry keeps its local true.
                Assert.Equal(true, codexSlot.BoxedValue);
            }
            finally
            {
                // Unlocking in finally keeps a failed assert from leaving the shared host locked
                // for later tests.
                ConfigSync.ReceiveFromServer("01 - General", "LockConfiguration", "false");
            }
            // After the unlock, the synced entry falls back to its local 30 rather than keeping
            // the server's 45.
            Assert.Equal(30f, cooldown.Value);
        }

        [Fact]
        public void An_edited_config_file_is_reloaded_after_the_quiet_time()
        {
            string original = File.ReadAllText(ConfigFilePath);
            Assert.Contains("Books Cooldown Seconds = 300", original);
            try
            {
                File.WriteAllText(ConfigFilePath, original.Replace("Books Cooldown Seconds = 300", "Books Cooldown Seconds = 120"));
                // After 0.3 s the edit is not yet applied. After a further 1.2 s (1.5 s in all) it
                // is, so the quiet time lies between these two.
                Host.Wait(0.3f);
                Assert.Equal(300f, HealingBooksCooldown.CooldownSeconds.Value);
                Host.Wait(1.2f);
                Assert.Equal(120f, HealingBooksCooldown.CooldownSeconds.Value);
            }
            finally
            {
                // Restoring the file and waiting again lets the reload put 300 back before other
                // tests run.
                File.WriteAllText(ConfigFilePath, original);
                Host.Wait(1.5f);
            }
        }

        [Fact]
        public void Healer_descriptions_show_the_configured_equip_cooldown()
        {
            const string token = "$item_RDM_mountain_healer_cape_description";
            // The localized description carries the configured seconds. The test expects 42.5 to
            // be written as "42.5".
            Assert.Contains("for 300 seconds", Localization.instance.Localize(token));
            try
            {
                HealerArmorEquipCooldown.CooldownSeconds.Value = 42.5f;
                Assert.Contains("for 42.5 seconds", Localization.instance.Localize(token));
            }
            finally
            {
                // Reset in finally, since the setting lives on the shared host.
                HealerArmorEquipCooldown.CooldownSeconds.Value = 300f;
            }
        }

        [Fact]
        public void Items_and_pieces_are_registered_with_station_level_costs_and_upgrader()
        {
            // Single throws on zero or several recipes, so a missing or duplicated registration
            // fails here.
            Recipe Single(string item) => ObjectDB.instance.m_recipes.Single(r => r.m_item.gameObject.name == item);
            Recipe staff = Single("RDM_staff_begin");
            Assert.Equal(("RDM_mage_table_01", 1), (staff.m_craftingStation!.gameObject.name, staff.m_minStationLevel));
            Piece.Requirement resin = staff.m_resources.Single(r => r.m_resItem.gameObject.name == "Resin");
            // 10 resin at level 1 plus 5 for each further level.
            Assert.Equal((10, 5), (resin.m_amount, resin.m_amountPerLevel));
            Assert.Equal("Upgrader0Weapon", staff.m_resources.Single(r => r.m_upgraderResource).m_resItem.gameObject.name);
            Assert.Equal("Upgrader2Armor", Single("RDM_swamp_chest").m_resources.Single(r => r.m_upgraderResource).m_resItem.gameObject.name);
            // The empty bottle is crafted ten at a time at the workbench.
            Assert.Equal((10, "piece_workbench"), (Single("RDM_water_bootle_empty").m_amount, Single("RDM_water_bootle_empty").m_craftingStation!.gameObject.name));
            Assert.DoesNotContain(Single("RDM_soup_meadows").m_resources, r => r.m_upgraderResource);

            // The mage table is a building piece in the "Magic Mastery" category, built at the
            // workbench.
            Piece table = ZNetScene.instance.GetPrefab("RDM_mage_table_02")!.GetComponent<Piece>()!;
            Assert.Equal(("Magic Mastery", "piece_workbench"), (table.m_category, table.m_craftingStation!.gameObject.name));
            Assert.NotEmpty(table.m_resources);
            Assert.NotNull(ZNetScene.instance.GetPrefab("projectile_meteor_plains"));
            // The ice codex prefab is listed to keep Unity's own shader rather than have it
            // replaced.
            Assert.Equal(PieceManager.MaterialReplacer.ShaderType.UseUnityShader,
                PieceManager.MaterialReplacer.ObjectsForShaderReplace[ObjectDB.instance.GetItemPrefab("RDM_codex_ice_03")!]);
        }

        [Fact]
        public void A_staffs_secondary_attack_is_refused_while_its_cooldown_runs()
        {
            Player player = Fresh();
            player.EquipItem(Give("RDM_staff_swamp"));
            // The second argument selects the secondary attack. The first one starts the cooldown,
            // so an immediate second one is refused.
            Assert.True(player.StartAttack(null!, true));
            Assert.False(player.StartAttack(null!, true));
            Assert.True(Has("SE_VMAGIC_CD_STAFF_SECONDARY"));
            // The primary attack is not bound by the secondary cooldown.
            Assert.True(player.StartAttack(null!, false));
        }

        [Fact]
        public void A_staffs_side_effect_damage_follows_the_players_damage_modifiers()
        {
            Player player = Fresh();
            // DamageBuff is active before either staff is used, so the damage in the host's
            // reports is taken with it in place.
            player.GetSEMan().AddStatusEffect("DamageBuff".GetStableHashCode());
            player.EquipItem(Give("RDM_staff_meadows"));
            Assert.Contains("area radius 5, damage 30", Host.Run("attack secondary"));
            // Clears the staff cooldown left by the meadows attack, so the plains staff's
            // secondary attack is not refused.
            player.m_customData.Clear();
            player.EquipItem(Give("RDM_staff_plains"));
            Assert.Contains("projectile_meteor_plains(Clone): projectile damage 60", Host.Run("attack secondary"));
            // The plain attack reports a separate, smaller projectile damage.
            Assert.Contains("projectile damage 10", Host.Run("attack"));
        }

        [Fact]
        public void A_healer_set_shortens_the_healing_books_cooldown()
        {
            Player player = Fresh();
            player.EquipItem(Give("RDM_book_heal_02"));
            Assert.True(player.StartAttack(null!, false));
            // Without healer armour, the stored books cooldown is the configured 300 s. It is
            // parsed with the invariant culture in which it is written.
            Assert.Equal(300f, float.Parse(player.m_customData["vmagic_cd_healing_books_duration"], CultureInfo.InvariantCulture));
            // The cooldown now blocks a second cast.
            Assert.False(player.StartAttack(null!, false));

            // A fresh player clears the first cooldown, so the second cast can run.
            player = Fresh();
            player.EquipItem(Give("RDM_mistlands_healer_chest"));
            player.EquipItem(Give("RDM_book_heal_02"));
            Assert.True(player.StartAttack(null!, false));
            // With the mistlands healer chest worn, the same cast stores about 15 s, compared to
            // three decimals.
            Assert.Equal(15f, float.Parse(player.m_customData["vmagic_cd_healing_books_duration"], CultureInfo.InvariantCulture), 3);
        }

        [Fact]
        public void A_book_area_heals_over_time_and_its_marker_follows_the_equipped_book()
        {
            Player player = Fresh();
            player.m_health = 40f;
            ItemDrop.ItemData book = Give("RDM_book_heal_01");
            player.EquipItem(book);
            // One short frame lets the equip show the area marker.
            Engine.Frame(0.1f);
            CircleProjector marker = player.gameObject.GetComponentInChildren<CircleProjector>(true)!;
            Assert.True(marker.gameObject.activeSelf);
            Assert.Equal(10f, marker.m_radius);

            Assert.True(player.StartAttack(null!, false));
            Engine.Frame(0.5f);
            // Half a second after the cast, no healing has happened yet.
            Assert.Equal(40f, player.GetHealth());
            for (int second = 0; second < 16; second++) Engine.Frame(1f);
            // After 16 more one-second frames, health has risen from 40 to 85, and the book's
            // effect has ended.
            Assert.Equal(85f, player.GetHealth(), 3);
            Assert.False(Has("SE_book_heal_01"));

            // Unequipping the book hides the marker after a frame.
            player.UnequipItem(book);
            Engine.Frame(0.1f);
            Assert.False(marker.gameObject.activeSelf);
        }

        [Fact]
        public void A_heal_book_hit_removes_burning_poison_and_cold()
        {
            Player player = Fresh();
            // DamageBuff is added along with the five harmful effects to show the hit removes only
            // those five.
            foreach (string effect in new[] { "Burning", "Poison", "Cold", "Freezing", "Frost", "DamageBuff" }) player.GetSEMan().AddStatusEffect(effect.GetStableHashCode());
            Host.Run("hit magic_heal_aoe_03");
            Assert.False(Has("Burning") || Has("Poison") || Has("Cold") || Has("Freezing") || Has("Frost"));
            Assert.True(Has("DamageBuff"));
        }

        [Fact]
        public void Healer_armour_cannot_be_equipped_again_while_its_cooldown_runs()
        {
            Player player = Fresh();
            ItemDrop.ItemData helmet = Give("RDM_bforest_healer_helmet");
            // Equipping and then unequipping starts one global healer-armour cooldown.
            Assert.True(player.EquipItem(helmet));
            player.UnequipItem(helmet);
            Assert.False(player.EquipItem(helmet));
            Assert.True(Has("SE_VMAGIC_CD_HEALER_ARMOR_EQUIP_GLOBAL"));
            // Armour outside the healer set still equips during that cooldown.
            Assert.True(player.EquipItem(Give("RDM_bforest_hat")));

            // Seconds from DateTime ticks (10^7 per second). Back-dating the last use by 301 s
            // puts it past the 300 s default, so the helmet equips again.
            double now = DateTime.UtcNow.Ticks / 10000000.0;
            player.m_customData["vmagic_cd_healer_armor_equip_global_last"] = (now - 301).ToString(CultureInfo.InvariantCulture);
            Assert.True(player.EquipItem(helmet));
            Assert.True(player.IsItemEquiped(helmet));
        }

        [Fact]
        public void An_empty_bottle_fills_in_meadows_water()
        {
            Player player = Fresh();
            Host.Run("stand Meadows inwater");
            // The whole stack of three is used at once.
            player.UseItem(player.GetInventory(), Give("RDM_water_bootle_empty", 3), true);
            // Single shows the empty stack is gone and not left beside the full one.
            ItemDrop.ItemData filled = player.GetInventory().GetAllItems().Single();
            Assert.Equal(("RDM_water_bootle_full", 3), (filled.m_dropPrefab!.name, filled.m_stack));
        }

        [Fact]
        public void A_codex_goes_into_the_codex_slot_and_gives_its_effect()
        {
            Player player = Fresh();
            ItemDrop.ItemData codex = Give("RDM_codex_thunder_02");
            Assert.True(player.EquipItem(codex));
            var slot = AzuExtendedPlayerInventory.API.GetSlots().Single(s => s.Name == "$vm_slot_codex");
            // The codex sits in the extended-inventory codex slot, and its status effect follows
            // it on and off.
            Assert.Same(codex, slot.GetItem(player));
            Assert.True(Has("SE_codex_thunder_02"));
            player.UnequipItem(codex);
            Assert.Null(slot.GetItem(player));
            Assert.False(Has("SE_codex_thunder_02"));

            // A codex of the worn armour's set leaves the armour's set effect on when it comes off.
            ItemDrop.ItemData helmet = Give("RDM_bforest_healer_helmet"), setCodex = Give("RDM_codex_fire_02");
            (setCodex.m_shared.m_setName, setCodex.m_shared.m_setSize, setCodex.m_shared.m_setStatusEffect) = ("healer_bforest", 1, helmet.m_shared.m_setStatusEffect);
            // A set size of 1 means the helmet alone completes the set, so its set effect must
            // outlive the codex.
            Assert.True(player.EquipItem(helmet) && player.EquipItem(setCodex));
            player.UnequipItem(setCodex);
            Assert.True(Has("SetEffect_healer_bforest"));
        }

        [Fact]
        public void The_mods_sounds_play_through_the_games_sfx_group()
        {
            AudioSource sound = ZNetScene.instance.GetPrefab("sfx_water_bottle_rd_magic")!.GetComponent<AudioSource>()!;
            // The sound prefab outputs to the first mixer group matching "SFX".
            Assert.Same(AudioMan.instance!.m_masterMixer.FindMatchingGroups("SFX")[0], sound.outputAudioMixerGroup);
        }
    }
}
