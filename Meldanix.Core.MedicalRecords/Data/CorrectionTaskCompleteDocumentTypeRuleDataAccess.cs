using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Loads the document type rules used when correction tasks are completed.
    /// </summary>
    internal class CorrectionTaskCompleteDocumentTypeRuleDataAccess : DataAccessBase
    {
        #region Constructors

        /// <summary>
        /// Constructor that takes the name of the data source
        /// </summary>
        /// <param name="datasourceName">name of the data source</param>
        public CorrectionTaskCompleteDocumentTypeRuleDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Constructor that takes the session object
        /// </summary>
        /// <param name="session">session object</param>
        public CorrectionTaskCompleteDocumentTypeRuleDataAccess(Session session) : base(session.DataSourceName)
        {
        }
        #endregion

        /// <summary>
        /// Returns every rule with no filtering; an empty table yields an empty list.
        /// </summary>
        public CorrectionTaskCompleteDocumentTypeRuleList GetAllRules()
        {
            return _getAllRules.ExecuteListAs<CorrectionTaskCompleteDocumentTypeRuleList>(this.NewDataOperation());
        }

        private static IQuery _getAllRules =
            Select.From<compcorrectionitrules>().EndQuery;
    }
}
