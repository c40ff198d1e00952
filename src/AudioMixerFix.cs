// Reroutes every mod AudioSource to the SFX group of the live master mixer.
#nullable enable
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Audio;

namespace Vikings_Magic
{
    internal static class AudioMixerFix
    {
        /// <summary>
        /// Set once by Initialize, after which it doubles as the already-initialized flag.
        /// </summary>
        private static AssetBundle? _bundle;
        /// <summary>
        /// The master mixer last routed to; Route does nothing again until AudioMan exposes a
        /// different one.
        /// </summary>
        private static AudioMixer? _appliedMixer;

        internal static void Initialize()
        {
            // Skipped in headless batch mode and after the first successful call.
            if (Application.isBatchMode || _bundle != null)
                return;

            var bundle = ItemManager.PrefabManager.RegisterAssetBundle("rd_magic", "assets");
            if (bundle == null)
                return;
            _bundle = bundle;
            Route();
        }

        /// <summary>
        /// Collects every AudioSource in the bundle's prefabs, inactive children included, and
        /// notes the mixers they output to. It then retargets all of them to the master mixer's SFX
        /// group.
        /// </summary>
        private static void Route()
        {
            AudioMixer? mixer = AudioMan.instance != null ? AudioMan.instance.m_masterMixer : null;
            if (_bundle == null || mixer == null || mixer == _appliedMixer)
                return;

            AudioMixerGroup? sfx = FindSfx(mixer);
            if (sfx == null)
                return;

            var converted = new HashSet<AudioSource>();
            var modMixers = new HashSet<AudioMixer>();
            foreach (GameObject root in _bundle.LoadAllAssets<GameObject>())
            {
                if (root == null)
                {
                    continue;
                }

                foreach (AudioSource src in root.GetComponentsInChildren<AudioSource>(true))
                {
                    if (src == null)
                    {
                        continue;
                    }

                    converted.Add(src);
                    AudioMixerGroup g = src.outputAudioMixerGroup;
                    if (g != null && g.audioMixer != null)
                        modMixers.Add(g.audioMixer);
                }
            }

            // Catch any other loaded source still routed to one of the mod's mixers.
            foreach (AudioSource src in Resources.FindObjectsOfTypeAll<AudioSource>())
            {
                if (src == null)
                {
                    continue;
                }

                AudioMixerGroup g = src.outputAudioMixerGroup;
                // Sources already on the master mixer are left out. A spawned copy of a bundle
                // prefab still routed to the mod's mixer is picked up here.
                if (g != null && g.audioMixer != mixer && modMixers.Contains(g.audioMixer))
                    converted.Add(src);
            }

            foreach (AudioSource src in converted)
            {
                if (src != null) src.outputAudioMixerGroup = sfx;
            }
            // Recorded only after rerouting, so when no SFX group is found the next AudioMan Awake
            // tries again.
            _appliedMixer = mixer;
        }

        private static AudioMixerGroup? FindSfx(AudioMixer mixer)
        {
            // OrdinalIgnoreCase avoids culture-variant mismatches on the group name.
            AudioMixerGroup[] groups = mixer.FindMatchingGroups(string.Empty);
            // An empty search path matches every group, and the first one named SFX wins.
            foreach (AudioMixerGroup g in groups)
            {
                if (g != null && string.Equals(g.name, "SFX", System.StringComparison.OrdinalIgnoreCase))
                    return g;
            }
            return null;
        }

        /// <summary>
        /// When the game creates its AudioMan, routing runs again against the new master mixer.
        /// This also covers an Initialize call that ran before AudioMan existed.
        /// </summary>
        [HarmonyPatch(typeof(AudioMan), "Awake")]
        private static class Patch_AudioMan_Awake
        {
            private static void Postfix()
            {
                if (!Application.isBatchMode) Route();
            }
        }
    }
}
