using System;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Attributes;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Allows metadata for filter.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    internal class FilterEntryAttribute : FilterEntryAttributeProperties, IFilterEntryAttribute {

        /// <summary>
        /// Allows metadata for filter.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="dataObject"></param>
        /// <param name="dataObjectHelper"></param>
        internal FilterEntryAttribute(string dataSourceName, rmfilterentryattribute dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            // Both the data source name and the helper are checked before use, so a bad argument
            // fails here rather than on the first provider lookup.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            DataSourceName = dataSourceName;
            // Only the two providers are kept, not the helper itself; later lookups go through
            // these references.
            _providerAccess = dataObjectHelper.ProviderAccess;
            _localizedConfigItemProvider = dataObjectHelper.LocalizedConfigItemProvider;
        }
        /// <summary>
        /// Allows metadata for filter.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="dataObjectHelper"></param>
        internal FilterEntryAttribute(string dataSourceName, IDataObjectHelper dataObjectHelper)
            : this(dataSourceName, new rmfilterentryattribute(), dataObjectHelper) { }

        /// <summary>
        /// Every provider lookup in this class is keyed by this name, so it must stay the same data
        /// source the entry was loaded from.
        /// </summary>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// The operator.
        /// </summary>
        [DatabaseColumn("rmoperator")]
        public wvOperator Operator
        {
            // The stored long is cast straight to the enum; a value with no matching member still
            // comes back as that raw number.
            get { return (wvOperator)DataObject.rmoperator; }
            set { DataObject.rmoperator = (long)value; }
        }

        /// <summary>
        /// Whether or not this attribute is required in this criteria metadata.
        /// </summary>
        [DatabaseColumn("required", -1)]
        public bool Required
        {
            // Any nonzero stored value reads as true, while the setter writes only 0 or 1.
            get { return DataObject.required != 0; }
            set { DataObject.required = (long)(value ? 1 : 0); }
        }

        /// <summary>
        /// Whether or not duplicate values are allowed in this criteria metadata.
        /// </summary>
        [DatabaseColumn("allowduplicates", -1)]
        public bool AllowDuplicates
        {
            get { return DataObject.allowduplicates != 0; }
            set { DataObject.allowduplicates = (long)(value ? 1 : 0); }
        }

        /// <summary>
        /// The sequence of this attribute within the filter.
        /// </summary>
        public long Sequence
        {
            get { return SequenceID; }
        }

        /// <summary>
        /// Determines if the this <see cref="IAttribute"/> has a mask.
        /// </summary>
        public bool HasAttributeMask
        {
            get
            {
                // The result is cached after the first read, so a mask added to the attribute
                // later is not seen by this instance. Reading it loads LastAttribute, which throws
                // if the attribute lookup returns null.
                return (_hasAttributeMask ?? (_hasAttributeMask = (LastAttribute.AttributeMaskId != 0))).Value == true;
            }
        }

        /// <summary>
        /// If there is an attribute mask associated with this attribute metadata,
        /// this returns the pattern from the mask, otherwise it returns null
        /// </summary>
        public string AttributeMaskPattern
        {
            get
            {
                // The pattern is loaded once and then cached. With no mask, or a null pattern from
                // the mask, this stays null and the lookup runs again on every read.
                if (HasAttributeMask && _attributeMaskPattern == null)
                {
                    var attributeMask = _providerAccess.AttributeMaskProvider.FromID(DataSourceName, LastAttribute.AttributeMaskId);
                    _attributeMaskPattern = attributeMask.AttributeMaskPattern;
                }
                return _attributeMaskPattern;
            }
        }

        /// <summary>
        /// If there is an attribute mask associated with this attribute metadata,
        /// this returns the placeholder value from the mask, otherwise it returns false
        /// </summary>
        public string AttributeMaskPlaceholder
        {
            get
            {
                // The placeholder is cached the same way as the pattern; the mask lookup repeats
                // on each read while the cached value is still null.
                if (HasAttributeMask && _attributeMaskPlaceholder == null)
                {
                    var attributeMask = _providerAccess.AttributeMaskProvider.FromID(DataSourceName, LastAttribute.AttributeMaskId);
                    _attributeMaskPlaceholder = attributeMask.AttributeMaskPlaceholder;
                }
                return _attributeMaskPlaceholder;
            }
        }

        /// <summary>
        /// The value is marked as obsolete because connectorflags is not set by anything within Unity,
        /// but may have been used by legacy code that does not exist in Unity anymore.
        /// All author filter pages are Unity filter pages.
        /// </summary>
        [Obsolete]
        [DatabaseColumn("connectorflags")]
        public long ConnectorFlags
        {
            get { return DataObject.connectorflags; }
        }
        /// <summary>
        /// The value is marked as obsolete because groupingflags is not set by anything within Unity,
        /// but may have been used by legacy code that does not exist in Unity anymore.
        /// All author filter pages are Unity filter pages.
        /// </summary>
        [Obsolete]
        [DatabaseColumn("groupingflags")]
        public long GroupingFlags
        {
            get { return DataObject.groupingflags; }
        }

        /// <summary>
        /// Get the value of the prompt string in the user's language.
        /// This property is the localized version of :ref:`Meldanix.WorkView.Core.IFilterEntryAttributeProperties.PromptString<IFilterEntryAttribute_PromptString_2290995097>`.
        /// </summary>
        public string PromptStringLocalized
        {
            get
            {
                // The lookup runs on every read, with no cache, so a translation added at run time
                // shows up at once.
                var localizedConfigItem = _localizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.FilterEntryAttribute, ID);
                
                if (localizedConfigItem == null)
                {
                    // When no translation exists, the stored untranslated prompt is used.
                    return PromptString;
                }
                
                return localizedConfigItem.TranslatedValue;
            }
        }

        /// <summary>
        /// Get the associated <see cref="IFilter"/>.
        /// </summary>
        public IFilter Filter
        {
            // The filter is fetched on every read and never cached here.
            get { return _providerAccess.FilterProvider.FromID(DataSourceName, FilterID); }
        }

        public long AttributeId
        {
            get
            {
                // The id is parsed from DataAddress once and cached, so changing DataAddress later
                // does not change this value.
                if (!_lastAttributeId.HasValue)
                {
                    // Only the last segment of a dotted address names the attribute, so "12.34.56"
                    // gives 56. A plain "56" has no dot and is parsed as a whole. A leading dot
                    // (position 0) falls through to parsing the whole string, which throws.
                    var lastDotPos = DataAddress.LastIndexOf('.');
                    if (lastDotPos > 0)
                        _lastAttributeId = Convert.ToInt64(DataAddress.Substring(lastDotPos + 1));
                    else
                        _lastAttributeId = Convert.ToInt64(DataAddress);
                }
                return _lastAttributeId.Value;
            }
        }

        /// <inheritdoc />
        public virtual IAttribute LastAttribute
        {
            get
            {
                // The local starts as null, so the provider is queried on every read; nothing is
                // cached between calls.
                IAttribute lastAttribute = null;
                if (lastAttribute == null)
                {
                    // Get the actual atttribute
                    lastAttribute = _providerAccess.AttributeProvider.FromID(DataSourceName, AttributeId);
                }
                return lastAttribute;
            }
        }

        /// <inheritdoc />
        public long UserNum
        {
            get
            {
                // The filter is looked up with the extra false argument, and a missing filter
                // yields user number 0 instead of throwing.
                var filter = _providerAccess.FilterProvider.FromID(DataSourceName, FilterID, false);
                return filter != null ? filter.UserNum : 0;
            }
        }

        /// <inheritdoc />
        public string AttributeName
        {
            get
            {
                var attr = LastAttribute;
                // A missing attribute gives an empty name, so the XML export still gets a value.
                return attr != null ? attr.Name : String.Empty;
            }
        }

        /// <inheritdoc />
        public AttributeType AttributeDataType
        {
            get
            {
                // Unlike AttributeName, this does not check for null, so a missing attribute
                // throws here.
                return LastAttribute.Type;
            }
        }

        /// <inheritdoc />
        public long DataSetId
        {
            get
            {
                var dataSetId = 0L;
                // The data set id is only taken for data set drop-downs whose attribute id is
                // above 100; for anything else it is 0.
                if (this.DropDownType == ConstraintDropDownType.DataSetList
                    && this.AttributeId > 100L)
                {
                    dataSetId = this.LastAttribute.DataID;
                }
                return dataSetId;
            }
        }

        /// <summary>
        /// Name of the dataSet with id <see cref="DataSetId"/> associated with the attribute.
        /// </summary>
        public IDataSet DataSet
        {
            get
            {
                // Zero or below means no data set, so the provider is never asked for it.
                return DataSetId > 0 ?
                    _providerAccess.DataSetProvider.FromID(DataSourceName, DataSetId) : null;
            }
        }

        /// <summary>
        /// Converts this filter context metadata into an XML representation.
        /// </summary>
        /// <returns>XML string</returns>
        public string ToXML()
        {
            // This is only the starting buffer size; the builder grows when the output is longer.
            StringBuilder sb = new StringBuilder(800);
            string opValue = string.Empty;
            // The two null-test operators get their own literal forms. Every other operator goes
            // through the shared conversion.
            if (Operator == wvOperator.NullValue)
            {
                opValue = "null";
            }
            else if (Operator == wvOperator.NotNulValue)
            {
                opValue = "!null";
            }
            else
            {
                opValue = WorkViewUtilities.OperatorToString(Operator);
            }

            sb.AppendLine("<Element NAME=\"KeywordType\">");
            // DataLength is written only for Short and Float types. Both attributeID and
            // classAttributeID carry the same parsed id.
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"DataType\"><![CDATA[{0}]]></PROPERTY>", Convert.ToInt64(AttributeDataType));
            if (AttributeDataType == AttributeType.Short || AttributeDataType == AttributeType.Float)
            {
                sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"DataLength\"><![CDATA[{0}]]></PROPERTY>", Convert.ToInt64(LastAttribute.DataLen));
            }
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"attributeID\"><![CDATA[{0}]]></PROPERTY>", AttributeId);
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"classAttributeID\"><![CDATA[{0}]]></PROPERTY>", AttributeId);
            sb.AppendFormat("<PROPERTY DATATYPE=\"String\" NAME=\"classAttributeName\"><![CDATA[{0}]]></PROPERTY>", AttributeName);
            sb.AppendFormat("<PROPERTY DATATYPE=\"String\" NAME=\"dataAddress\"><![CDATA[{0}]]></PROPERTY>", DataAddress);
            // Any drop-down type other than Never counts as using a data set.
            sb.AppendFormat("<PROPERTY DATATYPE=\"Boolean\" NAME=\"UseDataSet\"><![CDATA[{0}]]></PROPERTY>", DropDownType != ConstraintDropDownType.Never ? "true" : "false");
            // CaseSensitive is always written as true, whatever the entry holds.
            sb.AppendFormat("<PROPERTY DATATYPE=\"Boolean\" NAME=\"CaseSensitive\"><![CDATA[{0}]]></PROPERTY>", "true");
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"displayDataSetID\"><![CDATA[{0}]]></PROPERTY>", DataSetId);
            sb.AppendFormat("<PROPERTY DATATYPE=\"Boolean\" NAME=\"RequiredRetrieval\"><![CDATA[{0}]]></PROPERTY>", Required);
            // DataSet does a fresh lookup on each read, so this block may query the provider up to
            // three times.
            if (this.DataSet != null)
            {
                sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"displayDataSetParentID\"><![CDATA[{0}]]></PROPERTY>", this.DataSet.ParentID);
                sb.AppendFormat("<PROPERTY DATATYPE=\"Boolean\" NAME=\"isFilterDataSet\"><![CDATA[{0}]]></PROPERTY>", this.DataSet.IsFilterDataSet ? "true" : "false");
            }
            // The ID property carries the whole DataAddress, not the entry's ID. A dotted address
            // is written as is, even though the element is typed Long.
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"ID\"><![CDATA[{0}]]></PROPERTY>", DataAddress);
            sb.AppendFormat("<PROPERTY DATATYPE=\"String\" NAME=\"DefaultOp\"><![CDATA[{0}]]></PROPERTY>", opValue);
            // Values go into CDATA without escaping, so a prompt or name that contains "]]>" would
            // break the XML.
            sb.AppendFormat("<PROPERTY DATATYPE=\"String\" NAME=\"promptString\"><![CDATA[{0}]]></PROPERTY>", PromptStringLocalized);
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"SearchType\"><![CDATA[{0}]]></PROPERTY>", (long)DropDownType);
            sb.AppendFormat("<PROPERTY DATATYPE=\"Long\" NAME=\"FilterID\"><![CDATA[{0}]]></PROPERTY>", FilterID);
            sb.AppendLine("</Element>");

            return sb.ToString();
        }

        private string _attributeMaskPattern;
        private string _attributeMaskPlaceholder;
        private long? _lastAttributeId;
        private bool? _hasAttributeMask;
        private readonly IProviderAccess _providerAccess;
        private readonly Meldanix.Providers.ILocalizedConfigItemProvider _localizedConfigItemProvider;
    }
}
