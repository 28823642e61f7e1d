// Stand-in for the MoPub SDK (MoPubBase): the SDK's shared types: configuration, banner position, consent status, rewards.
using System.Collections.Generic;

public class MoPubBase
{
    public class SdkConfiguration
    {
        public string AdUnitId;
    }

    public enum AdPosition { BottomCenter }

    public class Consent
    {
        public enum Status { Unknown, Denied, Consented }
    }

    public class Reward { }
}
