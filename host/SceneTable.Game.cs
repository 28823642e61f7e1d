// The start: the scenes GameAsterings and the level scenes.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        static void GameScenes()
        {
        }
    }
}
