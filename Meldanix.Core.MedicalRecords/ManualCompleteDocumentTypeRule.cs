/*
 * Represents one rule row that ties a document type to a facility, admit type and department, and
 * answers whether a document type is auto-complete for a given combination. The rule list for a
 * datasource is obtained through CoreUtility.GetDatasourceCollection, using a static loader
 * delegate and CacheKey.ManualCompleteDocumentTypeRules. IsAutoCompleteDocumentType scans that
 * list.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Linq;
    using Data;
    using Logging.Legacy;

    internal class ManualCompleteDocumentTypeRule : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<Schema.compchtitrules>, Meldanix.Data.Legacy.IDataIndexedById, ICoreObjectIndexedById
    {
        public ManualCompleteDocumentTypeRule()
        {
        }

        public long AdmitTypeID
        {
            get
            {
                return base.dataObject.admittypenum;
            }
        }

        public long DepartmentID
        {
            get
            {
                return base.dataObject.dptnum;
            }
        }

        public long DocumentTypeID
        {
            get
            {
                return base.dataObject.itemtypenum;
            }
        }

        public long FacilityID
        {
            get
            {
                return base.dataObject.facilitynum;
            }
        }

        public long ID
        {
            get
            {
                return base.dataObject.itemtyperulenum;
            }
        }

        public static bool IsAutoCompleteDocumentType( Session session, Chart chart, Document document )
        {
            // Takes the document type from the document and the facility, admit type and
            // department from the chart, then applies the four-field match in the overload below.
            return IsAutoCompleteDocumentType( session, document.DocumentTypeID, chart.FacilityNumber, chart.AdmitTypeID, chart.DepartmentNumber );
        }

        public static bool IsAutoCompleteDocumentType(Session session, long documentTypeID, long facilityID, long admitTypeID, long departmentID)
        {
            // A type is auto-complete unless some rule matches all four IDs exactly, so an empty
            // rule list makes every type auto-complete. Example: a rule (type 7, facility 2, admit
            // 3, department 5) makes (7,2,3,5) manual, but (7,2,3,6) stays auto-complete, because
            // each field is compared with plain equality.
            return ! GetAllManualCompleteDocumentTypeRules( session.DataSourceName ).Any( rule => rule.DocumentTypeID == documentTypeID && rule.FacilityID == facilityID && rule.AdmitTypeID == admitTypeID && rule.DepartmentID == departmentID);
        }

        public static ManualCompleteDocumentTypeRuleList GetAllManualCompleteDocumentTypeRules( string datasource )
        {
            // Hands the datasource name, the shared loader and the cache key to CoreUtility, which
            // returns the rule list for that datasource.
            return CoreUtility.GetDatasourceCollection<ManualCompleteDocumentTypeRuleList>( datasource, _rulesLoader, CacheKey.ManualCompleteDocumentTypeRules );
        }

        /// <summary>
        /// Reads every rule row for the datasource through the data access class. This is the
        /// method wrapped by the loader delegate.
        /// </summary>
        public static ManualCompleteDocumentTypeRuleList ManualCompleteDocumentRuleListLoader( string datasource )
        {
            Data.ManualCompleteDocumentTypeRuleDataAccess accessor = new Data.ManualCompleteDocumentTypeRuleDataAccess( datasource );
            return accessor.GetAllRules();
        }

        /// <summary>
        /// A single static delegate is passed to every cache lookup, so all datasources share the
        /// same load routine.
        /// </summary>
        private static DatasourceLoader<ManualCompleteDocumentTypeRuleList> _rulesLoader =
            new DatasourceLoader<ManualCompleteDocumentTypeRuleList>( ManualCompleteDocumentRuleListLoader );
    }
}
