#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// These are bit flags; ReadOnly | Required is 3. The name FilterColOption does not match the
    /// file name.
    /// </summary>
    [System.Flags]
    public enum FilterColOption
    {
        None = 0,

        /// <summary>
        /// Indicates that this attribute should be read only
        /// on the usage pages
        /// </summary>
        ReadOnly = 0x1,

        /// <summary>
        /// Indicates that this value is required on forms
        /// </summary>
        Required = 0x1 << 1,

        /// <summary>
        /// Indicates that there should be no UI available on forms
        /// to an object associated with this object whenever it
        /// is used as a data set or auto complete for this
        /// attribute.
        /// </summary>
        DisableCreateFromLookup = 0x1 << 2,

        /// <summary>
        /// Indicates the attribute should be shown as a filterable
        /// attribute for users.
        /// </summary>
        ShowAsFilter = 0x1 << 3,

        /// <summary>
        /// Bit 4 is 16; the next option would take 0x1 &lt;&lt; 5.
        /// </summary>
        IsMultiAttributeAutocomplete = 0x1 << 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Autocomplete = 0x20,
        DisableCreate = 0x40,
        Editable = 0x80,
        FilterColFlagAutocompleteP8 = 0x100,
        Hidden = 0x200,
        IsHypertext = 0x400,
        IsMediaResource = 0x800,
        Locked = 0x1000,
    }
}
