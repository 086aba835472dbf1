/*
 * Maps external identifiers that were merged away to the records that now hold them. There is one
 * overload for each level: chart, medical record and master patient index. Each overload hands the
 * search ID and the stored session to the matching history class. The medical record overload
 * returns a set of related patient records instead of a single record.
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// MergedIdentifierLookup
    /// </summary>
    internal sealed class MergedIdentifierLookup : IMergedIdentiferLookup
    {
        private readonly Session _session;
        /// <summary>
        /// The session is checked for null once, here, and reused by every lookup.
        /// </summary>
        internal MergedIdentifierLookup(Session session)
        {
            Guard.VerifyArgumentNotNull(session);
            _session = session;
        }

        /// <summary>
        /// <see cref="IMergedIdentiferLookup.FindMergedIdentifiler(IChartExternalID)"/>
        /// </summary>
        public IChart FindMergedIdentifiler(IChartExternalID searchID)
        {
            return ChartHistory.GetChartFromMergedIdentifier(_session, searchID);
        }

        /// <summary>
        /// <see cref="IMergedIdentiferLookup.FindMergedIdentifiler(IMedRecExternalID)"/>
        /// </summary>
        public IRelatedPatientRecords FindMergedIdentifiler(IMedRecExternalID searchID)
        {
            // This overload alone returns related records rather than the bare identifier type it
            // was searched with.
            return MedicalRecordHistory.GetMasterPatientIndexFromMergedIdentifer(_session, searchID);
        }

        /// <summary>
        /// <see cref="IMergedIdentiferLookup.FindMergedIdentifiler(IMasterPatientIndexExternalID)"/>
        /// </summary>
        public IMasterPatientIndex FindMergedIdentifiler(IMasterPatientIndexExternalID searchID)
        {
            return MasterPatientIndexHistory.GetMasterPatientIndexFromMergedIdentifier(_session, searchID);
        }
    }
}
