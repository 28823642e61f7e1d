/*
 * Single entry point for haptic feedback that checks platform support and the user's setting
 * before vibrating. Awake stores the instance in current and detects support once. DoFeedback then
 * plays the requested feedback, falls back to a plain device vibration when ForceVibrate is set,
 * or does nothing. Feedback maps each in-game type to a MMVibrationManager haptic type or to
 * Handheld.Vibrate.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class HapticSystemInternalManager : MonoBehaviour
{
    public static HapticSystemInternalManager current;

    bool isHapticFeedbackSupported = false;


    void Awake()
    {
        current = this;
        InitMe();
    }

    void InitMe()
    {
        isHapticFeedbackSupported = IsHapticSupported_Android() || IsHapticSupported_iOS();       
    }

    private void OnDisable()
    {

    }

    bool IsHapticSupported_iOS()
    {
        return MMVibrationManager.iOS();
    }

    bool IsHapticSupported_Android()
    {
        return MMVibrationManager.Android();
    }

    public void DoFeedback(HapticFeedbacksInGameType type, bool ForceVibrate = false)
    {
        // DefaultVibration passes even without haptic support because it uses Handheld.Vibrate.
        // Every path requires the HapticFeedback setting to be on.
        if ((isHapticFeedbackSupported && AppSettingsGeneralManager.current.HapticFeedback) || (type == HapticFeedbacksInGameType.DefaultVibration && AppSettingsGeneralManager.current.HapticFeedback))
        {
            Feedback(type);
        }
        else
        {
            // E.g. on a device without haptic support, ImpactLight with ForceVibrate true becomes
            // a plain vibration; with ForceVibrate false, nothing happens.
            if (AppSettingsGeneralManager.current.HapticFeedback && ForceVibrate == true)
            {
                Feedback(HapticFeedbacksInGameType.DefaultVibration);
            }
        }
    }

    void Feedback(HapticFeedbacksInGameType type)
    {
        switch (type)
        {
            case HapticFeedbacksInGameType.SelectionChange:
                MMVibrationManager.Haptic(HapticTypes.Selection);
                break;

            case HapticFeedbacksInGameType.ImpactLight:
                MMVibrationManager.Haptic(HapticTypes.LightImpact);
                break;

            case HapticFeedbacksInGameType.ImpactMedium:
                MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                break;

            case HapticFeedbacksInGameType.ImpactHeavy:
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                break;

            case HapticFeedbacksInGameType.Success:
                MMVibrationManager.Haptic(HapticTypes.Success);
                break;

            case HapticFeedbacksInGameType.Warning:
                MMVibrationManager.Haptic(HapticTypes.Warning);
                break;

            case HapticFeedbacksInGameType.Failure:
                MMVibrationManager.Haptic(HapticTypes.Failure);
                break;

            case HapticFeedbacksInGameType.DefaultVibration:
                Handheld.Vibrate();
                break;

            // None is accepted and produces no feedback.
            case HapticFeedbacksInGameType.None:
                break;
        }
    }

}
