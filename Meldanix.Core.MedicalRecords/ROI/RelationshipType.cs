/*
 * Wraps a relxrequesttype data object as a relationship type whose Name reads and writes that
 * object's requestorrelation field. The list of configured relationship types for a data source is
 * fetched with CoreUtility.GetDatasourceCollection, passing the ROIRelationshipType cache key. It
 * also passes a static loader delegate that builds the list through RelationshipTypeDataAccess for
 * that data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Creates a new instance of the RelationshipType class.
    /// Use RelationshipType.GetConfiguredRelationshipTypes to get the known list of RelationshipTypes.
    /// </summary>
    public class RelationshipType : CoreDataObjectContainerDataSourceBased<relxrequesttype>
    {
        public RelationshipType()
        {
        }

        internal RelationshipType(string datasourceName, relxrequesttype relationshipDO)
        {
            // Both arguments are checked before any field is set, so a null argument throws and
            // leaves the new object unfilled.
            Guard.VerifyArgumentNotNull(relationshipDO, "relxrequesttype", (string)null);
            Guard.VerifyArgumentNotNull(datasourceName, "datasourceName", (string)null);

            DataSourceName = datasourceName;
            dataObject = relationshipDO;
        }

        public string Name
        {
            // Passes straight through to the wrapped data object, so a change to Name changes the
            // object's requestorrelation value.
            get { return dataObject.requestorrelation; }
            set { dataObject.requestorrelation = value; }
        }

        internal static RelationshipTypeList GetConfiguredRelationshipTypes(string datasourceName)
        {
            // The ROIRelationshipType cache key and the loader delegate are passed together; the
            // loader is what actually reads the configured types for the named data source.
            return CoreUtility.GetDatasourceCollection<RelationshipTypeList>(datasourceName, _configuredRelationshipTypeLoader, CacheKey.ROIRelationshipType);
        }

        /// <summary>
        /// Static field, so every call of GetConfiguredRelationshipTypes hands the same delegate
        /// instance to GetDatasourceCollection.
        /// </summary>
        private static DatasourceLoader<RelationshipTypeList> _configuredRelationshipTypeLoader =
            new DatasourceLoader<RelationshipTypeList>(configuredRelationshipTypeLoader);

        private static RelationshipTypeList configuredRelationshipTypeLoader(string datasource)
        {
            // A new data access object is built for the data source on each load call.
            Meldanix.Core.MedicalRecords.ROI.Data.RelationshipTypeDataAccess dataAccess = new Meldanix.Core.MedicalRecords.ROI.Data.RelationshipTypeDataAccess(datasource);
            return dataAccess.GetConfiguredRelationshipTypes();
        }
    }
}
