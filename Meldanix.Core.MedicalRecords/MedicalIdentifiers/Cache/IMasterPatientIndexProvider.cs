/*
 * Declares the two master patient index lookups that MasterPatientIndexByExternalIDCache loads
 * entries through, one for each kind of key the cache holds.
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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Master patient index lookups by external identifier or index number.
    /// </summary>
    internal interface IMasterPatientIndexProvider
    {
        /// <summary>
        /// Serves the cache's external-key LoadItemByKey, so its result is what gets cached under
        /// that identifier.
        /// </summary>
        MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID);

        /// <summary>
        /// Serves the cache's long-key LoadItemByKey for internal index numbers.
        /// </summary>
        MasterPatientIndex MPIFromInternalID(long mpinum);
    }
}
