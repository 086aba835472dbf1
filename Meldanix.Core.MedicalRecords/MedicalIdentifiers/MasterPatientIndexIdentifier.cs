/*
 * Resolves master patient index records through the shared identifier base, either from numeric
 * record ids or from an index number together with its assigning authority.
 */
using System;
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
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    internal sealed class MasterPatientIndexIdentifier : MedicalIdentifierBase<MasterPatientIndex, mstrptindex>
    {
        /// <summary>
        /// The base rejects a null session or id list and turns the ids into a list once before
        /// querying.
        /// </summary>
        internal static MasterPatientIndexList FromMPIIDList(
            Session session,
            IEnumerable<long> mpiIdList)
        {
            // Looks up by numeric record ids rather than by index number.
            return FromIDList<MasterPatientIndexList>(session, mpiIdList);
        }

        internal static MasterPatientIndex FromMasterPatientIndexNumber(
                    Session session,
                    string masterPatientIndexNumber,
                    string assigningAuthority)
        {
            // Gives null when configuration requires an authority and none is supplied; a blank
            // index number is rejected by the base guard.
            return FromID(session, masterPatientIndexNumber, assigningAuthority);
        }
    }
}
