/*
 * Wraps one filter view row and resolves its related filter, dotted address and attribute on
 * demand through the provider access held by the data object helper. The filter is loaded by ID
 * and cached once found. Its class, together with DataAddress, builds a dotted address that is
 * cached on first use, and the last attribute of that address feeds AttributeType, the float
 * precision values and MaxLength. Setting DataAddress converts the value to a numeric dotted
 * address in the context of the filter's class, so FilterID (or a supplied filter) should be in
 * place before DataAddress is assigned.
 */
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Make an <see cref="IAttribute"/> visible to the user (Thin Desktop).
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    internal class FilterViewAttribute : FilterViewAttributeProperties, IFilterViewAttribute
    {
        public FilterViewAttribute(string dataSourceName, rmfilterviewattribute dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            // A whitespace-only name is rejected here as well as null or empty.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

            _dataObjectHelper = dataObjectHelper;

            DataSourceName = dataSourceName;
        }

        public FilterViewAttribute(string dataSourceName, IDataObjectHelper dataObjectHelper, IFilter filter)
            : this(dataSourceName, dataObjectHelper)
        {
            // Presetting the cached filter means the Filter getter returns it without a provider
            // lookup; a null filter throws on the next line.
            _filter = filter;
            // Copying the ID keeps FilterID, which GetFilter and the stored row use, consistent
            // with the supplied filter.
            FilterID = _filter.ID;
        }

        public FilterViewAttribute(string dataSourceName, IDataObjectHelper dataObjectHelper)
            : this(dataSourceName, new rmfilterviewattribute(), dataObjectHelper) { }

        public string DataSourceName { get; private set; }

        private Meldanix.Providers.ILocalizedConfigItemProvider LocalizedConfigItemProvider => _dataObjectHelper.LocalizedConfigItemProvider;

        /// <inheritdoc />
        public long Sequence
        {
            get { return SequenceID; }
        }

        /// <inheritdoc />
        public AttributeType AttributeType
        {
            get
            {
                // -1 marks "not loaded yet". The first read resolves the attribute; if GetAttribute
                // returns null, -1 is returned and the lookup is retried on a later read.
                // A value set directly is kept without a lookup.
                if (_attributeType == AttributeType.Unknown)
                {
                    // This goes through the dotted address, so it needs a usable Class and
                    // DataAddress.
                    var attribute = GetAttribute();
                    if (attribute != null)
                    {
                        _attributeType = attribute.Type;
                    }
                }
                return _attributeType;
            }
            set
            {
                _attributeType = value;
            }
        }

        /// <inheritdoc />
        public override string DataAddress
        {
            get { return DataObject.dataaddress; }
            // With no filter, Filter?.Class passes a null class to the conversion. The filter is
            // looked up here by FilterID if not already cached.
            set { DataObject.dataaddress = WorkViewUtility.ConvertToNumericDottedAddress(_dataObjectHelper.ProviderAccess, DataSourceName, Filter?.Class, value); }
        }

        /// <inheritdoc />
        public string HeadingNameLocalized
        {
            get
            {
                // Looks up a translation by this row's ID; HeadingName is the fallback when there
                // is none.
                var localizedConfigItem = LocalizedConfigItemProvider.GetLocalizedName(
                    DataSourceName, ConfigurationItemType.FilterViewAttribute, ID);
                if (localizedConfigItem != null)
                {
                    return localizedConfigItem.TranslatedValue;
                }

                return HeadingName;
            }
        }

        /// <inheritdoc />
        public long UserNum { get; set; }

        /// <inheritdoc />
        public bool SpecifyFloatPrecision
        {
            get
            {
                // Each of these attribute-backed getters resolves the attribute again and returns
                // false or 0 when it cannot be found.
                var attribute = GetAttribute();
                return attribute != null && attribute.SpecifyFloatPrecision;
            }
        }

        /// <inheritdoc />
        public long MaximumFloatPrecision
        {
            get
            {
                var attribute = GetAttribute();
                return attribute != null ? attribute.MaximumFloatPrecision : 0;
            }
        }

        /// <inheritdoc />
        public long MinimumFloatPrecision
        {
            get
            {
                var attribute = GetAttribute();
                return attribute != null ? attribute.MinimumFloatPrecision : 0;
            }
        }

        /// <inheritdoc />
        public long MaxLength
        {
            get
            {
                var attribute = GetAttribute();
                return attribute != null ? attribute.DataLen : 0;
            }
        }

        /// <inheritdoc />
        public string NamedDataAddress
        {
            get
            {
                return GetDottedAddress().NamedDottedAddress;
            }
        }

        public IClass Class
        {
            get
            {
                // This can be null if the filter entity has been deleted
                return Filter != null ? Filter.Class : null;
            }
        }

        /// <inheritdoc />
        public IFilter Filter
        {
            get
            {
                if (_filter == null)
                {
                    // When GetFilter returns null, nothing is cached, so every later read queries
                    // the provider again.
                    _filter = GetFilter();
                }
                return _filter;
            }
        }

        /// <inheritdoc />
        public AttributeType SummaryAggregateType { get; set; }

        /// <inheritdoc />
        public bool IsDynamicAttribute
        {
            get { return _isDynamicAttribute; }
            set { _isDynamicAttribute = value; }
        }

        /// <inheritdoc />
        public bool IsInputVariable { get; set; }

        /// <inheritdoc />
        public IAttribute GetAttribute()
        {
            return GetDottedAddress().GetLastAttribute(false);
        }

        /// <inheritdoc />
        public IFilter GetFilter()
        {
            return _dataObjectHelper.ProviderAccess.FilterProvider.FromID(DataSourceName, FilterID, false);
        }

        /// <inheritdoc />
        public IDottedAddress GetDottedAddress()
        {
            if (_dottedAddress == null)
            {
                // Built once from Class and DataAddress as they are at the first call and reused
                // afterwards, including by NamedDataAddress and GetAttribute.
                _dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(
                    DataSourceName, Class, DataAddress);
            }
            return _dottedAddress;
        }

        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Starting at Unknown makes the first AttributeType read fetch the attribute's type.
        /// </summary>
        private AttributeType _attributeType = AttributeType.Unknown;

        private IDottedAddress _dottedAddress;

        private IFilter _filter;

        private bool _isDynamicAttribute;
    }
}
