/// <summary>
/// Eight power-up kinds, with SpeedUp_3 as the default value 0.
/// </summary>
public enum PowerUpsTypes { SpeedUp_3, SpeedDown_3, JumpUP_3, JumpDown_3, StarsMultiply, StarsDivide, CollectAllVolume, Freeze_1 }
