using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Core.Configuration;
using Meldanix.ReportingDashboards.Core.Services;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Core.Providers;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core
{
    /// <summary>
    /// Loaded design item.
    /// </summary>
    public class DataProvider : ConfigObject<rptdataprovider>, IDataProvider
    {

        private List<IDataProviderDisplayColumn> _displayColumns;
        private List<IDataProviderInputColumn> _inputParameters;
        private Guid _engineId = Guid.Empty;
        IConfigurationPropertyBag _configProps;

        /// <summary>
        /// Added this constructor to keep Data Dictionary checks satisfied. DO NOT USE.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DataProvider()
        {
        }

        /// <summary>
        /// Loads a data provider.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        /// <param name="data">Property for the data provider data object.</param>
        internal DataProvider(string dataSourceName, rptdataprovider data) : base(data)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(data, nameof(data));

            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// The data source.
        /// </summary>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// Data Provider ID
        /// </summary>
        public override long ID
        {
            get { return dataObject.rptprovidernum; }
            internal set { dataObject.rptprovidernum = value; }
        }


        /// <summary>
        /// Data Provider Name
        /// </summary>
        public override string Name
        {
            get { return dataObject.rptdataprovidername; }
            set { dataObject.rptdataprovidername = value; }
        }

        /// <summary>
        /// Data Provider Description
        /// </summary>
        public override string Description
        {
            get { return dataObject.helptext; }
            set { dataObject.helptext = value; }
        }

        /// <summary>
        /// User id that created data provider.
        /// </summary>
        public override long OwnerID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// Create date
        /// </summary>
        public override DateTime CreateDate
        {
            get { return dataObject.createdate; }
        }

        /// <summary>
        /// Lock type of the current config object.
        /// </summary>
        public override ConfigLockType LockType
        {
            get { return ConfigLockType.DataProvider; }
        }

        /// <summary>
        /// Scope the current config object should lock at.
        /// </summary>
        public override ICoreAbsLockable LockScope
        {
            get { throw new NotImplementedException("TODO"); }
        }

        /// <summary>
        /// Data Provider Name
        /// </summary>
        public string NameLocalized
        {
            get { return Name; }
        }


        /// <summary>
        /// Query engine ID.
        /// </summary>
        public Guid QueryEngineID
        {
            // The parsed engine ID is cached on first read; a stored all-empty GUID is parsed
            // again on each read because it matches the unset marker.
            get
            {
                if (_engineId == Guid.Empty)
                {
                    // Guid.Parse throws if the stored engine ID is null or not a valid GUID
                    // string.
                    _engineId = Guid.Parse(dataObject.queryengineid);
                }
                return _engineId;
            }
        }


        /// <summary>
        /// Last modified date
        /// </summary>
        public DateTime LastModified
        {
            get { return dataObject.lastmodified; }
        }


        /// <summary>
        /// Max Result limit.
        /// </summary>
        public long Limit
        {
            get { return dataObject.maxresultlimit; }
        }

        /// <summary>
        /// Flags for this data.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary>
        /// Caching options for this data.
        /// </summary>
        public DataProviderCachingOption CachingOption
        {
            // The caching option is derived from the same flag bits exposed by Flags, not from a
            // separate column.
            get { return Meldanix.Common.Core.ReportServices.Utilities.GetDataProviderCachingOption(dataObject.flags); }
        }

        /// <summary>
        /// Caching time to live for this data.
        /// </summary>
        public long CacheTTL
        {
            // With caching switched off the TTL reads as zero, whatever value is stored.
            get { return CachingOption == DataProviderCachingOption.None ? 0 : dataObject.cachettl; }
        }

        public long DataProviderBlobID
        {
            get { return dataObject.obblobnum; }
            set { dataObject.obblobnum = value; }
        }

        /// <summary>
        /// Method to test a flag is set.
        /// </summary>
        /// <remarks>
        /// If flag passed in equals None, method will return false.
        /// </remarks>
        /// <param name="flag">Flag to test.</param>
        /// <returns>True, if the flag is set within the flags.</returns>
        public bool IsFlagSet(DataProviderFlags flag)
        {
            return FlagUtility.IsFlagSet(Flags, flag);
        }



        /// <summary>
        /// Gets all the display columns on this data provider.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IDataProviderDisplayColumn> GetDisplayColumns(IDataProviderDataAccess da)
        {
            // Display columns and input parameters are loaded together by one query; whichever
            // getter runs first fills both lists.
            if (_displayColumns == null)
            {
                InitDisplayColumnsAndParameters(da);
            }

            // Each column is cloned so callers cannot change the cached list entries.
            foreach (var column in _displayColumns)
            {
                yield return column.Clone();
            }
        }

        /// <summary>
        /// Gets all the input parameters in this data provider
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IDataProviderInputColumn> GetInputColumns(IDataProviderDataAccess da)
        {
            if (_inputParameters == null)
            {
                InitDisplayColumnsAndParameters(da);
            }

            foreach (var column in _inputParameters)
            {
                yield return column.Clone();
            }
        }

        /// <summary>
        /// The property bag is built once and then cached; later calls ignore the passed-in data
        /// access and blob access and return the same instance.
        /// </summary>
        public IConfigurationPropertyBag GetConfiguration(IDataProviderDataAccess da, ICoreAbsBlobAccess blobAccess)
        {
            if (_configProps == null)
            {
                InitConfigurationPropertyBag(da, blobAccess);
            }
            return _configProps;
        }
        #region Element Serialization/Deserialization
        public override Element ToElement()
        {
            // This is a bit of a hack to serialize a data object with read only members            
            return DataObjectUtils.ToElement(dataObject);
        }

        public override void Initialize(IDashboardModule dashboardModule, Element fromElem)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Makes a deep copy of this
        /// </summary>
        /// <returns></returns>
        public override ConfigObject<rptdataprovider> Clone()
        {
            // Cached columns, engine ID and property bag are not carried over; the clone reloads
            // them on demand.
            var obj = (rptdataprovider)dataObject.Clone();

            return new DataProvider(DataSourceName, obj);
        }

        /// <summary>
        /// Override Tostring
        /// </summary>
        /// <returns>Data Provider name and ID</returns>
        public override String ToString() => $"{Name} [#{ID}]";

        #region GetHashCode Override for caching purposes.
        /// <summary>
        /// Returns a hashcode representing the instance.
        /// </summary>
        /// <returns>The int hash code.</returns>
        public override int GetHashCode() => ID.GetHashCode();

        /// <summary>
        /// Returns true if this instance equals the parameter.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>True, if it equals the object.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DataProvider dataProvider))
                return false;

            return ID == dataProvider.ID;
        }

        #endregion

        #region common/private methods
        void InitDisplayColumnsAndParameters(IDataProviderDataAccess da)
        {
            // Both lists are created before the query, so a provider with no columns ends up with
            // empty lists rather than reloading each time.
            _displayColumns = new List<IDataProviderDisplayColumn>();
            _inputParameters = new List<IDataProviderInputColumn>();

            foreach (var col in da.GetAllDataProviderColumns(DataSourceName, ID, null))
            {
                switch ((DataProviderColumnMode)col.columnmode)
                {
                    case DataProviderColumnMode.Column:
                        _displayColumns.Add(new DataProviderDisplayColumn(col));
                        break;
                    case DataProviderColumnMode.InputParam:
                        _inputParameters.Add(new DataProviderInputColumn(col));
                        break;
                    default:
                        // A column mode other than Column or InputParam stops loading with an
                        // exception, leaving both lists partly filled.
                        throw new ArgumentException($"Unknown column mode type: {(DataProviderColumnMode)col.columnmode}");
                }
            }
        }

        void InitConfigurationPropertyBag(IDataProviderDataAccess da, ICoreAbsBlobAccess blobAccess)
        {
            var propValues = new Dictionary<string, object>();
            IConfigurationPropertyBagProvider providerFactory = new ConfigurationPropertyBagProvider();
            IDataProviderConfigurationService settingReader = new DataProviderConfigurationService();

            // The enumerator is passed to the setting reader, which may consume more than one row
            // per property and reports through hasMore whether rows remain.
            using (var properties = da.GetDataProviderConfigurationProperties(DataSourceName, ID).GetEnumerator())
            {
                var hasMore = properties.MoveNext();
                while (hasMore)
                {
                    // The name is read before GetValue advances the enumerator, since Current may
                    // point at a later row afterwards.
                    var propertyName = properties.Current.propertyname;
                    var value = settingReader.GetValue(properties, out hasMore);
                    // Dictionary.Add throws if the same property name appears twice.
                    propValues.Add(propertyName, value);
                }
            }

            var configXml = default(string);

            // A blob ID of zero or less means no stored XML, and the bag is built with a null
            // configuration string.
            if (DataProviderBlobID > 0)
            {
                using (var reader = new StreamReader(blobAccess.ReadBlob<rptdataproviderxmlblob>(DataSourceName, DataProviderBlobID)))
                {
                    configXml = reader.ReadToEnd();
                }
            }

            _configProps = providerFactory.CreateConfigurationPropertyBag(propValues, configXml, true);
        }
        #endregion
    }
}
