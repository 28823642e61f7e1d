// The start: the scenes LanguageSelect, TutorialScene, AppSettings.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        static void MenusScenes()
        {
        }
    }
}
