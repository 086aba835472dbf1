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
using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     Retrieves medical records, charts, and masterpatientindexes from a specified ID
    /// </summary>
    internal interface IRecordLoader : IPatientRecordProvider, IChartProvider, IMasterPatientIndexProvider, IMedicalRecordProvider
    {
        /// <summary>
        ///     Finds a record specified by the given external ID.
        /// </summary>
        /// <param name="id"></param>
        IRelatedPatientRecords FindMPIAndMRNByMRNExternalID(IMedRecExternalID id);

    }
}
