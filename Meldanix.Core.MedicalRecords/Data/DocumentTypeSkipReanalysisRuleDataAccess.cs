/*
 * Reads every row of the mritemtypebypassrules table into a DocumentTypeSkipReanalysisRuleList. It
 * uses one static query that is built once and shared by all instances. Both constructors only
 * choose the data source: the Session overload reads DataSourceName and keeps nothing else, so no
 * session object is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class DocumentTypeSkipReanalysisRuleDataAccess : DataAccessBase
    {
        #region Static Queries

        /// <summary>
        /// The query has no Where clause, so callers get every rule and must do any filtering
        /// themselves.
        /// </summary>
        private static IQuery _getAllRules =
            Select.From<mritemtypebypassrules>()
            .EndQuery;

        #endregion

        #region Constructors

        public DocumentTypeSkipReanalysisRuleDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public DocumentTypeSkipReanalysisRuleDataAccess(Session session)
            : base(session.DataSourceName)
        {
        }

        #endregion

        #region Internal Methods

        public DocumentTypeSkipReanalysisRuleList GetAllRules()
        {
            return _getAllRules.ExecuteListAs<DocumentTypeSkipReanalysisRuleList>(NewDataOperation());
        }

        #endregion
    }
}
