/*
 * Creates deficiency list configuration providers that all share one medical records provider.
 * Each call returns a new provider bound to the UI context type passed in.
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
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// <para>Factory for the creation of <see cref="IDeficiencyListConfigurationProvider"/>.</para>
    /// </summary>
    internal sealed class DeficiencyListConfigurationProviderFactory
                    : IDeficiencyListConfigurationProviderFactory
    {
        #region Private Members
            /// <summary>
            /// <see cref="IMedicalRecordsProvider"/>
            /// </summary>
            private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        #endregion

        public DeficiencyListConfigurationProviderFactory(IMedicalRecordsProvider medicalRecordsProvider)
        {
            // Null is rejected once here, so the providers created later never receive a null
            // records provider.
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, "medicalRecordsProvider");

            this._medicalRecordsProvider = medicalRecordsProvider;
        }

        /// <summary>
        /// Nothing is cached: every call constructs a separate provider, even when the same context
        /// type is passed again.
        /// </summary>
        public IDeficiencyListConfigurationProvider GetDeficiencyListConfigurationProvider(UIContextType currentUIContextType)
        {
            return new DeficiencyListConfigurationProvider(this._medicalRecordsProvider, currentUIContextType);
        }
    }
}
