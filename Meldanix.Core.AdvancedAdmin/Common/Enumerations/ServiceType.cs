/*
 * Windows service type bits that are meant to be combined with bitwise or.
 */
using System;

namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    /// <summary>
    /// Each member is a single bit, so OwnProcess | InteractiveProcess is 0x10 | 0x100 = 272; no
    /// member is 0, so an empty set prints as 0.
    /// </summary>
    [Flags]
    public enum ServiceType
    {
        KernelDriver = 0x1,
        FileSystemDriver = 0x2,
        Adapter = 0x4,
        RecognizerDriver = 0x8,
        OwnProcess = 0x10,
        ShareProcess = 0x20,
        InteractiveProcess = 256
    }
}
