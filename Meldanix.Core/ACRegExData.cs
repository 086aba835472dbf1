using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a row in the ACRegExData table.
    /// </summary>
    public sealed class ACRegExData : CoreDataObjectContainerDataSourceBased<zoneregexdata>
    {
        #region Public Methods

        /// <summary>
        /// Returns all of the ACRegExData for a Data Source
        /// </summary>
        /// <param name="datasourceName">The Data Source</param>
        /// <returns>ACRegExDataList contianing ACRegExData defined for the
        /// Data Source</returns>
        public static ACRegExDataList GetRegExData(string datasourceName)
        {
            // The list is cached per data source and loaded through the static loader only when
            // the cache entry is missing.
            return CoreUtility.GetDatasourceCollection<ACRegExDataList>(datasourceName, _datasourceLoader, CacheKey.ACConfigRexExData);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// A new data access object is created on each load; this runs only when the cache has to
        /// be filled.
        /// </summary>
        private static ACRegExDataList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dao = new DataCaptureDataAccess(datasourceName);
            return dao.GetAllACRegExData();
        }
        #endregion

        /// <summary>
        /// The primary key of the table
        /// </summary>
        public long RegExID
        {
            get { return dataObject.zoneregexnum; }
            set { dataObject.zoneregexnum = value; }
        }

        /// <summary>
        /// The unique GUID associated to the ACRegEx
        /// </summary>
        public string GUID
        {
            get { return dataObject.aggregateguid; }
            set { dataObject.aggregateguid = value; }
        }

        /// <summary>
        /// The regular expression of the ACRegEx
        /// </summary>
        public string RegEx
        {
            get { return dataObject.zoneregexpression; }
            set { dataObject.zoneregexpression = value; }
        }

        /// <summary>
        /// The description of the ACRegEx
        /// </summary>
        public string RegExDescription
        {
            get { return dataObject.regexdescription; }
            set { dataObject.regexdescription = value; }
        }

        /// <summary>
        /// The small version of the regular expression of the ACRegEx
        /// </summary>
        public string RegExSmall
        {
            get { return dataObject.matchexpression; }
            set { dataObject.matchexpression = value; }
        }

        #region Constructors

        /// <summary>
        /// URSAC Default Constructor
        /// </summary>
        public ACRegExData()
        {
        }
        #endregion
        /// <summary>
        /// The loader is kept in a static field so every lookup for this type goes through the same
        /// loader instance.
        /// </summary>
        private static DatasourceLoader<ACRegExDataList> _datasourceLoader = new DatasourceLoader<ACRegExDataList>(loadDatasource);

    }

    /// <summary>
    /// Represents a list of ACRegExData
    /// </summary>
    public sealed class ACRegExDataList : DataObjectList<ACRegExData>
    {
        #region Constructors
        /// <summary>
        /// URSAC Default Constructor
        /// </summary>
        public ACRegExDataList()
        {
        }
        #endregion
    }
}
