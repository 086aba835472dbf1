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
using System;
using System.Linq;
using Meldanix.Core.MedicalRecords.ROI.Search.Data;

namespace Meldanix.Core.MedicalRecords.ROI.Search
{
    /// <summary>
    /// This searches patients either through medical records or directly in the master patient
    /// index.
    /// </summary>
    internal class MedicalRecordSearchProvider
    {
        /// <summary>
        /// This will search both the MPI DB and Medical Records
        /// </summary>
        /// <param name="session"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static MasterPatientIndexList Search(Session session, ROISearchFieldList fields, out bool isTruncated)
        {
            // Order of operations is important here
            // It needs to search the Medical Record dataceses first because the logic
            // asked for is "narrow down your search" and not just add more criteria
            MasterPatientIndexList patients;
            // When any field in subset 1 has a value, the medical records are searched first. The
            // patients are then limited to the MPI IDs of the matching records.
            if (fields.GetSubsetHasValue(1L).HasItems())
            {
                var medRecList = SearchMedRec(session, fields, out isTruncated);

                // Search MPI for all of the medical rec MPI IDs
                patients = new MasterPatientIndexList();
                // Distinct keeps one patient per MPI ID, even when several medical records share
                // it. isTruncated reflects the medical record search, not the MPI lookups.
                medRecList.Select(m => m.MasterPatientIndexID).Distinct().Action(mrid => patients.Add(MasterPatientIndex.FromID(session,mrid)));
            }
            else
            {
                patients = SearchMasterPatientIndex(session, fields, out isTruncated);
            }

            return patients;
        }

        public static MedicalRecordList GetMedRecsForMasterPatientIndexes(Session session, MasterPatientIndexList patients)
        {
            return MedicalRecord.FromMPIIDList(session, patients.Select(m => m.ID));
        }

        public static MedicalRecordList SearchMedRec(Session session, ROISearchFieldList fields, out bool isTruncated)
        {
            return new MedicalRecordSearchProviderDataAccess(session).Search(fields, out isTruncated);
        }

        public static MasterPatientIndexList SearchMasterPatientIndex(Session session, ROISearchFieldList fields, out bool isTruncated)
        {
            return new MasterPatientIndexSearchProviderDataAccess(session).Search(fields, out isTruncated);
        }

        public static MasterPatientIndexList SearchMasterPatientIndex(Session session, string mpiNumber, out bool isTruncated)
        {
            // This makes a single required field of metadata type 0 that holds the MPI number.
            var fields = new ROISearchFieldList() { new ROISearchField {IsRequired = true, MetaDataType = 0L} };
            fields.SetSingleValue(0L, mpiNumber);
            return SearchMasterPatientIndex(session, fields, out isTruncated);
        }
    }
}
