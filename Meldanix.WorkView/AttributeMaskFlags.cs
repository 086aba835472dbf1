#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Option flags for Attribute Masks
    /// </summary>
    public enum AttributeMaskFlags
    {
        /// <summary>
        /// This type has no Flags attribute, but its single option is bit 0x1, so checking it by
        /// bitwise AND still works.
        /// </summary>
        None = 0,

        /// <summary>
        /// Allows user to tell WorkView to not strip placeholder characters 
        /// (dashes, parenthesis, etc.) when saving.
        /// </summary>
        StoreMaskCharacters = 0x1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AlwaysEstablish = 2,
        DisableTextMaskDisplayLeft = 8,
        StoreValueWithMask = 4,
        ManagerDisabled = 16,
        ExcludeUserInterface = 32,
        ShouldReturnMasked = 64,
    }
}
