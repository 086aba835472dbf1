using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    using System.Collections.Generic;
    using Meldanix.Core.Healthcare;
    using MedicalRecord = Meldanix.Core.MedicalRecords.MedicalRecord;
    using MedicalRecordList = Meldanix.Core.MedicalRecords.MedicalRecordList;
    using MasterPatientIndex = Meldanix.Core.MedicalRecords.MasterPatientIndex;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Data;
    using FenteLor;

    /// <summary>
    /// The return type for a MRN lookup method (either by an external ID or internal identifier).
    /// </summary>
    internal sealed class MedicalRecordIdentifier : MedicalIdentifierBase<MedicalRecord, medrec>
    {
        /// <summary>
        /// Return a list of matching MedicalRecordIdentifiers by the MRN.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="medicalRecordNumber">The medical record number.</param>
        /// <returns>A list of matching medical records.</returns>
        internal static MedicalRecordList FromMedicalRecordNumber(Session session, string medicalRecordNumber)
        {
            // Returns every medrec that matches the number, whatever its assigning authority.
            return FromID<MedicalRecordList>(session, medicalRecordNumber);
        }

        /// <summary>
        /// Return a single MedicalRecord corresponding to an MRN.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="medicalRecordNumber">The medical record number.</param>
        /// <param name="assigningAuthority">The assigning authority.</param>
        /// <returns>Either a matching MedicalRecord or an empty MedicalRecord.</returns>
        internal static MedicalRecord FromMedicalRecordNumber(Session session, string medicalRecordNumber, string assigningAuthority)
        {
            // An unmatched number gives an empty MedicalRecord, not null.
            return FromID(session, medicalRecordNumber, assigningAuthority);
        }

        /// <summary>
        /// Find MRNs corresponding to MPI number.
        /// <paramref name="session">The session.</paramref>
        /// <paramref name="mpiNumber">The master patient index number.</paramref>
        /// <paramref name="assigningAuthority">The assigning authority.</paramref>
        /// <returns>The list of MRN numbers corresponding to the MPI number.</returns>
        internal static MedicalRecordList FromMPINumber(Session session, string mpiNumber, string assigningAuthority)
        {
            // Looks up through the MPI table by number and authority, then returns the linked
            // medical records.
            return FromID<MedicalRecordList, MasterPatientIndex, mstrptindex>(session, mpiNumber, assigningAuthority);
        }

        /// <summary>
        /// Find MRNs corresponding to MPI ID.
        /// <paramref name="session">The corresponding session.</paramref>
        /// <paramref name="mpiID">The master patient index corresponding to the Medical Record.</paramref>
        /// <returns>The list of medical records corresponding to the MPI ID.</returns>
        internal static MedicalRecordList FromMPIID(Session session, long mpiID)
        {
            // Matches by internal MPI ID, not by the entered number.
            return FromID<MedicalRecordList, mstrptindex>(session, mpiID);
        }

        /// <summary>
        /// Return a single MedicalRecord corresponding to an MPI ID.
        /// <paramref name="session">The corresponding session.</paramref>
        /// <paramref name="mpiID">The master patient index corresponding to the Medical Record.</paramref>
        /// <returns>Either a Medical Record with a matching MPI ID or an empty MedicalRecord.</returns>
        internal static MedicalRecord FromMPIIDSingle(Session session, long mpiID)
        {
            // Returns a single record; an empty MedicalRecord means no match.
            return FromID<mstrptindex>(session, mpiID);
        }

        /// <summary>
        /// Return lists of medical records corresponding to a list of MPI IDs.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="mpiIdList">The master patient index ID.</param>
        /// <returns>The list of medical records corresponding to the MPI IDs.</returns>
        internal static MedicalRecordList FromMPIIDList(Session session, IEnumerable<long> mpiIdList)
        {
            // One list for all the IDs together, not one list per ID.
            return FromIDList<MedicalRecordList, mstrptindex>(session, mpiIdList);
        }

        /// <summary>
        /// Return lists of medical records corresponding to a list of MRN IDs.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="mrnIdList">The medical record number ID list.</param>
        /// <returns>A list of medical records corresponding to the MRN IDs.</returns>
        internal static MedicalRecordList FromMRNIDList(Session session, IEnumerable<long> mrnIdList)
        {
            return FromIDList<MedicalRecordList>(session, mrnIdList);
        }

        /// <summary>
        /// Find MRNs corresponding to MPI number.
        /// <paramref name="session">The session.</paramref>
        /// <paramref name="masterPatientIndexNumber">The master patient index number.</paramref>
        /// <returns>The list of MRN numbers corresponding to the MPI number.</returns>
        internal static MedicalRecordList FromMasterPatientIndexNumber(Session session, string masterPatientIndexNumber)
        {
            // No assigning authority is applied, so the same number under different authorities
            // can match.
            return FromID<MedicalRecordList, MasterPatientIndex>(session, masterPatientIndexNumber);
        }
    }
}
