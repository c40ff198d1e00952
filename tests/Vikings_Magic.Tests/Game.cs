// One game per test run, started as the example host starts it; each test begins from a fresh player.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vikings_Magic.Tests
{
    internal static class Game
    {
        /// <summary>
        /// The directory name includes the process id, so two test processes running at the same
        /// time never share one config file.
        /// </summary>
        internal static readonly string ConfigDir = Path.Combine(Path.GetTempPath(), "vikings-magic-tests-" + System.Environment.ProcessId);
        /// <summary>
        /// Static readonly, so the host starts once when Game is first touched, and every test in
        /// the run shares it along with its player and config file.
        /// </summary>
        internal static readonly GameHost Host = GameHost.Start(ConfigDir);
        internal static Player Player => Host.Player;
        internal static string ConfigFilePath => Path.Combine(ConfigDir, "caldebex.Vikings_Magic.cfg");

        /// <summary>
        /// Each step undoes something a test may leave behind: equipped items, inventory, custom
        /// data (which holds the cooldown keys that RuleTests writes), status effects and lost
        /// health. The player is then stood on dry Meadows ground and given one 1-second frame.
        /// </summary>
        internal static Player Fresh()
        {
            Player.UnequipAllItems();
            Player.GetInventory().GetAllItems().Clear();
            Player.m_customData.Clear();
            Player.GetSEMan().GetStatusEffects().Clear();
            Player.m_health = Player.m_maxHealth;
            Host.Run("stand Meadows dry");
            Engine.Frame(1f);
            return Player;
        }

        internal static ItemDrop.ItemData Give(string prefab, int amount = 1)
        {
            // Last picks the newest stack when several items share the prefab name.
            Assert.True(Player.GetInventory().AddItem(prefab, amount));
            return Player.GetInventory().GetAllItems().Last(i => i.m_dropPrefab!.name == prefab);
        }

        /// <summary>
        /// Status effects are looked up by the stable hash of their name, so this is a name test.
        /// </summary>
        internal static bool Has(string statusEffect) => Player.GetSEMan().GetStatusEffect(statusEffect.GetStableHashCode()) != null;
    }
}
