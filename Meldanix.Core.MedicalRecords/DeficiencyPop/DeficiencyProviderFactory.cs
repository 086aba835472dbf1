/*
 * Creates deficiency providers for a physician. Each one pairs the shared medical records
 * provider, which is checked once in the constructor, with the filters read from a deficiency
 * filter provider at the time of the call.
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
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyProviderFactory
                    : IDeficiencyProviderFactory
    {
        #region Private Class Members
            private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        #endregion

        public DeficiencyProviderFactory(IMedicalRecordsProvider medicalRecordsProvider)
        {
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, "medicalRecordsProvider");

            this._medicalRecordsProvider = medicalRecordsProvider;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public IDeficiencyProvider GetDeficiencyProvider(
                        long physicianID, IDeficiencyFilterProvider deficiencyFilterProvider)
        {
            // The filter provider is not null-checked, so a null argument fails here with a
            // NullReferenceException. The filters are read once and passed on, and the new
            // provider sees only those filters.
            var filters = deficiencyFilterProvider.GetFilters();

            return new DeficiencyProvider(this._medicalRecordsProvider, physicianID, filters);
        }
    }
}
