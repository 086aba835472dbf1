/*
 * Keeps charts in the shared patient record cache under both their external medical identifier and
 * their internal chart number. It fetches a missing or stale chart from the chart provider.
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

    internal sealed class ChartByExternalIDCache
        : PatientRecordCacheBase<Chart, IChartExternalID>
    {
        private readonly IChartProvider _chartProvider;

        public ChartByExternalIDCache(
                IChartProvider chartProvider,
                IChartMetaData chartMetaData,
                int maxCacheSize,
                System.TimeSpan maxCacheLifetime)
            : base(maxCacheSize, maxCacheLifetime, new ExternalIdentifierComparer(chartMetaData.UsesAssigningAuthority))
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(chartProvider, nameof(chartProvider));

            _chartProvider = chartProvider;
        }

        public Chart FromExternalID(IChartExternalID key) => Get(key);

        public Chart FromInternalID(long chtnum) => Get(chtnum);

        /// <summary>
        /// The base cache calls this after a load by chart number, so that the chart is also
        /// indexed under its external ID, read through the chart's own session.
        /// </summary>
        protected override IChartExternalID GetKeyForData(Chart data) => data.GetExternalMedicalIdentifer(data.Session);

        protected override Chart LoadItemByKey(IChartExternalID key) => _chartProvider.FromChartIDNumber(key);

        protected override Chart LoadItemByKey(long key) => _chartProvider.ChartFromInternalID(key);
    }
}
