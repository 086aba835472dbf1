using System;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core;
using Meldanix.Common;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.FilterQuery;
using Meldanix.Core.Security.CryptoFactory;
using System.Threading;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a list of values that a <see cref="T:Meldanix.WorkView.Core.IDataField" /> object can contain. </summary>
    /// <remarks>
    /// <para>
    /// In the <see cref="Meldanix.WorkView" /> Web application, the items in a dataset
    /// are displayed as a list when a user makes a selection from a list box or drop-down list.
    /// </para>
    /// <para>
    /// When you get a dataset using a dataset identifier or display
    /// name, it is created on demand from the underlying data store. To prevent
    /// unnecessary load on the database, obtain a reference to a dataset only once and then
    /// reuse it as needed. </para></remarks>
    public class DataSet : BasicDataObjectContainer<FenteLor.rmdataset>, IDataSet
    {
        /// <summary>
        /// Gets the name of the data source that contains the dataset. </summary>
        /// <value>
        /// String containing the name of the data source.
        /// </value>
        public string DataSourceName { get; private set; }

        private Lazy<ICoreObjectList<IAttribute>> _attributes;
        private readonly FenteLor.rmexternaldatasetinfo _externalInfo;
        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Meldanix.WorkView.Core.DataSet" /> class. </summary>
        internal DataSet(string dataSourceName, FenteLor.rmdataset dataObject, FenteLor.rmexternaldatasetinfo externalInfo, IDataObjectHelper dataObjectHelper) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
            _externalInfo = externalInfo;

            // PublicationOnly lets racing threads each run the loader, but only the first result
            // is stored and exceptions are not cached. A failed load is retried on the next
            // access.
            _attributes = new Lazy<ICoreObjectList<IAttribute>>(() =>
            {
                return GetAttributes();

            }, LazyThreadSafetyMode.PublicationOnly);

            // Same lazy rule as the attributes. This is the per-instance value cache used by
            // GetDataSetValues when Cacheable is true.
            _dateSetValues = new Lazy<ICoreObjectList<IDataSetValue>>(() =>
            {
                return DataSetValueProvider.GetDataSetValuesForDataSetID(DataSourceName, this);
            }, LazyThreadSafetyMode.PublicationOnly);
        }

        private IProviderAccess ProviderAccess
        {
            get { return _dataObjectHelper.ProviderAccess; }
        }

        private IServiceAccess ServiceAccess
        {
            get { return _dataObjectHelper.ServiceAccess; }
        }

        private IDataSetValueProvider DataSetValueProvider
        {
            get { return ProviderAccess.DataSetValueProvider; }
        }

        private IDataSetProvider DataSetProvider
        {
            get { return ProviderAccess.DataSetProvider; }
        }

        private IAttributeProvider AttributeProvider
        {
            get { return ProviderAccess.AttributeProvider; }
        }

        private IFilterProvider FilterProvider
        {
            get { return ProviderAccess.FilterProvider; }
        }

        private IFilterQueryService FilterQueryService
        {
            get { return ServiceAccess.FilterQueryService; }
        }

        private IDataSetValueService DataSetValueService
        {
            get { return ServiceAccess.DataSetValueService; }
        }

        #region "Dataset Properties"

        /// <summary>
        /// Gets the unique identifier for the dataset. </summary>
        /// <value>Read-only long value containing the unique identifier of the dataset.</value>
        [DatabaseColumn("datasetid")]
        public long ID
        {
            get { return DataObject.datasetid; }
        }

        /// <summary>
        /// Gets the name of the dataset. </summary>
        /// <value>Read-only string containing the dataset name.</value>
        [DatabaseColumn("datasetname")]
        public string Name
        {
            get { return DataObject.datasetname; }
        }

        /// <summary>
        /// Gets the unique identifier of a dataset's parent. </summary>
        /// <value>Read-only long value containing the unique identifier of the dataset's parent, if any.</value>
        [DatabaseColumn("parentid")]
        public long ParentID
        {
            get { return DataObject.parentid; }
        }

        /// <summary>
        /// Gets the flags (attributes) associated with the dataset. </summary>
        /// <value>Read-only <see cref="T:Meldanix.WorkView.Core.DataSetFlags" /> value containing the flags that apply to the dataset.</value>
        [DatabaseColumn("flags")]
        public DataSetFlags Flags
        {
            get { return (DataSetFlags)DataObject.flags; }
        }

        /// <exclude />
        private bool Cacheable
        {
            get
            {
                // _externalInfo is read only for external or filter-backed datasets, so it may be
                // null for an ordinary dataset without throwing here.
                if (IsExternal || IsFilterDataSet)
                {
                    if (_externalInfo.bcache == 0)
                        return false;
                }
                return true;
            }
        }

        [DatabaseColumn("extappflags")]
        public long ExtappFlags
        {
            get { return DataObject.extappflags; }
        }

        /// <summary>
        /// Gets a boolean indicating whether the dataset is sharable or is owned by a specific <see cref="N:Meldanix.WorkView" /> component. </summary>
        /// <value>Boolean value indicating the dataset is sharable.</value>
        [DatabaseColumn("bsharable", -1)]
        public bool Sharable
        {
            get { return DataObject.bsharable != 0; }
        }

        /// <summary>
        /// Gets the name of a column in an external table. Used when connecting to an external data source. </summary>
        /// <value>String value containing the column name.</value>
        /// <remarks>External data sources, such as those created through Filter Nodes, may have picklist options rooted in
        /// an external system or database.  This property returns the column within the external system
        /// or database that defines these options. </remarks>
        public string ExtColumnName
        {
            get { return _externalInfo.extcolumnname; }
        }

        /// <summary>
        /// Gets the name of an external table that maintains the dataset values. </summary>
        /// <value>String value containing the table name.</value>
        /// <remarks>External data sources, such as those created through Filter Nodes, may have picklist options rooted in
        /// an external system or database.  This property returns the table within the external system
        /// or database that defines these options.</remarks>
        public string ExtTableName
        {
            get { return _externalInfo.exttablename; }
        }

        /// <summary>
        /// Gets the name of a linked server database that contains the dataset. Used to connect to an external ODBC data source. </summary>
        /// <value>String value containing the name of the linked server database.</value>
        public string LinkedServerDBName
        {
            get { return _externalInfo.linkedserverdbname; }
        }

        /// <summary>
        /// Gets the name of the linked server. Used to connect to an external ODBC data source. </summary>
        /// <value>String value containing the name of the linked server database.</value>
        public string LinkedServerName
        {
            get { return _externalInfo.linkedservername; }
        }

        /// <summary>
        /// Gets the password of the account used to connect with an external ODBC data source. </summary>
        /// <value>String value containing the account password.</value>
        public string OdbcPassword
        {
            get { return _externalInfo.rmextodbcpassword; }
        }

        /// <summary>
        /// Gets the name of an ODBC source. Used to connect to an external ODBC data source. </summary>
        /// <value>String value containing the source name.</value>
        public string OdbcSourceName
        {
            get { return _externalInfo.rmextodbcsourcename; }
        }

        /// <summary>
        /// Gets the user name of the account used to connect with an external ODBC data source. </summary>
        /// <value>String value containing the account user name.</value>
        public string OdbcUserName
        {
            get { return _externalInfo.rmextodbcusername; }
        }

        /// <summary>
        /// Gets the vector (salt) used to encrypt the dataset password. </summary>
        /// <value>String value containing the values that represent the vector.</value>
        /// <remarks>This value is empty if the password is not encrypted (that is, the <see cref="F:Meldanix.WorkView.Core.DataSetFlags.ProtectedPassword" /> flag is not set for the dataset).</remarks>
        internal string InitializationVector { get { return _externalInfo.initvectordata; } }

        /// <summary>
        /// Gets the key used to encrypt the dataset password. Always returns <c>null</c>. </summary>
        internal string EncryptionKey
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the encryption algorithm used to encrypt the dataset password. </summary>
        /// <value>Long value containing the ID for the encryption algorithm.</value>
        /// <remarks>This value is empty if the password is not encrypted (that is, the <see cref="F:Meldanix.WorkView.Core.DataSetFlags.ProtectedPassword" /> flag is not set for the dataset).</remarks>
        internal long EncryptionType { get { return _externalInfo.encryptiontype; } }

        /// <summary>
        /// Gets the unique identifier for the filter that data objects in the dataset are based on (in case of filter datasets). </summary>
        /// <value>
        /// Long value containing the ID for the underlying filter.
        /// </value>
        public long FilterID
        {
            get { return _externalInfo.filterid; }
        }

        /// <summary>
        /// Gets a Boolean value representing whether or not to get distinct results, rather than all results. </summary>
        /// <remarks>
        /// <para>
        /// When querying external data, the external system returns query results much the same as a data table in a database object.
        /// If the returned query result contains only one column, a corresponding data set can convert that data table to an array of values.
        /// </para>
        /// <para>
        /// In some cases, these external results might return duplicate values as part of the result set.  These duplicate values can be difficult
        /// to distinguish from unique values without some additional mechanism to guarantee uniqueness when displaying these results.
        /// </para>
        /// <para>
        /// Because of this, there is a flag within the data set configuration to indicate that its values should be sourced from a distinct, rather
        /// than a complete set of values.  When this value is <c>true</c>, the values from this set will be sourced as a set of distinct results.
        /// When this value is <c>false</c>, all values will be returned from the underlying query.
        /// </para>
        /// </remarks>
        public bool GetDistinctResults
        {
            // The flag is inverted. Distinct results are the default, and setting
            // DoNotGetDistinctExternalDataSetValues turns them off.
            get { return !(Flags.IsFlagSet(DataSetFlags.DoNotGetDistinctExternalDataSetValues)); }
        }

        /// <summary>
        /// Returns connection pool attributes (key-value pairs) for the dataset. </summary>
        /// <value>Read-only <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IAttribute" /> values.</value>
        public ICoreObjectList<IAttribute> Attributes
        {
            get { return _attributes.Value; }
        }

        private ICoreObjectList<IAttribute> GetAttributes()
        {
            var attributes = new CoreObjectList<IAttribute>();

            // Attributes are listed for the whole data source and then filtered by this dataset's
            // ID, so each first access scans every attribute in the source.
            foreach (IAttribute attribute in AttributeProvider.GetAttributes(DataSourceName))
            {
                if (attribute.DataID == ID)
                    attributes.Add(attribute);
            }

            return attributes;
        }

        #endregion  // Dataset Properties

        #region Dataset Flags

        /// <summary>
        /// Returns whether or not the dataset represents an external data source. </summary>
        /// <value>Read-only Boolean value indicating whether this is an external dataset.</value>
        /// <remarks>The database flags that indicate whether the dataset is external are <see cref="F:Meldanix.WorkView.DatabaseFlagConstants.EXTGATEDATASOURCE" />
        /// and <see cref="F:Meldanix.WorkView.DatabaseFlagConstants.UNITYEXTGATEDATASOURCE" />.
        /// </remarks>
        public bool IsExternal
        {
            // True when either external flag bit is set. The two bits are tested separately so
            // that either one alone counts.
            get { return (Flags & DataSetFlags.UnityExternalDataSource) > 0 || (Flags & DataSetFlags.ExternalDataSource) > 0; }
        }

        /// <summary>
        /// Gets whether or not the dataset is backed by a filter. </summary>
        /// <value><b>true</b> if the dataset is backed by a filter; otherwise <b>false</b>.</value>
        /// <remarks>The database flag that indicates whether the dataset is filter backed is <see cref="F:Meldanix.WorkView.DatabaseFlagConstants.EXTGATEFILTERBACKEDDATASOURCE" />.</remarks>
        [DatabaseColumn("flags", (long)DataSetFlags.IsFilterDataSet)]
        public bool IsFilterDataSet
        {
            get { return Flags.IsFlagSet(DataSetFlags.IsFilterDataSet); }
        }

        /// <summary>
        /// Gets whether or not to prepend the constraint discovered in #ID currently set for a field when the data 
        ///  set is used for retrieving associated data values. </summary>
        /// <value>
        /// <para><b>true</b> if the clause constraints should be prepended to the expression; otherwise, <b>false</b>.</para>
        /// </value>
        /// <remarks>This behavior is supported only for dataset fields linked to filter nodes
        /// with the gateExtsourceIncludeCurrentValue behavior enabled.  The database flag that indicates whether this behavior is
        /// enabled is <see cref="F:Meldanix.WorkView.DatabaseFlagConstants.EXTGATEPREPENDCONSTRAINTFORCURRENTVALUE" />.</remarks>
        [DatabaseColumn("flags", (long)DataSetFlags.PrependConstraintForCurrentValue)]
        public bool PrependConstraintForCurrentValue
        {
            get { return Flags.IsFlagSet(DataSetFlags.PrependConstraintForCurrentValue); }
        }
        #endregion


        #region Values methods

        private Lazy<ICoreObjectList<IDataSetValue>> _dateSetValues;

        /// <summary>
        /// Queries for and returns the values contained in the dataset. </summary>
        /// <remarks>No arguments are required for this method.</remarks>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values that
        /// contains the <see cref="P:Meldanix.WorkView.Core.IDataSetValue.DataValue" />, <see cref="P:Meldanix.WorkView.Core.IDataSetValue.DataSetID" />,
        /// and <see cref="P:Meldanix.WorkView.Core.IDataSetValue.SequenceID" /> values for each value in the dataset.
        /// Cached values are returned when the dataset is cacheable; otherwise the values are retrieved from the database.</returns>
        public ICoreObjectList<IDataSetValue> GetDataSetValues()
        {
            // Only external and filter-backed datasets can turn caching off, through bcache. When
            // caching is off, every call reloads from the provider. When it is on, the list is
            // loaded once per instance and later changes in the store are not seen.
            if (Cacheable)
                return _dateSetValues.Value;
            else
                return DataSetValueProvider.GetDataSetValuesForDataSetID(DataSourceName, this);
        }

        /// <summary>
        /// This method returns data set values that are generated from a filter instead of traditional data
        /// </summary>
        /// <param name="session"> A <see cref="Meldanix.WorkView.Core.Session"/> object that represents the current session.</param>
        /// <returns> a collection of <see cref="Meldanix.WorkView.Core.IDataSetValue"/> created from the filter's results</returns>
        public ICoreObjectList<IDataSetValue> GetDataSetValuesFromFilter(ISession session)
        {
            var dataSetValues = new CoreObjectList<IDataSetValue>();
            // Only filter-backed datasets may build values from a filter. Any other dataset throws
            // before any query runs.
            if (IsFilterDataSet)
            {
                long sequenceId = 0;
                var filter = FilterProvider.FromID(session.DataSourceName, FilterID);

                var filterPropsDs = new CreateFilterQueryProps(session, filter);
                var createFilterQueryService = FilterQueryService.CreateFilterQuery(filterPropsDs);

                // The filter runs under the caller's session and data source, not this dataset's
                // DataSourceName.
                foreach (ViewData filterResults in createFilterQueryService.Execute())
                {
                    if (filterResults != null)
                    {
                        // Each value takes the result row's ID and its description (stock view address "2").
                        // Sequence IDs count from 0 in result order, and null rows are skipped
                        // without using up a number. For example, rows A, null, B get sequence IDs
                        // 0 and 1.
                        IDataSetValue dataSetValue = DataSetValueService.CreateInstance(session.DataSourceName, filterResults.ID, filterResults.GetFieldValueBy("2").ToString(), this.ID, sequenceId++);
                        dataSetValues.Add(dataSetValue);
                    }
                }
            }
            else
                throw new Exception("Specified dataset is not backed by a filter");       
            return dataSetValues;
        }

        /// <summary>
        /// Gets the data set object values of a given parent data set id. </summary>
        /// <param name="parentDataId">A <see cref="T:System.Int64" /> value that represents the parent identifier of items returned from the dataset. Set to  
        ///<b> -1</b> to retrieve all values from the dataset.</param>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values.</returns>
        public ICoreObjectList<IDataSetValue> GetDataSetValues(long parentDataId)
        {
            ICoreObjectList<IDataSetValue> dataSetValues = GetDataSetValues();
            // -1 returns the shared list itself rather than a copy, so a caller that changes it
            // also changes the cached values when the dataset is cacheable.
            if (parentDataId == -1)
                return dataSetValues;
            var filteredList = new CoreObjectList<IDataSetValue>();

            foreach (IDataSetValue dataValue in dataSetValues)
            {
                // Any other ID, including 0, is an exact match on ParentDataID. 0 therefore
                // returns top-level values, unlike the legacy overload where 0 returns an empty
                // list.
                if (dataValue.ParentDataID == parentDataId)
                    filteredList.Add(dataValue);
            }
            return filteredList;
        }

        /// <summary>
        /// Gets the values in a dataset for a given parent value. </summary>
        /// <param name="parentValue">A <see cref="T:System.String" /> value that represents the parent value of items found in this dataset, such as the ID of an existing record.</param>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values.</returns>
        public ICoreObjectList<IDataSetValue> GetDataSetValues(string parentValue)
        {
            return GetDataSetValues(parentValue, null);
        }

        /// <summary>
        /// Retrieves the items for a child dataset based on the parent value of another item and optional search string. </summary>
        /// <param name="parentValue">A <see cref="T:System.String" /> value that represents the parent value of items found in this dataset, such as the ID of an existing record.</param>
        /// <param name="search">An optional <see cref="T:System.String" /> value that indicates the text items returned from the dataset should start with. Ignores case when comparing items; if omitted, all dataset items are returned.</param>
        /// <param name="useLegacyRetrieval">An optional <see cref="T:System.Boolean" /> value that indicates whether to use legacy retrieval. Default is false.</param>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values.</returns>
        /// <remarks>
        /// Retrieves the items for a child dataset based on the parent value of another item and optional search string.
        /// Only the dataset values whose (<b>datavalue</b>) values start with the specified <i>search</i> text are returned.
        /// If <i>useLegacyRetrieval</i> is true and no parent value is found, all values of this dataset are considered.
        /// </remarks>
        public ICoreObjectList<IDataSetValue> GetDataSetValues(string parentValue, string search, bool useLegacyRetrieval = false)
        {
            // get all values for the current set; initially we get all values
            ICoreObjectList<IDataSetValue> returnValue = GetDataSetValues();

            // Parent lookup runs only for child datasets. With ParentID zero or less, the full
            // value list (cached or reloaded) passes straight to the search filter below.
            if (ParentID > 0)
            {
                // The parent dataset is fetched from the provider on every call, so each filtered
                // lookup on a child dataset also loads the parent's value list.
                ICoreObjectList<IDataSetValue> parentValues = DataSetProvider.FromID(DataSourceName, ParentID).GetDataSetValues();

                // default to getting all values
                long parentDataId = useLegacyRetrieval ? -1 : 0;

                // find the parent so we can get the correct values
                if (!String.IsNullOrEmpty(parentValue))
                {
                    foreach (IDataSetValue dataValue in parentValues)
                    {
                        // Ordinal, case-sensitive match on the parent's display text. Only the
                        // first matching parent is used, so duplicate parent labels resolve to the
                        // earliest one in the list.
                        if (String.Compare(dataValue.DataValue, parentValue) == 0)
                        {
                            parentDataId = dataValue.ID;
                            break;
                        }
                    }
                }

                // now get values for the parent
                returnValue = useLegacyRetrieval ? GetDataSetValuesLegacy(parentDataId) : GetDataSetValues(parentDataId);
            }

            // if we have a search string to filter with, we need to rip out things that don't start
            // with the specified string and return that...
            if (!String.IsNullOrEmpty(search) && returnValue.Count > 0)
            {
                var temp = new CoreObjectList<IDataSetValue>();
                foreach (IDataSetValue dataValue in returnValue)
                {
                    // Culture-aware, case-insensitive prefix match. For example, search "ab" keeps
                    // "Abc" and "ABx" but drops "xab". A value whose DataValue is null throws
                    // here.
                    if (dataValue.DataValue.StartsWith(search, StringComparison.CurrentCultureIgnoreCase))
                        temp.Add(dataValue);
                }

                returnValue = temp;
            }

            return returnValue;
        }

        private int _maxLength;

        /// <summary>
        /// Retrieves a count of the number of characters in the longest value in the dataset. </summary>
        /// <value>Read-only integer value containing the number of characters in the longest value.</value>
        public int MaxEntryLength
        {
            get
            {
                // The result is memoized only once it is positive. An empty dataset, or one whose
                // values are all empty strings, is rescanned on every access.
                if (_maxLength <= 0)
                {
                    foreach (IDataSetValue dataValue in GetDataSetValues())
                    {
                        if (dataValue.DataValue.Length > _maxLength)
                            _maxLength = dataValue.DataValue.Length;
                    }
                }
                return _maxLength;
            }
        }

        /// <remarks>This method is only intended for use with dataset encrypted with <see cref="F:Meldanix.WorkView.Core.DataSetFlags.ProtectedPassword" />.</remarks> 
        public string GetPlainTextPassword()
        {
            // Returns an empty string, rather than the stored text, when no password is stored or
            // when the ProtectedPassword flag is clear.
            if (string.IsNullOrWhiteSpace(OdbcPassword) || !Flags.IsFlagSet(DataSetFlags.ProtectedPassword))
                return string.Empty;

            // Decryption uses the helper for this data source in the Dataset context, together
            // with the stored algorithm ID and initialization vector saved with the password.
            var password = CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.Dataset);

            return password.Decrypt(new CryptoProperties()
            {
                AlgorithmID = EncryptionType,
                Entropy = this.InitializationVector,
                EncryptedValue = this.OdbcPassword
            });
        }

        /// <summary>
        /// Returns the values of a dataset for the given parent data set id
        /// </summary>
        /// <param name="parentDataId">The parent identifier; <b>-1</b> returns all values and <b>0</b> returns an empty list.</param>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values.</returns>
        /// <remarks>
        /// This method uses a integer value as the parent, to reflect the database
        /// schema.
        /// </remarks>
        public ICoreObjectList<IDataSetValue> GetDataSetValuesLegacy(long parentDataId)
        {
            ICoreObjectList<IDataSetValue> values = null;

            // Negative values other than -1 match no branch and return null, not an empty list.
            if (parentDataId == -1)   // get all
            {
                values = GetDataSetValues();
            }
            else if (parentDataId == 0)  // return an empty list
            {
                values = new CoreObjectList<IDataSetValue>();
            }
            else if (parentDataId > 0)  // get all child values for this parent
            {
                values = GetChildValuesForParent(parentDataId);
            }

            return values;
        }

        /// <summary>
        /// Returns the values of a dataset for the given parent value using legacy retrieval.
        /// </summary>
        /// <param name="parentValue">The parent value of items found in this dataset.</param>
        /// <returns>An <see cref="T:Meldanix.Common.Core.ICoreObjectList`1" /> of <see cref="T:Meldanix.WorkView.Core.IDataSetValue" /> values.</returns>
        public ICoreObjectList<IDataSetValue> GetDataSetValuesLegacy(string parentValue)
        {
            return GetDataSetValues(parentValue, null, true);
        }

        /// <summary>
        /// Same filter as GetDataSetValues(long) for positive IDs. It is kept separate so the
        /// legacy path never treats 0 as a match.
        /// </summary>
        private ICoreObjectList<IDataSetValue> GetChildValuesForParent(long parentDataId)
        {
            var childValues = new CoreObjectList<IDataSetValue>();

            foreach (IDataSetValue value in GetDataSetValues())
            {
                if (parentDataId == value.ParentDataID) // the child must have the parents KeyId
                    childValues.Add(value);
            }

            return childValues;
        }

        #endregion
    }
}
