using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The options of an IHE community (bits of ihecommunity.flags).
    /// </summary>
    [Flags]
    public enum IHECommunityFlag : long
    {
        XdrEnabled = 0x1,
        XdsEnabled = 0x2,
        IsRegCreateDelayed = 0x4,
        CanOverwriteRendition = 0x8,
        // The names the configuration repository (120) gives these options.
        XDR = XdrEnabled,
        XDS = XdsEnabled,
    }
}
