/*
 * Looks up resource records for a named data source and turns them into IResource objects through
 * the helper factory. A lookup by ID goes through the generic FromID helper, and a lookup by file
 * name runs a direct query. The stylesheet, resource and backup path requests are passed straight
 * to the system property provider. The class keeps no state of its own beyond the injected
 * collaborators.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ResourceDataAccess : DataAccessBase, IResourceDataAccess
    {
        private readonly ISystemPropertyProvider _systemPropertyProvider;
        private readonly IDBCommandDataAccess _dbCommandDataAccess;
        private readonly IHelperObjectFactory _helperObjectFactory;

        /// <summary>
        /// Matches rmresource rows on an exact file name; the single value is supplied when
        /// GetFromResourceFileName executes it.
        /// </summary>
        private IQuery _getResourceByFileName = Select.From<rmresource>()
                                                                .Where.Column(rmresource.Columns.RESOURCEFILENAME).Equals.Value
                                                                .EndQuery;
        public ResourceDataAccess(ISystemPropertyProvider systemPropertyProvider, IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
        {
            _systemPropertyProvider = systemPropertyProvider;
            _dbCommandDataAccess = dbCommandDataAccess;
            _helperObjectFactory = helperObjectFactory;
        }

        public IResource GetResource(string dataSourceName, long resourceId)
        {
            // Wraps the factory so FromID can turn the fetched rmresource row into an IResource
            // tied to the same data source.
            Func<rmresource, IResource> createObject = (dObj) =>
            {
                return _helperObjectFactory.CreateResource(dataSourceName, dObj);
            };

            return _dbCommandDataAccess.FromID<IResource, rmresource>(dataSourceName, resourceId, createObject);
        }

        public IResource GetFromResourceFileName(string dataSourceName, string resourceFileName)
        {
            var data = GetNewDatabaseContext(dataSourceName).Execute(_getResourceByFileName, resourceFileName);

            // If several rows share the file name, only the first returned is used, and the query
            // sets no ordering.
            var dataObject = data.FirstOrDefault();

            if (dataObject != null)
            {
                return _helperObjectFactory.CreateResource(dataSourceName, dataObject.GetDataObject<rmresource>());
            }

            // A file name with no match yields null rather than throwing, so callers must check
            // the result.
            return null;
        }

        /// <summary>
        /// Each path getter only forwards the data source name to the system property provider.
        /// </summary>
        public string GetStyleSheetPath(string dataSourceName)
        {
            return _systemPropertyProvider.GetStyleSheetPath(dataSourceName);
        }
        public string GetResourcePath(string dataSourceName)
        {
            return _systemPropertyProvider.GetResourcePath(dataSourceName);
        }

        public string GetResourceBackupPath(string dataSourceName)
        {
            return _systemPropertyProvider.GetResourceBackupPath(dataSourceName);
        }
    }
}
