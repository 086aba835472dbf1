/*
 * Serves chart, master patient index and medical record lookups from three separate two-key
 * caches, so it can replace the wrapped provider behind the same interface. Each call is forwarded
 * to the matching cache, which returns its stored item or loads it through the wrapped provider on
 * a miss or once the entry is older than the lifetime. The three caches keep their own
 * dictionaries and locks, so loading a chart does not fill the other two.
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
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    /// <summary>
    /// One front for all three record kinds. Each kind has its own cache with the same size and
    /// lifetime, but its own identifier metadata.
    /// </summary>
    internal sealed class PatientRecordsCache
        : IPatientRecordProvider
    {

        /// <summary>
        /// Its key equality follows the assigning-authority flag of the chart metadata passed in.
        /// </summary>
        private readonly ChartByExternalIDCache _chartByExternalIDCache;
        private readonly MedicalRecordsByExternalIDCache _medicalRecordsByExternalIDCache;
        private readonly MasterPatientIndexByExternalIDCache _masterPatientIndexByExternalIDCache;

        /// <summary>
        /// maxCacheSize and maxCacheLifetime apply to each cache separately, so a size of 500 lets
        /// each of the three hold about 500 entries; the chart cache's base rejects a size or
        /// lifetime that is not above zero.
        /// </summary>
        public PatientRecordsCache(
                IPatientRecordProvider provider,
                int maxCacheSize,
                System.TimeSpan maxCacheLifetime,
                IChartMetaData chart,
                IChartMetaData mrn,
                IChartMetaData mpi)
        {
            // All four arguments are checked before any cache is built.
            Meldanix.Common.Guard.VerifyArgumentNotNull(provider, nameof(provider));
            Meldanix.Common.Guard.VerifyArgumentNotNull(chart, nameof(chart));
            Meldanix.Common.Guard.VerifyArgumentNotNull(mrn, nameof(mrn));
            Meldanix.Common.Guard.VerifyArgumentNotNull(mpi, nameof(mpi));

            // The same provider backs all three caches; each cache calls only its own part of the
            // interface.
            _chartByExternalIDCache = new ChartByExternalIDCache(provider, chart, maxCacheSize, maxCacheLifetime);
            _medicalRecordsByExternalIDCache = new MedicalRecordsByExternalIDCache(provider, mrn, maxCacheSize, maxCacheLifetime);
            _masterPatientIndexByExternalIDCache = new MasterPatientIndexByExternalIDCache(provider, mpi, maxCacheSize, maxCacheLifetime);
        }

        /// <summary>
        /// Returns null when the provider finds no chart; that null is cached too, so repeated
        /// lookups of the same unknown identifier skip the provider until the entry ages out.
        /// </summary>
        public Chart FromChartIDNumber(IChartExternalID chartExternalID) => _chartByExternalIDCache.FromExternalID(chartExternalID);

        /// <summary>
        /// Once a chart has loaded, its internal number and external identifier share one lock
        /// object, so the two routes do not load it at the same time.
        /// </summary>
        public Chart ChartFromInternalID(long chtnum) => _chartByExternalIDCache.FromInternalID(chtnum);

        public MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID) => _masterPatientIndexByExternalIDCache.FromExternalID(mpiExternalID);

        public MasterPatientIndex MPIFromInternalID(long mpinum) => _masterPatientIndexByExternalIDCache.FromInternalID(mpinum);

        public MedicalRecord FromMedicalRecordNumber(IMedRecExternalID mrnExternalID) => _medicalRecordsByExternalIDCache.FromExternalID(mrnExternalID);

        /// <summary>
        /// Goes through the medical record cache only, so a miss here calls the provider even when
        /// a chart for the same patient is already cached.
        /// </summary>
        public MedicalRecord MRNFromInternalID(long mrnum) => _medicalRecordsByExternalIDCache.FromInternalID(mrnum);
    }
}
