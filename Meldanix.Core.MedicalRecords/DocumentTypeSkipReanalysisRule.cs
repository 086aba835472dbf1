using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A class within Meldanix.Core.MedicalRecords.
    /// </summary>
    [DataObject(TableName = "mritemtypebypassrules", PrimaryKeyField = "itemtyperulenum")]
    internal class DocumentTypeSkipReanalysisRule : DataObjectContainer<FenteLor.mritemtypebypassrules>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region Member Variables

        /// <summary>
        /// The rules are loaded once per data source and cached under the
        /// DocumentTypeSkipReanalysis key, so table changes show only after that cache entry is
        /// refreshed.
        /// </summary>
        private static DatasourceLoader<DocumentTypeSkipReanalysisRuleList> _rulesLoader =
            new DatasourceLoader<DocumentTypeSkipReanalysisRuleList>(DocumentTypeSkipReanalysisRuleListLoader);
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentTypeSkipReanalysisRule()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identifies this rule item.
        /// </summary>
        public long ID
        {
            get { return dataObject.itemtyperulenum; }
        }

        /// <summary>
        /// Facility for which this rule will apply.
        /// </summary>
        public long FacilityID
        {
            get { return dataObject.facilitynum; }
        }

        /// <summary>
        /// Document Type for which this rule will apply.
        /// </summary>
        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the Document Type is a Skip Document Type.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="documentTypeID">Document Type ID.</param>
        /// <param name="facilityID">Facility ID.</param>
        /// <returns>True if the document type is to be excluded from delinquency analysis, false if it is not.</returns>
        public static bool IsSkipDocumentType(Session session, long documentTypeID, long facilityID)
        {
            // A rule applies only when both document type and facility match; there is no
            // catch-all facility.
            return GetAllDocumentTypeSkipReanalysisRule(session.DataSourceName).Any(rule => rule.DocumentTypeID == documentTypeID && rule.FacilityID == facilityID);
        }

        #endregion

        #region Private Methods

        public static DocumentTypeSkipReanalysisRuleList GetAllDocumentTypeSkipReanalysisRule(string datasource)
        {
            return CoreUtility.GetDatasourceCollection<DocumentTypeSkipReanalysisRuleList>(datasource, _rulesLoader, CacheKey.DocumentTypeSkipReanalysis);
        }

        /// <summary>
        /// Loads all document type skip rules.
        /// </summary>
        /// <param name="datasource">The data source.</param>
        /// <returns>A document type skip rule list.</returns>
        public static DocumentTypeSkipReanalysisRuleList DocumentTypeSkipReanalysisRuleListLoader(string datasource)
        {
            DocumentTypeSkipReanalysisRuleDataAccess dataAccess = new DocumentTypeSkipReanalysisRuleDataAccess(datasource);
            return dataAccess.GetAllRules();
        }



        #endregion
    }

    /// <summary>
    /// A list of Document Type Skip Analysis Rules.
    /// </summary>
    internal class DocumentTypeSkipReanalysisRuleList : DataObjectList<DocumentTypeSkipReanalysisRule>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentTypeSkipReanalysisRuleList()
        {
        }
    }
}
