/*
 * Caches master patient index records so they can be fetched either by external identifier or by
 * internal index number. Both public lookups go through the base class Get, and the two
 * LoadItemByKey overrides hand each key kind to the injected provider. GetKeyForData reads the
 * external identifier back off a loaded record. Whether two identifiers count as equal depends on
 * the chart metadata's assigning-authority setting, through the comparer passed to the base.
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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache.Keys;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Master patient index cache keyed by index identifier and index number, using the index
    /// metadata for assigning-authority equality.
    /// </summary>
    internal sealed class MasterPatientIndexByExternalIDCache
        : PatientRecordCacheBase<MasterPatientIndex, IMasterPatientIndexExternalID>
    {
        /// <summary>
        /// The only source of records; the cache never builds them itself.
        /// </summary>
        private readonly IMasterPatientIndexProvider _mpiProvider;

        public MasterPatientIndexByExternalIDCache(
                IMasterPatientIndexProvider mpiProvider,
                IChartMetaData chartMetaData,
                int maxCacheSize,
                System.TimeSpan maxCacheLifetime)
         : base(maxCacheSize, maxCacheLifetime, new ExternalIdentifierComparer(chartMetaData.UsesAssigningAuthority))
        {
            // Runs after the base constructor has already taken the size, lifetime and comparer.
            Meldanix.Common.Guard.VerifyArgumentNotNull(mpiProvider, nameof(mpiProvider));

            _mpiProvider = mpiProvider;
        }

        public MasterPatientIndex FromExternalID(IMasterPatientIndexExternalID mpiExternalID) => Get(mpiExternalID);

        public MasterPatientIndex FromInternalID(long mpinum) => Get(mpinum);

        /// <summary>
        /// Takes the external key from the loaded record itself.
        /// </summary>
        protected override IMasterPatientIndexExternalID GetKeyForData(MasterPatientIndex data) => data.GetExternalMedicalIdentifer(data.Session);

        /// <summary>
        /// Handles the external key; the long overload below handles internal index numbers.
        /// </summary>
        protected override MasterPatientIndex LoadItemByKey(IMasterPatientIndexExternalID key) => _mpiProvider.FromMasterPatientIndexNumber(key);

        /// <summary>
        /// Forwards the internal number unchanged to the provider.
        /// </summary>
        protected override MasterPatientIndex LoadItemByKey(long key) => _mpiProvider.MPIFromInternalID(key);
    }
}
