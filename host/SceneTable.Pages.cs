// The start: the scenes ShopScene, AchievementsScene, LeaderboardsScene, NewContentAvailableScene.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        static void PagesScenes()
        {
        }
    }
}
