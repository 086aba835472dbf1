#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Controls how a value can be optained for an 
    /// <see cref="Meldanix.WorkView.Components.Field"/>.
    /// </summary>
    public enum ComponentFieldBehaviors : long
    {
        /// <summary>
        /// Bit values combine, though the type has no Flags attribute; the combined members below
        /// equal the OR of their parts.
        /// </summary>
        None = 0,

        /// <summary>
        /// This indicates that the field will be displayed using an attribute 
        /// association.
        /// </summary>
        DropDown = 0x1,

        /// <summary>
        /// This option indicates that the field object value can be 
        /// looked up via a lookup association action.
        /// </summary>
        Lookup = 0x1 << 1,

        /// <summary>
        /// This indicates that the field will be displayed using an 
        /// auto-complete association.
        /// </summary>
        AutoComplete = 0x1 << 2,

        /// <summary>
        /// This indicates that the field will be displayed using an 
        /// attribute association and presented as for input method of radio 
        /// buttons.
        /// </summary>
        RadioButtons = 0x1 << 3,

        /// <summary>
        /// This option indicates that the field object value can be 
        /// looked up via an embedded viewer, using a lookup association action.
        /// </summary>
        EmbeddedViewer = 0x1 << 4,

        /// <summary>
        /// 0x1 | 0x4 = 5.
        /// </summary>
        DropDownWithAutoComplete = DropDown | AutoComplete,

        /// <summary>
        /// 0x2 | 0x4 = 6.
        /// </summary>
        LookupWithAutoComplete = Lookup | AutoComplete,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DatasetDigit = 17,
        DatasetTextArea = 18,
        DisplayAsDropdown = 19,
        DisplayAsFilter = 20,
        DisplayAsRadioButton = 21,
        DisplayDropDownButton = 22,
        DisplayListBox = 23,
        DisplayTextField = 24,
        DisplayViewerExtensionOptions = 25,
        ShowLinkAsViewer = 26,
        // The names 120's configuration items give these values.
        ShowDropdown = DropDown,
        ShowAsDropdown = DropDown,
        ShowRadioButton = RadioButtons,
        AttributeValuesAreAutoCompleted = AutoComplete,
        MultifieldAutocomplete = AutoComplete,
        IsDocHandleEmbedded = EmbeddedViewer,
        // The field shown as a filter drop-down; the next bit after EmbeddedViewer (no caller or data shows its number).
        ShowFilterDropdown = 0x1 << 5,
    }
}
