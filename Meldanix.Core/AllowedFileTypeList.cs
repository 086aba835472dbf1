using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Strongly typed list of <see Cref = "AllowedFileType" /> objects.
    /// </summary>
    public class AllowedFileTypeList : DataObjectList<AllowedFileType>
    {
        /// <summary>
        /// One loader shared by the whole class. The cached list is kept separately for each data
        /// source.
        /// </summary>
        static DatasourceLoader<AllowedFileTypeList> _allowedFileTypesLoader =
            new DatasourceLoader<AllowedFileTypeList>(LoadAllowedFileTypes);

        static AllowedFileTypeList LoadAllowedFileTypes(string dataSourceName)
        {
            // Loads every file type to document type association for the data source.
            var dal = AllowedFileTypeDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            AllowedFileTypeList allAllowedFileTypes = dal.GetAllowedFileTypes();
            // The list is read-only because the same cached instance is handed to every caller.
            allAllowedFileTypes.MakeReadOnly();
            return allAllowedFileTypes;
        }

        /// <summary>
        /// Gets, or creates and caches, the list of all allowed file types
        /// </summary>
        /// <param name="dataSourceName">Data source to get allowed file types for.</param>
        /// <returns>The requested <see cref="AllowedFileTypeList"/>.</returns>
        public static AllowedFileTypeList GetCachedList(string dataSourceName)
        {
            // Returns the cached list under AllowedFileTypes, or loads it on first use.
            return CoreUtility.GetDatasourceCollection<AllowedFileTypeList>(dataSourceName, _allowedFileTypesLoader, CacheKey.AllowedFileTypes);
        }
    }

}
