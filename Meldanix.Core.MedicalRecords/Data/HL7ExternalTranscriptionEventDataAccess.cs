/*
 * Maintains a document's HL7 external transcription event rows: it either deletes all of them or
 * points some of them to a new chart when the document moves. The chart update is a static
 * modifier query whose two Value placeholders are filled in order, chart ID first and then
 * document ID. A stored Session is passed to the data layer's session state through
 * OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class HL7ExternalTranscriptionEventDataAccess : DataAccessBase
    {
        #region Private Members

        private Session _session;

        #endregion

        #region Constructors

        public HL7ExternalTranscriptionEventDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public HL7ExternalTranscriptionEventDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Properties

        protected Session Session
        {
            get { return _session; }
        }

        #endregion

        #region HL7 External Transcription Event Methods

        internal void DeleteAllForDocumentID(long documentID)
        {
            // Filters on ITEMNUM only, so events in every processing state are deleted.
            var where = new WhereClause();
            where.Add(
                hl7exttransevent.Columns.ITEMNUM,
                documentID);

            NewDataOperation().Delete<HL7ExternalTranscriptionEvent>(where);
        }

        internal void UpdateChartIDOnChartMove(long documentID, long chartID)
        {
            // chartID goes first because the Set placeholder comes before the ITEMNUM placeholder
            // in the query.
            _updateExternalTranscriptionChartIDForDocIDQuery.Execute(NewDataOperation(), chartID, documentID);
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion

        #region Query Objects

        /// <summary>
        /// Only events in the ContentDelivered or DocumentDeleted state get the new CHTNUM; other
        /// events keep their chart. The BeginScope/EndScope parentheses matter: without them AND
        /// binds before OR, and DocumentDeleted events of every document would be moved too.
        /// </summary>
        private static readonly Meldanix.Data.IModifierQuery<FenteLor.hl7exttransevent> _updateExternalTranscriptionChartIDForDocIDQuery =
            Meldanix.Data.Update<FenteLor.hl7exttransevent>.Set
                .Column(FenteLor.hl7exttransevent.Columns.CHTNUM)
                .Equals.Value
            .Where
                .Column(FenteLor.hl7exttransevent.Columns.ITEMNUM)
                .Equals.Value.And.BeginScope
                    .Column(FenteLor.hl7exttransevent.Columns.PROCESSINGSTATE)
                    .Equals.ConstantValue(Meldanix.Common.MedicalRecords.ExternalTranscriptionProcessingState.ContentDelivered)
                    .Or.Column(FenteLor.hl7exttransevent.Columns.PROCESSINGSTATE)
                    .Equals.ConstantValue(Meldanix.Common.MedicalRecords.ExternalTranscriptionProcessingState.DocumentDeleted)
                .EndScope
            .EndQuery;

        #endregion
    }
}
