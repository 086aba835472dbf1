/*
 * A single-method contract. An implementation receives the caller's Session and returns an
 * AssignChartlessDocumentsSetupData object built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Loads the setup data used when assigning chartless documents.
    /// </summary>
    public interface IAssignChartlessDocumentsSetupDataLoader {
        /// <summary>
        /// The Session is the only input, so anything the loader needs has to come from it or from
        /// the implementation itself.
        /// </summary>
        AssignChartlessDocumentsSetupData LoadData(Session session);
    }
}
