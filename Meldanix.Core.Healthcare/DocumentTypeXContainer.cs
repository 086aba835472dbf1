/*
 * Maps document types to the clinical containers they belong to, with a flag that marks a
 * container as optional for a chart. All mapping rows for a data source are loaded once and cached
 * under a single key. Lookups filter that cached set by document type, and the single-item lookup
 * then picks one container type from the matches.
 */
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Healthcare
{
    public class DocumentTypeXContainer : CoreDataObjectContainerDataSourceBased<itemtypexcontainer>
    {
        public DocumentTypeXContainer()
            : base()
        { }

        public ClinicalContainerType ClinicalContainerType
        {
            get { return (ClinicalContainerType)dataObject.clinicalcontainernum; }
            set { dataObject.clinicalcontainernum = (long)value; }
        }

        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        public bool IsOptionalForChart
        {
            get
            {
                // True whenever the OptionalForChart bit is set in flags, whatever the other bits
                // hold.
                return FlagUtility.IsFlagSet(dataObject.flags, ContainerTypeFlags.OptionalForChart);
            }
        }

        public static DocumentTypeXContainer GetDocumentTypeXContainer(string dataSourceName, long documentTypeID, ClinicalContainerType clinicalContainerType)
        {
            // Returns null when the document type has no row for this container type; if there are
            // several, the first in cached order is returned.
            return GetDocumentTypeXContainers(dataSourceName, documentTypeID).FirstOrDefault(
                    documentTypeXContainer =>
                        documentTypeXContainer.ClinicalContainerType == clinicalContainerType);
        }

        public static IEnumerable<DocumentTypeXContainer> GetDocumentTypeXContainers(
            string dataSourceName, long documentTypeID)
        {
            DatasourceLoader<DocumentTypeXContainerList> loader = (dsn) => new DocumentTypeXContainerDataAccess(dsn).GetDocumentTypeXContainers();

            // The whole table is cached per data source and filtered on each call; the Where
            // result is lazy and is filtered again each time it is enumerated.
            var allCombinations = CoreUtility.GetDatasourceCollection(dataSourceName, loader,
                        CacheKey.HealthcareDocumentTypeXContainers);

            //Extract those entries that match the document type ID
            return allCombinations.Where(
                    documentTypeXContainer =>
                        documentTypeXContainer.DocumentTypeID == documentTypeID);
        }
    }
}
