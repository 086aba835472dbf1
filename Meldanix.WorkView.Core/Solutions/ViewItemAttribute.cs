/*
 * Represents a view item bound to an attribute, backed by an extended attribute record whose flags
 * column packs the AttributeOption bits. Most boolean properties read or write one bit through
 * GetFlag and SetFlag, while DatasetDisplayMode maps two bits onto one mode. The dotted data
 * address is parsed lazily into first and last attribute IDs. IsLookup, GetRelatedObject and the
 * Attribute accessor then resolve these IDs through the attribute provider reached via the data
 * object helper. AttributeID, LastAttributeID and IsLookup are cached after their first
 * computation, so they reflect the address and flags at that moment.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using Meldanix.Common;
    using Meldanix.Data;
    using Meldanix.Providers;
    using FenteLor;
    using Meldanix.WorkView.Providers;
    using Meldanix.WorkView.Solutions;
    using Meldanix.Types;
    using System;
    using AttributeType = Meldanix.WorkView.AttributeType;

    public class ViewItemAttribute : ViewItem<rmviewitemattribute>, IV2ViewItemAttribute
    {
        /// <summary>
        /// Holds a data set supplied by the caller; nothing in this class fills or reads it beyond
        /// the DataSet property.
        /// </summary>
        private ICoreObjectList<IDataSetValue> _dataSet;
        /// <summary>
        /// A value of -1 means the data address has not been parsed yet; both IDs stay -1 when the
        /// address is empty, so each read retries the parse.
        /// </summary>
        private long _attributeId = -1;
        private long _lastAttributeId = -1;
        /// <summary>
        /// Null until IsLookup first computes it; it is never cleared, so later flag or address
        /// changes do not alter the cached answer.
        /// </summary>
        private bool? _isLookup;
        private IDataObjectHelper _dataObjectHelper;

        public ViewItemAttribute(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, IDataObjectHelper dataObjectHelper, rmviewitemattribute dObj)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, dObj)
        {
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Resolved through the helper on every use rather than held in a field.
        /// </summary>
        private IAttributeProvider AttributeProvider => _dataObjectHelper.ProviderAccess.AttributeProvider;

        #region IV2ViewItem Members

        public override long ExtendedViewItemPrimaryID
        {
            get
            {
                return this.ExtendedViewItemDataObject.viewitemattrid;
            }
            set
            {
                this.ExtendedViewItemDataObject.viewitemattrid = value;
            }
        }

        public override string DataAddress
        {
            get
            {
                return this.ExtendedViewItemDataObject.dataaddress;
            }

            set
            {
                this.ExtendedViewItemDataObject.dataaddress = value;
            }
        }

        public long LookupFilterID
        {
            get
            {
                return this.ExtendedViewItemDataObject.lookupfilterid;
            }
            set
            {
                this.ExtendedViewItemDataObject.lookupfilterid = value;
            }
        }

        public AttributeOption ViewItemAttributeFlags
        {
            get
            {
                // The stored long is narrowed to int before becoming an AttributeOption, so only
                // the low 32 bits of the column take part in flag tests.
                return (AttributeOption)(int)this.ExtendedViewItemDataObject.flags;
            }

            set
            {
                this.ExtendedViewItemDataObject.flags = (long)value;
            }
        }

        public DatasetDisplayMode DatasetDisplayMode
        {
            get
            {
                // Only the label bit decides the mode: any flags without DatasetLabelView,
                // including both dataset bits clear, read back as Full.
                if (GetFlag(AttributeOption.DatasetLabelView))
                {
                    return DatasetDisplayMode.Label;
                }
                else
                {
                    return DatasetDisplayMode.Full;
                }
            }

            set
            {
                // Writing both bits keeps them exclusive for Full and Label; any other mode clears
                // both, which the getter reports as Full.
                this.SetFlag(value == DatasetDisplayMode.Full, AttributeOption.DatasetFullView);
                this.SetFlag(value == DatasetDisplayMode.Label, AttributeOption.DatasetLabelView);
            }
        }

        public bool DisplayAsDropdown
        {
            get { return this.GetFlag(AttributeOption.DisplayAsDropdown); }
            set { this.SetFlag(value, AttributeOption.DisplayAsDropdown); }
        }

        public bool DisableCreateFromLookup
        {
            get { return this.GetFlag(AttributeOption.DisableCreateFromLookup); }
            set { this.SetFlag(value, AttributeOption.DisableCreateFromLookup); }
        }

        public bool DisableDisplayInNewWindow
        {
            get { return this.GetFlag(AttributeOption.DisableDisplayInNewWindow); }
            set { this.SetFlag(value, AttributeOption.DisableDisplayInNewWindow); }
        }

        public bool ShowFilterDataSetAsFilter
        {
            get { return this.GetFlag(AttributeOption.ShowFilterDatasetAsFilter); }
            set { this.SetFlag(value, AttributeOption.ShowFilterDatasetAsFilter); }
        }

        public bool DisplayAsRadioButtons
        {
            get { return this.GetFlag(AttributeOption.DisplayAsRadioButtons); }
            set { this.SetFlag(value, AttributeOption.DisplayAsRadioButtons); }
        }
        public bool IsMutliAttributeAutocomplete
        {
            get { return this.GetFlag(AttributeOption.IsMultiAttributeAutocomplete); }
            set { this.SetFlag(value, AttributeOption.IsMultiAttributeAutocomplete); }
        }
        public bool IsNewDatasetBehavior
        {
            get { return this.GetFlag(AttributeOption.IsNewDatasetBehavior); }
            set { this.SetFlag(value, AttributeOption.IsNewDatasetBehavior); }
        }
        public bool AllowNone
        {
            get { return this.GetFlag(AttributeOption.AllowNoneValue); }
            set { this.SetFlag(value, AttributeOption.AllowNoneValue); }
        }
        public bool AllowOther
        {
            // Derived, not stored: it is true exactly when the IsReadOnly bit is clear, and there
            // is no setter.
            get { return this.IsReadOnly == false; }
        }

        public bool DisplayVertical
        {
            get { return this.GetFlag(AttributeOption.DisplayVertical); }
            set { this.SetFlag(value, AttributeOption.DisplayVertical); }
        }

        public bool IsDisplayPlaceholder
        {
            get { return this.GetFlag(AttributeOption.IsDisplayPlaceholder); }
            set { this.SetFlag(value, AttributeOption.IsDisplayPlaceholder); }
        }

        #endregion

        protected override void SetExtendedViewItemId(long viewItemId)
        {
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }

        /// <summary>
        /// Every flag-backed property in this class goes through this test against
        /// ViewItemAttributeFlags.
        /// </summary>
        public bool GetFlag(AttributeOption ao)
        {
            return FlagUtility.IsFlagSet(this.ViewItemAttributeFlags, ao);
        }

        public void SetFlag(bool setting, AttributeOption option)
        {
            // Reads the current flags, applies the change through FlagUtility and writes the whole
            // value back through ViewItemAttributeFlags, so it updates the extended record's flags
            // column.
            this.ViewItemAttributeFlags = (AttributeOption)FlagUtility.SetFlag(this.ViewItemAttributeFlags, option, setting);
        }

        /// <summary>
        /// Loads the object that a related attribute points to; a non-related item, or a last
        /// attribute the provider cannot find, gives null.
        /// </summary>
        public IObject GetRelatedObject(ISession session, IObject wvObject)
        {
            long id = 0;

            if (IsRelatedAttribute)
            {
                var dottedAddress = this.DataAddress;

                // strip off last part because we're already looking at it as a view item
                int lastIndex = dottedAddress.LastIndexOf('.');
                // For example, the address 5.12.40 becomes 5.12: the value at that path on
                // wvObject is taken as the related object's ID, and the class comes from attribute
                // 40. An address with no dot, or whose only dot is at index 0, is used unchanged.
                if (lastIndex > 0)
                {
                    dottedAddress = dottedAddress.Substring(0, lastIndex);
                }

                var attribute = AttributeProvider.FromID(session.DataSourceName, this.LastAttributeID);

                if (attribute != null)
                {
                    // Convert.ToInt64 turns a null attribute value into 0, so a missing link
                    // requests object 0 from the object provider.
                    id = Convert.ToInt64(wvObject.GetAttributeValueBy(dottedAddress, false));

                    var relatedObject = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, attribute.Class, id, GetObjectFlags.BaseObject);

                    return relatedObject;
                }
            }

            return null;
        }

        public bool IsShowLabel
        {
            get { return this.GetFlag(AttributeOption.ShowLabel); }
            set { this.SetFlag(value, AttributeOption.ShowLabel); }
        }

        public bool IsVisible
        {
            get { return this.GetFlag(AttributeOption.IsVisible); }
            set { this.SetFlag(value, AttributeOption.IsVisible); }
        }

        public bool IsReadOnly
        {
            get { return this.GetFlag(AttributeOption.IsReadOnly); }
            set { this.SetFlag(value, AttributeOption.IsReadOnly); }
        }

        public bool IsRequired
        {
            get { return this.GetFlag(AttributeOption.IsRequired); }
            set { this.SetFlag(value, AttributeOption.IsRequired); }
        }

        public bool IsCalendar
        {
            get { return this.GetFlag(AttributeOption.IsCalendar); }
            set { this.SetFlag(value, AttributeOption.IsCalendar); }
        }

        public bool IsDataSet
        {
            get { return this.GetFlag(AttributeOption.IsDataSet); }
            set { this.SetFlag(value, AttributeOption.IsDataSet); }
        }

        /// <summary>
        /// Computed once and cached in _isLookup. The IsLookup bit is honoured for number and text
        /// attributes, for related attributes, for data set items whose attribute has a DataID
        /// above zero, and when the attribute cannot be found; any other found attribute is forced
        /// to false.
        /// </summary>
        public bool IsLookup
        {
            get
            {
                if (!_isLookup.HasValue)
                {
                    var attr = AttributeProvider.FromID(DataSourceName, AttributeID);
                    if (attr != null)
                    {
                        var attrType = attr.Type;

                        if (attrType == AttributeType.Number || attrType == AttributeType.Text)
                        {
                            _isLookup = GetFlag(AttributeOption.IsLookup);
                        }
                        else if (IsRelatedAttribute)
                        {
                            _isLookup = GetFlag(AttributeOption.IsLookup);
                        }
                        else if (IsDataSet && attr.DataID > 0)
                        {
                            _isLookup = GetFlag(AttributeOption.IsLookup);
                        }
                        else
                        {
                            _isLookup = false;
                        }
                    }
                    else
                    {
                        _isLookup = GetFlag(AttributeOption.IsLookup);
                    }
                }

                return _isLookup.Value;
            }
        }

        public bool Resizable
        {
            get { return this.GetFlag(AttributeOption.Resizable); }
            set { this.SetFlag(value, AttributeOption.Resizable); }
        }

        public bool IsMultiLine
        {
            get { return this.GetFlag(AttributeOption.IsMultiLine); }
            set { this.SetFlag(value, AttributeOption.IsMultiLine); }
        }

        /// <summary>
        /// Gets or sets the preloaded data set to use.
        /// </summary>
        public ICoreObjectList<IDataSetValue> DataSet
        {
            get { return _dataSet; }
            set { _dataSet = value; }
        }

        public long AttributeID
        {
            get
            {
                // A value of -1 is the not-yet-parsed sentinel; parsing sets this and
                // LastAttributeID together.
                if (-1 == _attributeId)
                {
                    setAttributeIds();
                }

                return _attributeId;
            }
        }

        public long LastAttributeID
        {
            get
            {
                if (-1 == _lastAttributeId)
                {
                    setAttributeIds();
                }

                return _lastAttributeId;
            }
        }

        public bool IsRelatedAttribute
        {
            get
            {
                // An item is related when the IsRelated bit is set or, failing that, when the data
                // address contains a dot, such as 5.12. The setter changes only the bit, so
                // setting false cannot make a dotted address non-related.
                if (this.GetFlag(AttributeOption.IsRelated))
                {
                    return true;
                }

                if (!String.IsNullOrEmpty(DataAddress) && DataAddress.Contains("."))
                {
                    // if the dotted address has more than one attribute it is by definition
                    // a related attribute lookup.
                    return true;
                }

                return false;
            }
            set
            {
                this.SetFlag(value, AttributeOption.IsRelated);
            }
        }

        /// <summary>
        /// Explicit interface member: fetched from the attribute provider on each access using the
        /// cached AttributeID, and not stored.
        /// </summary>
        IAttribute IViewItemAttribute.Attribute
        {
            get
            {
                return AttributeProvider.FromID(DataSourceName, AttributeID);
            }
        }

        private void setAttributeIds()
        {
            // Splitting 5.12.40 gives attribute 5 and last attribute 40, while a single 7 gives 7
            // for both. Split always returns at least one element, so the empty-address test is
            // what skips the conversion; a non-numeric segment makes Convert.ToInt64 throw
            // FormatException.
            string[] parts = this.ExtendedViewItemDataObject.dataaddress.Split(new char[] { '.' });

            if (!this.ExtendedViewItemDataObject.dataaddress.Equals("")
                && parts.Length != 0)
            {
                _attributeId = Convert.ToInt64(parts[0]);
                _lastAttributeId = Convert.ToInt64(parts[parts.Length - 1]);
            }
        }

        public string GetPlaceholderText()
        {
            // Prefers help text as the placeholder and falls back to the localized display name
            // when help text is empty.
            if(!StringUtils.IsNotNullOrEmpty(HelpText))
            {
                return DisplayNameLocalized;
            }

            return HelpText;
        }
    }
}
