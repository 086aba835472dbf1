/*
 * Caches medical records so they can be fetched either by external record number identifier or by
 * internal record number. The two public lookups call the base class Get, and the two
 * LoadItemByKey overrides pass each key kind on to the injected provider. GetKeyForData takes the
 * external identifier from the loaded record. Identifier equality follows the chart metadata's
 * assigning-authority setting, through the comparer handed to the base.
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
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache.Keys;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    /// <summary>
    /// Medical record cache keyed by record number identifier and internal record number, using the
    /// record metadata for assigning-authority equality.
    /// </summary>
    internal sealed class MedicalRecordsByExternalIDCache
        : PatientRecordCacheBase<MedicalRecord, IMedRecExternalID>

    {
        /// <summary>
        /// The only source of records; the cache never builds them itself.
        /// </summary>
        private readonly IMedicalRecordProvider _medicalRecordProvider;

        public MedicalRecordsByExternalIDCache(
                IMedicalRecordProvider medicalRecordProvider,
                IChartMetaData chartMetaData,
                int maxCacheSize,
                System.TimeSpan maxCacheLifetime)
         : base(maxCacheSize, maxCacheLifetime, new ExternalIdentifierComparer(chartMetaData.UsesAssigningAuthority))
        {
            // Runs after the base constructor has already taken the size, lifetime and comparer.
            Meldanix.Common.Guard.VerifyArgumentNotNull(medicalRecordProvider, nameof(medicalRecordProvider));

            _medicalRecordProvider = medicalRecordProvider;
        }

        public MedicalRecord FromExternalID(IMedRecExternalID key) => Get(key);

        public MedicalRecord FromInternalID(long mrnum) => Get(mrnum);

        /// <summary>
        /// Takes the external key from the loaded record itself.
        /// </summary>
        protected override IMedRecExternalID GetKeyForData(MedicalRecord data) => data.GetExternalMedicalIdentifer(data.Session);

        /// <summary>
        /// Handles the external key; the long overload below handles internal record numbers.
        /// </summary>
        protected override MedicalRecord LoadItemByKey(IMedRecExternalID key) => _medicalRecordProvider.FromMedicalRecordNumber(key);

        /// <summary>
        /// Forwards the internal number unchanged to the provider.
        /// </summary>
        protected override MedicalRecord LoadItemByKey(long id) => _medicalRecordProvider.MRNFromInternalID(id);
    }
}
