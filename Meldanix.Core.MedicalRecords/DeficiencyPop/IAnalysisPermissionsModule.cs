/*
 * Declares two permission checks used by analysis code: one against the medical-records privileges
 * held by the current session and one against access to a given chart.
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
using Meldanix.Core.MedicalRecords;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop {
    interface IAnalysisPermissionsModule {
        /// <summary>
        /// Takes the privileges as a params array, so callers can list any number of them inline.
        /// </summary>
        void VerifySessionHasOneOf(params MedicalRecordsPrivilegeType[] medRecPrivs);
        void VerifyChartAccess(IChart chart);
    }
}
