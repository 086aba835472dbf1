/*
 * Presents a V3 field component bound to an attribute through the legacy V2 attribute view item
 * interfaces. Most members forward a field or attribute setting, some inverted or combined. The
 * rest derive values: the leading attribute ID parsed from the data address, lookup and dataset
 * behaviour from behaviour flags and attribute metadata, and a placeholder fallback chain. Only
 * the attribute ID is computed once; every other property reads the wrapped field and attribute
 * again on each access.
 */
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    public class ViewItemAttributeAdapter : IViewItemAttribute, IV3AdaptedViewItem
    {

        private IField _fieldComponent;
        private IAttribute _attribute;
        /// <summary>
        /// The factory passes its templated component ID here, and the constructor guard requires
        /// it to be greater than zero.
        /// </summary>
        private long _viewID;
        /// <summary>
        /// Parsed once in the constructor, and stays 0 when DataAddress is null or empty.
        /// </summary>
        private long _attributeID;

        public ViewItemAttributeAdapter(IField fieldComponent, IAttribute attribute, long viewID)
        {
            Guard.VerifyArgumentNotNull(fieldComponent, "FieldComponent");
            Guard.VerifyArgumentNotNull(attribute, "Attribute");
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _fieldComponent = fieldComponent;
            _attribute = attribute;
            _viewID = viewID;

            // DataAddress is dot-separated and only its first segment is kept, so "12.34" gives
            // 12. A non-numeric first segment makes Convert.ToInt64 throw FormatException, which
            // fails construction.
            if (_fieldComponent.DataAddress.IsNotNullOrEmpty())
            {
                var splitAddress = _fieldComponent.DataAddress.Split('.');
                if (splitAddress.Length > 0)
                {
                    _attributeID = Convert.ToInt64(splitAddress[0]);
                }
            }
        }

        long ICoreObjectIndexedById.ID
        {
            get { return _fieldComponent.ComponentID; }
        }

        string IViewItem.ItemName
        {
            get { return _fieldComponent.Name; }
        }

        ItemType IViewItem.Type
        {
            get { return ItemType.Attribute; }
        }

        string IViewItem.DisplayName
        {
            get { return _fieldComponent.DisplayName; }
        }

        string IViewItem.DisplayNameLocalized
        {
            get { return _fieldComponent.DisplayNameLocalized; }
        }

        string IViewItem.HelpText
        {
            get { return _fieldComponent.HelpTextLocalized; }
        }

        /// <summary>
        /// The legacy ordering sequence is taken from the field's tab index.
        /// </summary>
        long IViewItem.SequenceID
        {
            get { return _fieldComponent.TabIndex; }
        }

        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        public bool IsShowLabel
        {
            get
            {
                return _fieldComponent.IsLabelVisible;
            }
        }

        public bool IsDisplayPlaceholder
        {
            get
            {
                return _fieldComponent.IsPlaceholderVisible;
            }
        }

        long IViewItemAttributeBase.AttributeID
        {
            get { return _attributeID; }
        }

        string IDataAddress.DataAddress
        {
            get { return _fieldComponent.DataAddress; }
        }

        /// <summary>
        /// This is the field's DataSourceID, the ID the factory used to look up the wrapped
        /// attribute, so for a dotted address it can differ from AttributeID.
        /// </summary>
        long IViewItemAttributeBase.LastAttributeID
        {
            get { return _fieldComponent.DataSourceID; }
        }

        /// <summary>
        /// 0 means there is no lookup filter. Any value source other than WVFilter yields 0, even
        /// when ValueDataSourceID is set.
        /// </summary>
        public long LookupFilterID
        {
            get
            {
                if (_fieldComponent.ValueDataSourceType != ComponentDataSourceType.WVFilter)
                {
                    return 0;
                }
                return _fieldComponent.ValueDataSourceID;
            }
        }

        IAttribute IViewItemAttribute.Attribute
        {
            get { return _attribute; }
        }

        public bool IsReadOnly
        {
            get
            {
                return _fieldComponent.IsReadOnly;
            }
        }

        public bool IsRequired
        {
            get
            {
                return _fieldComponent.IsRequired;
            }
        }

        public bool Resizable
        {
            get
            {
                return _fieldComponent.AllowResizing;
            }
        }

        public bool IsMultiLine
        {
            get
            {
                return _fieldComponent.IsMultiline;
            }
        }

        /// <summary>
        /// True for any address containing a dot, such as "12.34", while a single segment like "12"
        /// is not related.
        /// </summary>
        public bool IsRelatedAttribute
        {
            get
            {
                return _fieldComponent.DataAddress.IndexOf('.') > -1;
            }
        }


        /// <summary>
        /// An attribute with a positive DataID counts as a dataset.
        /// </summary>
        public bool IsDataSet
        {
            get
            {
                return _attribute.DataID > 0;
            }
        }

        public bool IsCalendar
        {
            get
            {
                return _attribute.Type == AttributeType.Date || _attribute.Type == AttributeType.DateTime;
            }
        }

        public bool DisplayAsDropdown
        {
            get
            {
                return _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsDropdown);
            }
        }

        public bool DisableCreateFromLookup
        {
            get
            {
                return !_fieldComponent.AllowCreate;
            }
        }

        /// <summary>
        /// Either a setting that disallows it or a hidden button is enough to disable it.
        /// </summary>
        public bool DisableDisplayInNewWindow
        {
            get
            {
                return !_fieldComponent.AllowDisplayInNewWindow || !_fieldComponent.IsDisplayInNewWindowButtonVisible;
            }
        }

        /// <summary>
        /// Always false for read-only fields. Otherwise Date or DateTime attributes qualify on
        /// their own, and other fields need a positive ValueDataSourceID plus one of dataset,
        /// DisplayAsFilter or DisplayAsDropdown. For example, a writable text attribute with DataID
        /// 5 gives false with ValueDataSourceID 0 and true with ValueDataSourceID 9.
        /// </summary>
        public bool IsLookup
        {
            get
            {
                // DatasetDisplayMode returns Lookup whenever IsDataSet holds, so this term reduces
                // to IsDataSet.
                var isLookupLink = IsDataSet && DatasetDisplayMode == DatasetDisplayMode.Lookup;
                var isFilterDataSet = _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsFilter);
                var isDropdown = _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsDropdown);

                var showLookup = isLookupLink || isFilterDataSet || isDropdown;
                return !_fieldComponent.IsReadOnly &&
                    ((_fieldComponent.ValueDataSourceID > 0 && showLookup) || IsCalendar);
            }
        }

        /// <summary>
        /// Lookup for any dataset or dropdown field, and ReadOnly otherwise, including plain
        /// attributes that are not datasets.
        /// </summary>
        public DatasetDisplayMode DatasetDisplayMode
        {
            get
            {
                if (_fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsDropdown) || IsDataSet)
                {
                    return DatasetDisplayMode.Lookup;
                }
                return DatasetDisplayMode.ReadOnly;
            }
        }

        public bool IsMutliAttributeAutocomplete
        {
            get
            {
                return _fieldComponent.IsMultiFieldAutoComplete;
            }
        }

        public bool AllowNone
        {
            get
            {
                return _fieldComponent.IsAutoCompleteOptionNoneVisible;
            }
        }

        public bool AllowOther
        {
            get
            {
                return _fieldComponent.IsAutoCompleteOptionOtherVisible;
            }
        }

        public bool ShowFilterDataSetAsFilter
        {
            get
            {
                return _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsFilter);
            }
        }

        public bool DisplayAsRadioButtons
        {
            get
            {
                return _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.DisplayAsRadioButton);
            }
        }

        public bool IsNewDatasetBehavior
        {
            get
            {
                return _fieldComponent.ShowOnlyConfiguredDatasetValues;
            }
        }

        /// <summary>
        /// Pairs each AttributeOption bit with the property of matching meaning, and
        /// AttributeDisplayedOnView is passed true unconditionally. Derived properties such as
        /// IsLookup and IsCalendar are evaluated again on every read of Flags.
        /// </summary>
        public long Flags
        {
            get
            {
                var value = 0L;
                value.SetFlag(AttributeOption.AttributeDisplayedOnView, true);
                value.SetFlag(AttributeOption.AttributeIsReadOnly, IsReadOnly);
                value.SetFlag(AttributeOption.AttributeIsRequired, IsRequired);
                value.SetFlag(AttributeOption.AttributeShowLabel, IsShowLabel);
                value.SetFlag(AttributeOption.AttributeMultiLine, IsMultiLine);
                value.SetFlag(AttributeOption.AttributeIsCalendar, IsCalendar);
                value.SetFlag(AttributeOption.AttributeDataSet, IsDataSet);
                value.SetFlag(AttributeOption.AttributeDataSetDisplayedAsLookup, IsLookup);
                value.SetFlag(AttributeOption.AttributeIsRelatedAttribute, IsRelatedAttribute);
                value.SetFlag(AttributeOption.AttributeAutoCompleteShowOptionNone, AllowNone);
                value.SetFlag(AttributeOption.AttributeAutoCompleteShowOptionOther, AllowOther);
                value.SetFlag(AttributeOption.AttributeShowPlaceholder, IsDisplayPlaceholder);
                value.SetFlag(AttributeOption.AttributeIsResizable, Resizable);
                value.SetFlag(AttributeOption.AttributeNewDatasetBehavior, IsNewDatasetBehavior);
                value.SetFlag(AttributeOption.AttributeDisplayDataSetAsDropDown, DisplayAsDropdown);
                value.SetFlag(AttributeOption.AttributeDataSetDisableCreateFromLookup, DisableCreateFromLookup);
                value.SetFlag(AttributeOption.AttributeShowFilterDataSetAsFilter, ShowFilterDataSetAsFilter);
                value.SetFlag(AttributeOption.AttributeMultiAttributeAutocomplete, IsMutliAttributeAutocomplete);
                value.SetFlag(AttributeOption.AttributeDisableDisplayInNewWindow, DisableDisplayInNewWindow);
                return value;
            }
        }

        public string AdditionalCssClasses
        {
            get { return _fieldComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _fieldComponent.Styles; }
        }

        /// <summary>
        /// The fallback order is explicit placeholder text, then localized help text, then
        /// localized display name, then an empty string. It returns empty whenever the placeholder
        /// is hidden, whatever text is set.
        /// </summary>
        public string GetPlaceholderText()
        {
            if (IsDisplayPlaceholder)
            {
                return _fieldComponent.PlaceholderText.IsNotNullOrEmpty() ? _fieldComponent.PlaceholderText :
                    _fieldComponent.HelpTextLocalized.IsNotNullOrEmpty() ? _fieldComponent.HelpTextLocalized :
                    _fieldComponent.DisplayNameLocalized.IsNotNullOrEmpty() ? _fieldComponent.DisplayNameLocalized : string.Empty;
            }
            return string.Empty;
        }
    }
}
