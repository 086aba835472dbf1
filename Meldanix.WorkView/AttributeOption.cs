#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Attribute options that control presentation of an attribute in 
    /// WorkView.
    /// </summary>
    [Flags()]
    public enum AttributeOption
    {
        /// <summary>
        /// Show the attribute by default.
        /// </summary>
        Visible = 0x1,

        /// <summary>
        /// One bit per option: ReadOnly is 2 and Required is 4, so Visible | ReadOnly | Required is
        /// 7. Deprecated bits keep their positions so that stored values still decode.
        /// </summary>
        ReadOnly = 0x1 << 1,

        /// <summary>
        /// Bit positions are fixed up to 0x1 &lt;&lt; 28; new options must use the unused bits 29
        /// and 30, because bit 31 would make the int value negative.
        /// </summary>
        Required = 0x1 << 2,

        /// <summary>
        /// Indicates that the label for this attribute should be shown when 
        /// rendering it in forms.
        /// </summary>
        ShowLabel = 0x1 << 3,

        /// <summary>
        /// This option is deprecated.
        /// </summary>
        TextArea = 0x1 << 4,

        /// <summary>
        /// Display a calendar icon when rendering the attribute in a form.
        /// </summary>
        IconCalendar = 0x1 << 5,

        /// <summary>
        /// Display a glyph for a data set containing values for this 
        /// attribute.
        /// </summary>
        IconDataset = 0x1 << 6,

        /// <summary>
        /// Display a glyph for a search form when looking up new values for 
        /// this attribute.
        /// </summary>
        IconLookup = 0x1 << 7,

        /// <summary>
        /// Automatically create an object instance if this attribute is set 
        /// to the value of a related object's attribute and no object is 
        /// found related by the specified ID.
        /// </summary>
        Autocreate = 0x1 << 8,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        IsRadio = 0x1 << 9,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        IsDropdown = 0x1 << 10,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        RelatedAttribute = 0x1 << 11,

        /// <summary>
        /// Display this attribute as a checkbox array if it has a data set 
        /// constraint defined.
        /// </summary>
        CheckboxArray = 0x1 << 12,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        MultipleSelectArray = 0x1 << 13,

        /// <summary>
        /// Display this attribute with a data set instance if assigned.
        /// </summary>
        DatasetListBoxArray = 0x1 << 14,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        ListBoxArray = 0x1 << 15,

        /// <summary>
        /// Display this attribute as a text array - Deprecated.
        /// </summary>
        MultipleTextArray = 0x1 << 16,

        /// <summary>
        /// Include a 'None' option on data set attribute forms.
        /// </summary>
        AllowNone = 0x1 << 17,

        /// <summary>
        /// Include an 'Other' option on data set attribute forms.  This option
        /// auto populates and stores the value for this attribute to the value
        /// of this attribute from the related object.
        /// </summary>
        AllowOther = 0x1 << 18,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        DisplayVertical = 0x1 << 19,

        /// <summary>
        /// Display a dummy entry into a data set before the attribute has been
        /// stored.
        /// </summary>
        IsDisplayPlaceholder = 0x1 << 20,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        Resizable = 0x1 << 21,

        /// <summary>
        /// Deprecated. Reserved.
        /// </summary>
        IsNewDatasetBehavior = 0x1 << 22,

        /// <summary>
        /// When viewing a filter and an attribute is returned, if this is set, 
        /// use the drop down.
        /// </summary>
        DisplayAsDropdown = 0x1 << 23,

        /// <summary>
        /// Do not allow a new object to be created from a dataset attribute 
        /// that doesn't have a match.  This is so the user doesn't accidentally create 
        /// a duplicate.
        /// </summary>
        DisableCreateFromLookup = 0x1 << 24,

        /// <summary>
        /// When viewing, if this attribute is to be used in a filter, the 
        /// filter data set will be automatically be created when clicked into.
        /// </summary>
        ShowFilterDataSetAsFilter = 0x1 << 25,

        /// <summary>
        /// When this attribute is get to display in a library shows a dropdown for multiple
        /// threats to choose from
        /// </summary>
        IsMultiAttributeAutocomplete = 0x1 << 26,

        /// <summary>
        /// Hides the New In Window button when rendering this attribute in forms.
        /// </summary>
        DisableDisplayInNewWindow = 0x1 << 27,

        /// <summary>
        /// Displays the attribute as Radio Buttons.
        /// </summary>
        DisplayAsRadioButtons = 0x1 << 28,

        // Other names callers give the options above.
        AllowNoneValue = AllowNone,
        AttributeAutoCompleteShowOptionNone = AllowNone,
        AttributeAutoCompleteShowOptionOther = AllowOther,
        AttributeDataSet = IconDataset,
        AttributeDataSetDisableCreateFromLookup = DisableCreateFromLookup,
        AttributeDataSetDisplayedAsLookup = IconLookup,
        AttributeDisableDisplayInNewWindow = DisableDisplayInNewWindow,
        AttributeDisplayDataSetAsDropDown = DisplayAsDropdown,
        AttributeDisplayedOnView = Visible,
        AttributeIsCalendar = IconCalendar,
        AttributeIsReadOnly = ReadOnly,
        AttributeIsRelatedAttribute = RelatedAttribute,
        AttributeIsRequired = Required,
        AttributeIsResizable = Resizable,
        AttributeMultiAttributeAutocomplete = IsMultiAttributeAutocomplete,
        AttributeMultiLine = TextArea,
        AttributeNewDatasetBehavior = IsNewDatasetBehavior,
        AttributeShowFilterDataSetAsFilter = ShowFilterDataSetAsFilter,
        AttributeShowLabel = ShowLabel,
        AttributeShowPlaceholder = IsDisplayPlaceholder,
        IsCalendar = IconCalendar,
        IsDataSet = IconDataset,
        IsLookup = IconLookup,
        IsMultiLine = TextArea,
        IsReadOnly = ReadOnly,
        IsRelated = RelatedAttribute,
        IsRequired = Required,
        IsVisible = Visible,
        ShowFilterDatasetAsFilter = ShowFilterDataSetAsFilter,

        // Names the callers use; no caller or data shows their numbers, so they take the free bits.
        DatasetFullView = 0x1 << 29,
        DatasetLabelView = 0x1 << 30,
        HotlistEntry = 0x1 << 31,
    }
}
