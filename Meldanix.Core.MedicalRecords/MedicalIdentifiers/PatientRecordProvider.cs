using System;
using System.Collections.Generic;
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
    using Meldanix.Common;
    using Meldanix.Core.Healthcare;
    using MasterPatientIndex = Meldanix.Core.MedicalRecords.MasterPatientIndex;
    using MedicalRecord = Meldanix.Core.MedicalRecords.MedicalRecord;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Contains methods for individual types for patient records. Query lists return a list of records matching the
    /// given query. Single calls return either a blank type or a matching record.
    /// </summary>
    internal sealed class PatientRecordProvider : IPatientRecordProvider
    {
        private readonly Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientRecordProvider"/> class.
        /// </summary>
        /// <param name="session">The session used for the lookups.</param>
        public PatientRecordProvider(Session session)
        {
            // The session is required by every lookup, so it is checked once here.
            Guard.VerifyArgumentNotNull(session, nameof(session));

            this._session = session;
        }

        /// <summary>
        /// Returns a list of chart records corresponding to a chart number.
        /// </summary>
        /// <param name="chartExternalID">An external Chart identification object.</param>
        /// <returns>Either a matching chart or an empty chart if no match was found.</returns>
        public Chart FromChartIDNumber(IChartExternalID chartExternalID)
        {
            Guard.VerifyArgumentNotNull(chartExternalID);

            // Without an assigning authority, an empty string is passed so the lookup ignores the
            // authority.
            if (chartExternalID.UsesAssigningAuthority)
            {
                // The lookup runs without the MR control system.
                return ChartIdentifier.FromChartIDNumberNoMRControlSys(
                    this._session,
                    chartExternalID.PrimaryID,
                    chartExternalID.AssigningAuthority);
            }

            return ChartIdentifier.FromChartIDNumberNoMRControlSys(this._session, chartExternalID.PrimaryID, string.Empty);
        }

        /// <summary>
        /// Find MasterPatientIndex corresponding to masterPatientIndexNumber.
        /// </summary>
        /// <param name="mpiExternalID">A master patient index external ID identification object.</param>
        /// <returns>The MasterPatientIndex corresponding to the masterPatientIndexNumber.</returns>
        public MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID)
        {
            Guard.VerifyArgumentNotNull(mpiExternalID);

            if (mpiExternalID.UsesAssigningAuthority)
            {
                // Authority is passed only when the ID says it uses one; any value it holds is
                // ignored otherwise.
                return MasterPatientIndexIdentifier.FromMasterPatientIndexNumber(
                    this._session, mpiExternalID.PrimaryID, mpiExternalID.AssigningAuthority);
            }

            return MasterPatientIndexIdentifier.FromMasterPatientIndexNumber(this._session, mpiExternalID.PrimaryID, string.Empty);
        }

        /// <summary>
        /// Find MedicalRecords corresponding to mrn number.
        /// <paramref name="mrnExternalID">A medical record external ID identification object.</paramref>
        /// <returns>The MedicalRecord corresponding to the mrn number.</returns>
        public MedicalRecord FromMedicalRecordNumber(IMedRecExternalID mrnExternalID)
        {
            Guard.VerifyArgumentNotNull(mrnExternalID);

            if (mrnExternalID.UsesAssigningAuthority)
            {
                // Uses the single-result overload, which returns an empty record when nothing
                // matches.
                return MedicalRecordIdentifier.FromMedicalRecordNumber(this._session, mrnExternalID.PrimaryID, mrnExternalID.AssigningAuthority);
            }

            return MedicalRecordIdentifier.FromMedicalRecordNumber(this._session, mrnExternalID.PrimaryID, string.Empty);
        }

        #region Internal lookups

        /// <summary>
        /// Gets a chart object from an internal chart ID.
        /// </summary>
        /// <param name="chtnum">The internal chart ID.</param>
        /// <returns>The chart object if found; otherwise, an empty chart object is returned.</returns>
        public Chart ChartFromInternalID(long chtnum)
        {
            // Internal IDs are database keys; a miss returns an empty chart, not null.
            return MedicalIdentifierBase<Chart, chart>.FromID(this._session, chtnum);
        }

        /// <summary>
        /// Gets a master patient index object from an internal master patient index ID.
        /// </summary>
        /// <param name="mpinum">The internal master patient index ID.</param>
        /// <returns>The master patient index object if found; otherwise, an empty master patient index object
        /// is returned.</returns>
        public MasterPatientIndex MPIFromInternalID(long mpinum)
        {
            return MedicalIdentifierBase<MasterPatientIndex, mstrptindex>.FromID(this._session, mpinum);
        }

        /// <summary>
        /// Gets a medical record object from an internal medical record number ID.
        /// </summary>
        /// <param name="mrnum">The internal medical record number ID.</param>
        /// <returns>The medical record object if found; otherwise, an empty medical record object is returned.</returns>
        public MedicalRecord MRNFromInternalID(long mrnum)
        {
            return MedicalIdentifierBase<MedicalRecord, medrec>.FromID(this._session, mrnum);
        }
        #endregion
    }
}
