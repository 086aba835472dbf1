#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using Meldanix.WorkView.Shared.Attributes;

    /// <summary>
    /// Specifies the behaviors of WorkView Data Presenter components
    /// </summary>
    public enum ComponentTemplateBehaviors
    {
        /// <summary>
        /// These are bit values but the type is not marked Flags; only one alignment is expected at
        /// a time.
        /// </summary>
        None = 0,
        [LocalizationAttribute("STR_UC_WV_LEFT")]
        LeftAlignContent = 0x1,
        [LocalizationAttribute("STR_UC_WV_CENTER")]
        CenterAlignContent = 0x1 << 1,
        [LocalizationAttribute("STR_UC_WV_RIGHT")]
        RightAlignContent = 0x1 << 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AlignCenter = 5,
        AlignLeft = 6,
        AlignRight = 7,
        // The names 120's configuration items give these values.
        LeftContainer = LeftAlignContent,
        ContainedContainer = CenterAlignContent,
        RightContainer = RightAlignContent,
    }
}
