/// <summary>
/// Two device categories, with Default as the value 0 and one other.
/// </summary>
public enum InternalDeviceCategory { Default, iPhoneXgeneration }
