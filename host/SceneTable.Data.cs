// The data assets and values that the scene files give the persistent managers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The planet order is the index used by the parallel lists below: 0 is Moon and 1 is Mars.
        /// GameScenes also builds level scenes from this array.
        /// </summary>
        public static readonly string[] Planets = { "Moon", "Mars" };
        public static readonly string[] Rings = { "Comet", "Nova", "Pulsar" };

        static void Data(GameObject app)
        {
            var quality = app.GetComponentInChildren<AppSettingsGeneralManager>();
            // The three quality assets are read from JSON files in DataDir.
            Set(quality, "HighQualitySObj", Asset<QualitySettingScriptableObject>("QualitySettingScriptableObject_High.json"));
            Set(quality, "BatterySaveQualitySObj", Asset<QualitySettingScriptableObject>("QualitySettingScriptableObject_BatterySave.json"));
            Set(quality, "LowestQualitySObj", Asset<QualitySettingScriptableObject>("QualitySettingScriptableObject_Lowest.json"));
            // Each pass sets two fields by composed name, for example "musicMixSnapshoots" and
            // "musicMixSnapshootsWeights". These hold an On and an Off snapshot and two zero
            // weights.
            foreach (string mix in new[] { "music", "sfx" })
            {
                Set(quality, mix + "MixSnapshoots", new[] { Named<AudioMixerSnapshot>(mix + "On"), Named<AudioMixerSnapshot>(mix + "Off") });
                Set(quality, mix + "MixSnapshootsWeights", new float[2]);
            }

            var planetList = app.GetComponentInChildren<mPlanetsList>();
            Set(planetList, "PlanetsList", Planets.ToList());
            // Each planet gets ten levels, which matches the ten level scenes GameScenes registers
            // per planet. The asset bundle names line up with Planets by index.
            Set(planetList, "LevelsXPlanets", new List<int> { 10, 10 });
            Set(planetList, "PlanetAssetBundleName", new List<string> { "moonlevelsassets", "marslevelsassets" });
            // Each planet object is a prefab, so it becomes a prefab in Done and Fill searches
            // only inside it.
            Set(planetList, "PlanetsObject", Planets.Select(p => Prefab(p)).ToList());
            Set(planetList, "PlanetLUTTexture", Planets.Select(p => (Texture)new Texture2D(1, 1) { name = p + "LUT" }).ToList());
            Set(planetList, "PlanetCubeBoxMaterials", Planets.Select(p => new Material((Shader)null) { name = p + "CubeBox" }).ToList());

            var avatarList = app.GetComponentInChildren<mAvatarsList>();
            Set(avatarList, "AvatarList", Rings.ToList());
            // Every avatar prefab carries a RingPrefabManager, listed in Rings order.
            Set(avatarList, "AvatarPrefabsList", Rings.Select(r => Prefab(r, typeof(RingPrefabManager))).ToList());
            // The Hard and Easy avatar sets each come in ordinal file-name order.
            Set(avatarList, "AvatarScriptableObjectsList", Assets<AvatarScriptableObject>("AvatarScriptableObject_Hard_*.json"));
            Set(avatarList, "AvatarScriptableObjectsList_0", Assets<AvatarScriptableObject>("AvatarScriptableObject_Easy_*.json"));

            Set(app.GetComponentInChildren<AchievementsManager>(), "Achievements_SO_List", Assets<AchievementScriptableObject>("AchievementScriptableObject_*.json"));
            // Public fields are assigned directly rather than through Set.
            app.GetComponentInChildren<ArcadeLockedContentsManager>().checkArcadeRules = true;

            var ranks = app.GetComponentInChildren<PlayerRankingSystemManager>();
            Set(ranks, "GemPrizeStep", 50);
            // The five rank thresholds rise in ascending order, each twice the one before.
            Set(ranks, "RankStepsList", new List<int> { 1000, 2000, 4000, 8000, 16000 });

            var remote = app.GetComponentInChildren<RemoteCommunicationsManager>();
            Set(remote, "ActualReleaseNumber", 1f);
            Set(remote, "VideoAdsInterval", 300);
            Set(remote, "interstitialsShowIndex", 8);
            remote.ShowBottomBanner = true;
            remote.CheckPointGemsStep = 10;
            remote.CheckPointMaxGemCost = 100;
        }
    }
}
