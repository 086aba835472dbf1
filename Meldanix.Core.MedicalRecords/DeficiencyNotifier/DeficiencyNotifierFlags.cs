using System;

namespace Meldanix.Core.MedicalRecords.DeficiencyNotifier
{
    /// <summary>
    /// Bits of the deficiency notifier settings flags column (DeficiencyNotifierSettings).
    /// </summary>
    [Flags]
    public enum DeficiencyNotifierFlags : long
    {
        EnableMenuOption = 0x00000001,
        EnablePinnedWindow = 0x00000002,
        CanCloseWindow = 0x00000004,
        SetAlwaysOnTop = 0x00000008
    }
}
