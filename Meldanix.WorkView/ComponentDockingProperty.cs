/*
 * Where a component docks, as plain values 0 to 4, each tagged with the localization key of its
 * label text.
 */
namespace Meldanix.WorkView
{
    using Meldanix.WorkView.Shared.Attributes;

    public enum ComponentDockingProperty : long
    {
        [LocalizationAttribute("STR_RC_DEFAULT")]
        Default = 0x0,

        [LocalizationAttribute("STR_RC_RIGHT")]
        Right = 0x1,

        [LocalizationAttribute("STR_RC_LEFT")]
        Left = 0x1 << 1,

        /// <summary>
        /// Top is 3, the same bits as Right | Left, so compare docking values by equality.
        /// </summary>
        [LocalizationAttribute("STR_RC_TOP")]
        Top = 0x3,

        [LocalizationAttribute("STR_RC_BOTTOM")]
        Bottom = 0x4,
        // The names 120's configuration items give these values.
        Unset = Default,
    }
}
