/// <summary>
/// Nine haptic feedback kinds, with None as the default value 0.
/// </summary>
public enum HapticFeedbacksInGameType { None, SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, DefaultVibration }
