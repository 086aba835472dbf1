/*
 * Reads, updates and deletes rows of the mrfailedtoburn table and turns them into BurnError
 * objects. Each query is built once as a static IQuery and run through a fresh NewDataOperation().
 * To list errors, GetFailedToBurnErrors runs the facility or all-facility query, and
 * convertToBurnErrorList passes each joined row to convertBurnError, which sets ReDropNoteText
 * from the failure reason. A second query then flags errors whose document has transcription or
 * missing-form deficiencies. A Session given to the constructor is kept and handed to the data
 * layer through OnSessionAttach.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Provides access to the mrfailedtoburn table
    /// </summary>
    class BurnErrorsDataAccess : DataAccessBase
    {
        //Database Session Management
        private Session _session;

        /// <summary>
        /// Constructor with Data Source Name. This is NOT the integration name, it is the name of the Data Source associated with Integration
        /// </summary>
        /// <param name="datasourceName"></param>
        public BurnErrorsDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }


        /// <summary>
        /// Constructor with session object.  Use this when passing session into the DataAccess object.
        /// </summary>
        /// <param name="session"></param>
        public BurnErrorsDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // Kept so OnSessionAttach can pass it on; the data source name constructor leaves this
            // null.
            _session = session;
        }


        /// <summary>
        /// When session state is attached, the stored Session becomes its SessionObject; with no
        /// stored session the state is left unchanged.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            //Setting the Legacy session object
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Null when the object was built from a data source name rather than a Session.
        /// </summary>
        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Finds docdeficiency rows whose ITEMNUM is in a supplied in-clause list and whose type is
        /// TranscriptionIncluded or SpecificMissingForm; the scope keeps the OR from escaping the
        /// ITEMNUM filter.
        /// </summary>
        static IQuery _getTranscriptionAndMissingFormDeficiencysForItemNumList =
            Select.From<docdeficiency>()
                .Where.Column(docdeficiency.Columns.ITEMNUM).In.Values
                .And.BeginScope
                .Column(docdeficiency.Columns.DFCYTYPE).Equals.ConstantValue(DeficiencyType.TranscriptionIncluded)
                .Or.Column(docdeficiency.Columns.DFCYTYPE).Equals.ConstantValue(DeficiencyType.SpecificMissingForm)
                .EndScope
                .EndQuery;

        /// <summary>
        /// Deletes the given mrfailedtoburn object itself, whatever its deficiency number.
        /// </summary>
        internal void DeleteDeficiencyBurnNum(mrfailedtoburn burnError)
        {
            NewDataOperation().Delete(burnError);
        }

        /// <summary>
        /// Deletes every mrfailedtoburn row with this ITEMNUM, not just one.
        /// </summary>
        internal void DeleteBurnErrorByItemNum(long itemnum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(mrfailedtoburn.Columns.ITEMNUM, itemnum);
            NewDataOperation().Delete<mrfailedtoburn>(whereClause);
        }

        /// <summary>
        /// Deletes every mrfailedtoburn row with this DFCYNUM.
        /// </summary>
        internal void DeleteBurnErrorByDfcyNum(long dfcyNum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(mrfailedtoburn.Columns.DFCYNUM, dfcyNum);
            NewDataOperation().Delete<mrfailedtoburn>(whereClause);
        }

        /// <summary>
        /// Deletes every mrfailedtoburn row with this NOTENUM.
        /// </summary>
        internal void DeleteBurnErrorByNoteNum(long notenum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(mrfailedtoburn.Columns.NOTENUM, notenum);
            NewDataOperation().Delete<mrfailedtoburn>(whereClause);
        }

        /// <summary>
        /// The row to update is located by the object's own failedburnnum, so that field must hold
        /// the key of an existing row.
        /// </summary>
        internal void UpdateDeficiencyBurnNum(mrfailedtoburn deficiencyBurnNum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(mrfailedtoburn.Columns.FAILEDBURNNUM, deficiencyBurnNum.failedburnnum);

            NewDataOperation().Update<mrfailedtoburn>(deficiencyBurnNum, whereClause);
        }

        /// <summary>
        /// Selects one facility's burn errors with USERNUM 0 that either have at least 5 failures
        /// or have a reason other than the two partial-success reasons. The facility placeholder
        /// appears once in each scope, so callers pass the facility twice. itemdata is an inner
        /// join, so an error without an itemdata row is dropped; the other joins are outer, so
        /// chart, extension, deficiency and note parts may be empty. Rows come back in
        /// FAILEDBURNNUM order.
        /// </summary>
        static IQuery _getBurnErrorsByFacility =
            Select.Columns(notetable.Columns.All, docdeficiency.Columns.All, chtextension.Columns.All, chart.Columns.All, itemdata.Columns.All, mrfailedtoburn.Columns.All)
                .From<mrfailedtoburn>()
                .LeftOuterJoin<chartxitemdata>().On.Column(chartxitemdata.Columns.ITEMNUM).Equals.Column(mrfailedtoburn.Columns.ITEMNUM)
                .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(mrfailedtoburn.Columns.ITEMNUM)
                .LeftOuterJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartxitemdata.Columns.CHTNUM)
                .LeftOuterJoin<chtextension>().On.Column(chtextension.Columns.CHTNUM).Equals.Column(chartxitemdata.Columns.CHTNUM)
                .LeftOuterJoin<docdeficiency>().On.Column(mrfailedtoburn.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<notetable>().On.Column(notetable.Columns.NOTENUM).Equals.Column(mrfailedtoburn.Columns.NOTENUM)
                .Where
                .BeginScope
                    .Column(mrfailedtoburn.Columns.FACILITYNUM).Equals.Value
                    .And.Column(mrfailedtoburn.Columns.FAILURECOUNT).GreaterThanEquals.ConstantValue(5)
                    .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
                .EndScope
                .Or
                .BeginScope
                    .Column(mrfailedtoburn.Columns.FACILITYNUM).Equals.Value
                    .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyAttachmentSucceeded)
                    .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyDocumentSucceeded)
                    .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
                .EndScope
                .OrderAscendingBy.Column(mrfailedtoburn.Columns.FAILEDBURNNUM)
                .EndQuery;

        /// <summary>
        /// Same joins, filter and order as _getBurnErrorsByFacility, but without the facility
        /// condition, so it takes no parameters.
        /// </summary>
        static IQuery _getBurnErrorsForAllFacilities =
            Select.Columns(notetable.Columns.All, docdeficiency.Columns.All, chtextension.Columns.All, chart.Columns.All, itemdata.Columns.All, mrfailedtoburn.Columns.All)
                .From<mrfailedtoburn>()
                .LeftOuterJoin<chartxitemdata>().On.Column(chartxitemdata.Columns.ITEMNUM).Equals.Column(mrfailedtoburn.Columns.ITEMNUM)
                .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(mrfailedtoburn.Columns.ITEMNUM)
                .LeftOuterJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartxitemdata.Columns.CHTNUM)
                .LeftOuterJoin<chtextension>().On.Column(chtextension.Columns.CHTNUM).Equals.Column(chartxitemdata.Columns.CHTNUM)
                .LeftOuterJoin<docdeficiency>().On.Column(mrfailedtoburn.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<notetable>().On.Column(notetable.Columns.NOTENUM).Equals.Column(mrfailedtoburn.Columns.NOTENUM)
                .Where
                .BeginScope
                    .Column(mrfailedtoburn.Columns.FAILURECOUNT).GreaterThanEquals.ConstantValue(5)
                    .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
                .EndScope
                .Or
                .BeginScope
                    .Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyAttachmentSucceeded)
                    .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyDocumentSucceeded)
                    .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
                .EndScope
                .OrderAscendingBy.Column(mrfailedtoburn.Columns.FAILEDBURNNUM)
                .EndQuery;

        /// <summary>
        /// Returns the converted burn errors for one facility, or for all facilities when
        /// facilityId is -2.
        /// </summary>
        internal BurnErrorList GetFailedToBurnErrors(Session session, long facilityId)
        {
            IEnumerable<AggregateDataObject> adoList;
            // -2 selects the all-facilities query; any other value, such as 7, runs the facility
            // query with 7 bound to both facility placeholders.
            if (facilityId == -2L)
            {
                adoList = _getBurnErrorsForAllFacilities.ExecuteList(NewDataOperation());
            }
            else
            {
                adoList = _getBurnErrorsByFacility.ExecuteList(NewDataOperation(), facilityId, facilityId);
            }
            return convertToBurnErrorList(session, adoList);
        }

        /// <summary>
        /// Counts rows with the same filter as _getBurnErrorsByFacility, again taking the facility
        /// twice. It has no joins, so unlike the list query it does not require a matching itemdata
        /// row.
        /// </summary>
        static IQuery _getBurnErrorCountByFacility =
            Select.Columns(FunctionExtensions.SQLCountOf(mrfailedtoburn.Columns.FACILITYNUM))
            .From<mrfailedtoburn>()
            .Where
            .BeginScope
                .Column(mrfailedtoburn.Columns.FACILITYNUM).Equals.Value
                .And.Column(mrfailedtoburn.Columns.FAILURECOUNT).GreaterThanEquals.ConstantValue(5)
                .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
            .EndScope
            .Or
            .BeginScope
                .Column(mrfailedtoburn.Columns.FACILITYNUM).Equals.Value
                .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyAttachmentSucceeded)
                .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyDocumentSucceeded)
                .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
            .EndScope
            .EndQuery;

        /// <summary>
        /// Counting form of the all-facility filter; takes no parameters.
        /// </summary>
        static IQuery _getBurnErrorCountForAllFacilities =
            Select.Columns(FunctionExtensions.SQLCountOf(mrfailedtoburn.Columns.FACILITYNUM))
            .From<mrfailedtoburn>()
            .Where
            .BeginScope
                .Column(mrfailedtoburn.Columns.FAILURECOUNT).GreaterThanEquals.ConstantValue(5)
                .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
            .EndScope
            .Or
            .BeginScope
                .Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyAttachmentSucceeded)
                .And.Column(mrfailedtoburn.Columns.FAILUREREASON).NotEquals.ConstantValue(BurnFailureReason.OnlyDocumentSucceeded)
                .And.Column(mrfailedtoburn.Columns.USERNUM).Equals.ConstantValue(0)
            .EndScope
            .EndQuery;

        /// <summary>
        /// Converts every row, then marks errors whose document has a transcription or missing-form
        /// deficiency. An empty adoList gives an empty list.
        /// </summary>
        internal BurnErrorList convertToBurnErrorList(Session session, IEnumerable<AggregateDataObject> adoList)
        {
            BurnErrorList burnErrors = new BurnErrorList();
            foreach (AggregateDataObject ado in adoList)
            {
                burnErrors.Add(convertBurnError(session, ado));
            }

            // Collects deficiencies across all batches before any burn error is marked.
            DocumentDeficiencyList secondaryDocDefList = new DocumentDeficiencyList();

            // Only DocumentAlreadySigned errors are checked. Their DocumentIDs are turned into
            // in-clause lists, and the deficiency query runs once per list.
            foreach (InClauseList itemNumList in burnErrors.FindAll(b => b.Reason == BurnFailureReason.DocumentAlreadySigned)
                .Convert(b => b.DocumentID).Slice().AsInClauseList())
            {
                // Each batch's results are appended, so a document with several matching
                // deficiencies appears several times.
                secondaryDocDefList.AddRange(_getTranscriptionAndMissingFormDeficiencysForItemNumList.ExecuteListAs<DocumentDeficiencyList>(NewDataOperation(), itemNumList));
            }

            using (var docDefEnumerator = secondaryDocDefList.GetEnumerator())
            {
                while (docDefEnumerator.MoveNext())
                {
                    var docdef = docDefEnumerator.Current;
                    // Sets the flag on the burn error that Find returns for the deficiency's
                    // DocumentID; duplicate deficiencies just set the same flag again.
                    burnErrors.Find(b => b.DocumentID == docdef.DocumentID).ContainsTranscriptionOrForm = true;
                }
            }

            return burnErrors;
        }

        /// <summary>
        /// Builds a BurnError from the six joined parts of one row; parts from outer joins may be
        /// absent. ReDropNoteText is then chosen by failure reason.
        /// </summary>
        private BurnError convertBurnError(Session session, AggregateDataObject ado)
        {
            BurnError burnError = new BurnError(session, ado.GetDataObject<mrfailedtoburn>(),
                                        ado.GetDataObject<chart>(),
                                        ado.GetDataObject<docdeficiency>(),
                                        ado.GetDataObject<itemdata>(),
                                        ado.GetDataObject<notetable>(),
                                        ado.GetDataObject<chtextension>());

            //set ReDropNoteText
            switch (burnError.Reason)
            {
                // Signed documents always get the completed-signature text for
                // MedicalRecordComplete, whatever the row's own deficiency type.
                case BurnFailureReason.DocumentAlreadySigned:
                    burnError.ReDropNoteText = DeficiencyNote.GetCompletedSignatureText(session, burnError.Reason, burnError.DeficiencyID, DeficiencyType.MedicalRecordComplete);
                    break;
                // Only Completion and MedicalRecordComplete deficiencies get text here; for other
                // types ReDropNoteText keeps whatever the constructor set.
                case BurnFailureReason.CreateDocumentFailure:
                    if (burnError.DeficiencyType == DeficiencyType.Completion || burnError.DeficiencyType == DeficiencyType.MedicalRecordComplete)
                    {
                        burnError.ReDropNoteText = DeficiencyNote.GetCompletedSignatureText(session, burnError.Reason, burnError.DeficiencyID, burnError.DeficiencyType);
                    }
                    break;
                case BurnFailureReason.ResidentAttestationAddendum:
                case BurnFailureReason.DictatedAddendum:
                     // && binds tighter than ||, so CompletionAssignment alone is enough, while
                     // CompletionSplit also needs both assigned IDs above 0. For example,
                     // CompletionSplit with a primary of 12 and a resident of 0 gives false.
                     var splitCompleteAssignment =
                         burnError.DeficiencyType == DeficiencyType.CompletionAssignment ||
                         burnError.DeficiencyType == DeficiencyType.CompletionSplit &&
                         burnError.PrimaryAssignedID > 0 && burnError.ResidentAssignedID > 0;
                    // A split or assignment completion uses the Completion text; every other case
                    // in these two reasons uses MedicalRecordComplete.
                    burnError.ReDropNoteText = DeficiencyNote.GetCompletedSignatureText(session,
                        burnError.Reason,
                        burnError.DeficiencyID,
                        splitCompleteAssignment ? DeficiencyType.Completion : DeficiencyType.MedicalRecordComplete);
                    break;
                default:
                    // For these three reasons the existing note text is reused unchanged; any
                    // other reason leaves ReDropNoteText as the constructor set it.
                    if (burnError.Reason == BurnFailureReason.OnlyAttachmentSucceeded ||
                        burnError.Reason == BurnFailureReason.OnlyDocumentSucceeded ||
                        burnError.Reason == BurnFailureReason.CreateAttachmentFailure)
                    {
                        burnError.ReDropNoteText = burnError.NoteText;
                    }
                    break;
            }

            return burnError;
        }

        /// <summary>
        /// Returns the number of rows counted by the matching count query; -2 counts all
        /// facilities.
        /// </summary>
        internal long GetFacilityBurnErrorsCount(long facilityId)
        {
            if (facilityId == -2L)
            {
                return _getBurnErrorCountForAllFacilities.Execute(NewDataOperation()).GetSqlCount(mrfailedtoburn.Columns.FACILITYNUM, null).Value;
            }
            // facilityId is passed twice, once for each scope's placeholder.
            return _getBurnErrorCountByFacility.Execute(NewDataOperation(), facilityId, facilityId).GetSqlCount(mrfailedtoburn.Columns.FACILITYNUM, null).Value;
        }

        /// <summary>
        /// Selects the mrfailedtoburn rows for one NOTENUM, taking the note number as its single
        /// parameter.
        /// </summary>
        static IQuery _getBurnErrorsByNoteID =
            Select.From<mrfailedtoburn>().Where.Column(mrfailedtoburn.Columns.NOTENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Looks up one burn error by its FAILEDBURNNUM key and maps it to a BurnError.
        /// </summary>
        internal BurnError GetFailedToBurnError(long burnErrorId)
        {
            WhereClause where = new WhereClause();
            where.Add(mrfailedtoburn.Columns.FAILEDBURNNUM, burnErrorId);

            return NewDataOperation().Select<BurnError>(where);
        }

        /// <summary>
        /// Returns every burn error recorded against the given note number.
        /// </summary>
        internal BurnErrorList GetFailedToBurnErrorsByNoteID(long noteId)
        {
            return _getBurnErrorsByNoteID.ExecuteListAs<BurnErrorList>(NewDataOperation(), noteId);
        }

        /// <summary>
        /// Hands the object to the base class Save.
        /// </summary>
        internal void Save(BurnError data)
        {
            base.Save(data);
        }
    }
}
