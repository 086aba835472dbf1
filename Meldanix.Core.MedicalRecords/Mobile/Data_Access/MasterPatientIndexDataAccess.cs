/*
 * Looks up master patient index rows by joining them to chart rows on the MPI number and matching
 * the chart ID number, and in one query also the chart's HL7 root. The constructor keeps the
 * session, and OnSessionAttach later gives it to the session state. Each lookup starts its own
 * data operation and runs one of the two static queries.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Mobile.Data_Access
{
    /// <summary>
    /// Data access class to handle MRCache functionality.
    /// </summary>
    internal class MasterPatientIndexDataAccess : DataAccessBase
    {
        private Session _session;

        internal MasterPatientIndexDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Hands the session from the constructor to the session state, and throws
        /// InvalidOperationException if no session was kept.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState sessionState)
        {
            if (_session == null)
            {
                throw new InvalidOperationException("Failed to attach session to data object, session is null");
            }

            sessionState.SessionObject = _session;
        }

        internal MasterPatientIndex GetMasterPatientIndexByEncounter(string encounter)
        {
            var result = _getMasterPatientIndexByEncounter.ExecuteListAs<MasterPatientIndexList>(NewDataOperation(), encounter);

            // The ID-number-only query can match several charts. More than one row throws rather
            // than picking one, and zero rows return the default value through FirstOrDefault.
            if (result.Count() > 1)
            {
                throw new ArgumentException(string.Format("Multiple Patients found for CSN: {0}", encounter));
            }

            return result.FirstOrDefault();
        }

        internal MasterPatientIndex GetMasterPatientIndexByEncounter(string encounter, string assigningAuthority)
        {
            // Arguments fill the query's Value placeholders in order: encounter for CHTIDNUMBER,
            // then assigningAuthority for HL7ROOT.
            return _getMasterPatientIndexByEncounterWithAssigningAuthority.ExecuteAs<MasterPatientIndex>(NewDataOperation(), encounter, assigningAuthority);
        }

        /// <summary>
        /// Static query objects are built once and shared by every instance. Each Value is a
        /// parameter filled from the arguments passed at execution.
        /// </summary>
        private static IQuery _getMasterPatientIndexByEncounter =
            Select
                .From<mstrptindex>().InnerJoin<chart>().On.Column(mstrptindex.Columns.MPINUM).Equals.Column(chart.Columns.MPINUM)
                .Where.Column(chart.Columns.CHTIDNUMBER).Equals.Value
            .EndQuery;

        private static IQuery _getMasterPatientIndexByEncounterWithAssigningAuthority =
            Select
                .From<mstrptindex>().InnerJoin<chart>().On.Column(mstrptindex.Columns.MPINUM).Equals.Column(chart.Columns.MPINUM)
                .Where.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                .And.Column(chart.Columns.HL7ROOT).Equals.Value
            .EndQuery;
    }
}
