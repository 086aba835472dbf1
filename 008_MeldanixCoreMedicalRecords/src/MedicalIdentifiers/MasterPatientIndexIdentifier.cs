using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    internal sealed class MasterPatientIndexIdentifier : MedicalIdentifierBase<MasterPatientIndex, mstrptindex>
    {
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
            return FromID(session, masterPatientIndexNumber, assigningAuthority);
        }
    }
}
