/*
 * Resolves patient records from external IDs or internal numbers for a session. Most lookups pass
 * straight to the record provider. The two internal-ID lookups for MPI and MRN instead call the
 * static FromID methods with the stored session. FindMPIAndMRNByMRNExternalID chains two provider
 * calls to pair a medical record with its master patient index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    internal sealed class RecordLoader : IRecordLoader
    {
        private readonly IPatientRecordProvider _patientRecordProvider;
        private readonly Session _session;

        internal RecordLoader(Session session, IPatientRecordProvider provider)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(provider, nameof(provider));
            _session = session;
            _patientRecordProvider = provider;
        }

        public IRelatedPatientRecords FindMPIAndMRNByMRNExternalID(IMedRecExternalID id)
        {
            // The MRN lookup must come first because its MasterPatientIndexID is the key for the
            // MPI lookup. The pair is then wrapped through the two-argument RelatedPatientRecords
            // constructor, which guards both against null, so the result holds exactly one medical
            // record.
            MedicalRecord mrn = _patientRecordProvider.FromMedicalRecordNumber(id);
            MasterPatientIndex mpi = _patientRecordProvider.MPIFromInternalID(mrn.MasterPatientIndexID);
            return new RelatedPatientRecords(mpi, mrn);
        }
        public Chart FromChartIDNumber(IChartExternalID chartExternalID)
        {
            return _patientRecordProvider.FromChartIDNumber(chartExternalID);
        }
        public Chart ChartFromInternalID(long chtnum)
        {
            return _patientRecordProvider.ChartFromInternalID(chtnum);
        }
        public MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID)
        {
            return _patientRecordProvider.FromMasterPatientIndexNumber(mpiExternalID);
        }
        public MedicalRecord FromMedicalRecordNumber(IMedRecExternalID mrnExternalID)
        {
            return _patientRecordProvider.FromMedicalRecordNumber(mrnExternalID);
        }
        public MasterPatientIndex MPIFromInternalID(long mpinum)
        {
            // Goes to the data object directly with the loader's session rather than through the
            // provider, while FindMPIAndMRNByMRNExternalID uses the provider's MPIFromInternalID.
            return MasterPatientIndex.FromID(_session, mpinum);
        }
        public MedicalRecord MRNFromInternalID(long mrnum)
        {
            return MedicalRecord.FromID(_session, mrnum);
        }
    }

}
