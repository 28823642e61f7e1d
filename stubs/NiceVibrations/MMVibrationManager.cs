// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): the device is an Android phone with haptics; each haptic is printed.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static bool Android() => true;
        public static bool iOS() => false;
        public static void Haptic(HapticTypes type) => EngineHost.Log("Haptic " + type);
    }
}
