/*
 * Reads and writes pending form sets for patient records. Each set is a prfpendingset header row,
 * and the documents in it are prfpendingsetxitem rows that point back to the header by
 * prfpendingsetnum. Creating a set inserts the header first and then one item per form, with each
 * form's dual-signature flag looked up from the packet's prfpacketxufform rows. Other methods find
 * sets by patient, encounter, chart or document, and move set or item status between pending, in
 * progress, done, complete and cancelled. All SQL is built once as static query objects, and long
 * ID lists are split into IN-clause batches before they are run.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Diagnostics;
using FenteLor;

using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.HealthcareFormManager;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// Every method opens its own data operation through NewDataOperation, and the instance keeps
    /// no state besides the data source name handed to the base class.
    /// </summary>
    internal class FormSetDataAccess : DataAccessBase
    {
        /// <summary>
        /// The name is passed to the base class, which CreateFormSet and CreateEmptyFormSet also
        /// use to read the data source's clock.
        /// </summary>
        internal FormSetDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #region public methods
        /// <summary>
        /// Looks up the ufforminstance row whose ITEMNUM equals the document ID and returns that
        /// row's form number.
        /// </summary>
        public long GetUfformnumFromDocumentID(long documentID)
        {
            ufforminstance instance = _getUfformnumFromDocumentID.Execute(NewDataOperation(), documentID).GetDataObject<ufforminstance>();
            return instance.ufformnum;
        }

        /// <summary>
        /// Sets only the header's STATUS to 0, and its item rows are left in place.
        /// </summary>
        internal void CancelFormSet(long formSetID)
        {
            _cancelFormSet.Execute(NewDataOperation(), formSetID);
        }

        /// <summary>
        /// Deletes every item row of the set, but the header row and its status stay as they are.
        /// </summary>
        internal void RemoveDocumentsFromFormSet(long formSetID)
        {
            _removeDocumentsFromFormSet.Execute(NewDataOperation(), formSetID);
        }

        /// <summary>
        /// Deletes this document's item rows from every set, whatever each set's status.
        /// </summary>
        internal void RemoveDocumentFromAllFormSets(long documentID)
        {
            _removeDocumentFromAllFormSets.Execute(NewDataOperation(), documentID);
        }

        /// <summary>
        /// Builds the header from the FormSet and takes the request date from the data source's
        /// clock rather than the local machine's.
        /// </summary>
        internal long CreateFormSet(Session session, FormSet formSet)
        {
            prfpendingset pendingSet = new prfpendingset
            {
                patientname = formSet.PatientName,
                prfmedrecnumber = formSet.MasterPatientIndexNumber,
                ptdob = formSet.PatientDateOfBirth,
                lcid = formSet.LocaleID,
                requestdate = DataSource.GetDataSourceTime(DataSourceName),
                dptnum = formSet.DepartmentID,
                patientencounter = formSet.ChartIDNumber,
                patientchtnum = formSet.ChartID,
                createdby = (Int64)formSet.CreatedBy,
                status = 1 //1 indicates pending
            };

            using (TransactionScope transactionScope = ObtainTransactionScope())
            {
                // The header goes in first because every item row below copies
                // pendingSet.prfpendingsetnum as its parent key.
                Insert(pendingSet);

                long sequenceNumber = 0;
                // All dual-signature flags are fetched in one batched lookup before the loop,
                // instead of one query per form.
                var dualSignatures = getDualSignatureByForms(formSet.FormIDs, formSet.PacketID);
                // A form ID that appears twice in FormIDs produces two item rows with different
                // sequence numbers, while the lookup above used Distinct and so holds one entry
                // for it.
                foreach (long formID in formSet.FormIDs)
                {
                    long dualSignature;
                    if (!dualSignatures.TryGetValue(formID, out dualSignature))
                    {
                        // A form with no row in the packet gets a dual signature of 0.
                        dualSignature = 0;
                    }

                    prfpendingsetxitem pendingsetxitem = new prfpendingsetxitem
                    {
                        prfpendingsetnum = pendingSet.prfpendingsetnum,
                        prfpacketnum = formSet.PacketID,
                        itemnum = formSet.CreateUnityFormDocument(session, formID),
                        seqnum = sequenceNumber,
                        dualsignature = dualSignature
                    };

                    Insert(pendingsetxitem);
                    // The sequence numbers follow the order of FormIDs from 0, so three forms get
                    // 0, 1 and 2.
                    sequenceNumber++;
                }

                // Commit is reached only after every form's item row has been inserted.
                transactionScope.Commit();
            }

            return pendingSet.prfpendingsetnum;
        }

        /// <summary>
        /// Writes the same header as CreateFormSet but no item rows, so the set can be filled later
        /// with AddDocumentToFormSet or AddUnityFormToFormSet.
        /// </summary>
        internal long CreateEmptyFormSet(Session session, FormSet formSet)
        {
            prfpendingset pendingSet = new prfpendingset
            {
                patientname = formSet.PatientName,
                prfmedrecnumber = formSet.MasterPatientIndexNumber,
                ptdob = formSet.PatientDateOfBirth,
                lcid = formSet.LocaleID,
                requestdate = DataSource.GetDataSourceTime(DataSourceName),
                dptnum = formSet.DepartmentID,
                patientencounter = formSet.ChartIDNumber,
                patientchtnum = formSet.ChartID,
                createdby = (Int64)formSet.CreatedBy,
                status = 1 //1 indicates pending
            };

            using (TransactionScope transactionScope = ObtainTransactionScope())
            {
                Insert(pendingSet);
                transactionScope.Commit();
            }

            return pendingSet.prfpendingsetnum;
        }

        /// <summary>
        /// Maps form number to dual-signature flag for one packet; an empty form list runs no query
        /// and returns an empty dictionary.
        /// </summary>
        private Dictionary<long, long> getDualSignatureByForms(IEnumerable<long> formIDList, long packetID)
        {
            Dictionary<long, long> dualSignatureByForms = new Dictionary<long, long>();
            var formIDsDistinct = formIDList.Distinct();
            // Slice and AsInClauseList split the distinct IDs into batches for the IN clause, and
            // each batch runs its own query.
            foreach (var formIDList2 in formIDsDistinct.Slice().AsInClauseList())
            {
                // Dual-signature flags come only from the given packet's form rows; forms not in
                // that packet get no entry here.
                var aggregateList = _getDualSignatures.ExecuteList(NewDataOperation(), packetID, formIDList2);
                foreach (var aggregateData in aggregateList)
                {
                    var packetXUffform = aggregateData.GetDataObject<prfpacketxufform>();
                    // Dictionary.Add throws on a duplicate key, so if the query returns two rows
                    // for the same form in the packet, the whole lookup fails with an exception.
                    dualSignatureByForms.Add(packetXUffform.ufformnum, packetXUffform.dualsignature);
                }
            }

            return dualSignatureByForms;
        }

        /// <summary>
        /// The query returns one row per item, so a set appears once per document it holds; the
        /// HashSet keeps only the first row for each set.
        /// </summary>
        internal FormSetList GetPendingAndInProgressFormSetsForPatient(string masterPatientIndexNumber)
        {
            FormSetList formSetList = new FormSetList();
            HashSet<long> pendingSetIdSet = new HashSet<long>();
            // Rows are ordered by packet name, so the packet kept for a set with several packets
            // is the one whose name sorts first.
            foreach (AggregateDataObject ado in _getPendingAndInProgressFormSetsForPatient.ExecuteList(NewDataOperation(),
                masterPatientIndexNumber))
            {
                prfpendingset pendingset = ado.GetDataObject<prfpendingset>();
                if (!pendingSetIdSet.Contains(pendingset.prfpendingsetnum))
                {
                    // The chart comes from a left outer join, so sets whose chart number matches
                    // no chart are still returned.
                    formSetList.Add(new FormSet(pendingset, ado.GetDataObject<prfpacket>(), ado.GetDataObject<chart>()));
                    pendingSetIdSet.Add(pendingset.prfpendingsetnum);
                }
            }

            return formSetList;
        }

        /// <summary>
        /// Matches on the encounter alone with no status filter, so sets of every status come back,
        /// and none of them carry packet or chart data.
        /// </summary>
        internal FormSetList GetPendingSetsForEncounter(string patientEncounter)
        {
            FormSetList formSetList = new FormSetList();
            formSetList.AddRange(_getPendingSetsForEncounter.ExecuteList(NewDataOperation(), patientEncounter).Convert(
                ado => new FormSet(ado.GetDataObject<prfpendingset>(), null, null)));
            return formSetList;
        }

        /// <summary>
        /// The inner join to chart drops any set whose chart row is missing or whose HL7ROOT
        /// differs from the assigning authority.
        /// </summary>
        internal FormSetList GetPendingSetsForEncounterWithAssigningAuthority(string patientEncounter, string assigningAuthority)
        {
            FormSetList formSetList = new FormSetList();
            formSetList.AddRange(_getPendingSetForEncounterWithAssigningAuthority.ExecuteList(NewDataOperation(), patientEncounter, assigningAuthority).Convert(
                ado => new FormSet(ado.GetDataObject<prfpendingset>(), null, null)));
            return formSetList;
        }

        /// <summary>
        /// True when at least one pending or in-progress set has an item row for this document.
        /// </summary>
        internal bool DocumentExistsWithinPendingOrInProgressFormSet(long documentID)
        {
            return _getPendingAndInProgressFormSetsForDocument.ExecuteList<prfpendingset>(NewDataOperation(),
                documentID).Count > 0;
        }

        /// <summary>
        /// Collects every open set that holds the document and marks each one Complete, however
        /// many other items it still has.
        /// </summary>
        internal void CompletePendingAndInProgressFormSetsForDocument(long documentID)
        {
            List<long> prfpendingsetIDList = new List<long>();
            foreach (AggregateDataObject ado in _getPendingAndInProgressFormSetsForDocument.ExecuteList(NewDataOperation(),
                documentID))
            {
                prfpendingsetIDList.Add(ado.GetDataObject<prfpendingset>().prfpendingsetnum);
            }

            // A set holding the document twice adds its ID twice, which is harmless because the
            // update only sets STATUS again.
            foreach (var prfpendingsetIDList2 in prfpendingsetIDList.Slice().AsInClauseList())
            {
                _completeAllFormSetFromIDs.Execute(NewDataOperation(), prfpendingsetIDList2);
            }
        }

        /// <summary>
        /// Completes only the open sets in which this document is the sole item. For example, if
        /// set 7 holds documents 100 and 101 and set 8 holds only 100, passing 100 leaves set 7
        /// open and completes set 8.
        /// </summary>
        internal void CompletePendingAndInProgressFormSetsForLastDocument(long documentID)
        {
            List<long> formSetIDList = new List<long>();
            foreach (AggregateDataObject ado in _getPendingAndInProgressFormSetsForDocument.ExecuteList(NewDataOperation(),
                documentID))
            {
                formSetIDList.Add(ado.GetDataObject<prfpendingset>().prfpendingsetnum);
            }

            List<long> formSetsWithMultipleDocuments = new List<long>();

            foreach (var formSetIDList2 in formSetIDList.Slice().AsInClauseList())
            {
                var itemsInFormSetList = _getPendingSetXItemRowsForPendingSetIDs.ExecuteList<prfpendingsetxitem>(NewDataOperation(), formSetIDList2);
                // Any item row with a different document marks the set as having other documents,
                // whatever that item's own status, so a set whose other forms are already done
                // stays open.
                formSetsWithMultipleDocuments.AddRange(itemsInFormSetList.Where(xitem => xitem.itemnum != documentID).Select(xitem => xitem.prfpendingsetnum));
            }

            // Except also removes duplicate IDs before the remaining sets are batched into the
            // update.
            foreach (var formSetsWithoutDocuments in formSetIDList.Except(formSetsWithMultipleDocuments).Slice().AsInClauseList())
            {
                _completeAllFormSetFromIDs.Execute(NewDataOperation(), formSetsWithoutDocuments);
            }
        }

        /// <summary>
        /// The join requires the chart's number and MPI to both match the set, and results are
        /// ordered by set ID.
        /// </summary>
        internal FormSetList GetPendingAndInProgressFormSetsForChart(string masterPatientIndexNumber, string chartIDNumber)
        {
            FormSetList formSetList = new FormSetList();
            formSetList.AddRange(_getPendingAndInProgressFormSetsForChart.ExecuteList(NewDataOperation(),
                masterPatientIndexNumber, chartIDNumber).Convert(
                ado => new FormSet(ado.GetDataObject<prfpendingset>(), null, null)));

            return formSetList;
        }

        // Adds an existing document document (as opposed to generating an UnityForm and adding it) to an existing FormSet
        internal void AddDocumentToFormSet(long documentID, long packetID, FormSet formSet)
        {
            // The sequence number is always 0 here, and dualsignature is not set; nothing is
            // wrapped in a transaction.
            prfpendingsetxitem pendingSetXItem = new prfpendingsetxitem
            {
                itemnum = documentID,
                prfpendingsetnum = formSet.ID,
                prfpacketnum = packetID,
                seqnum = 0
            };
            Insert(pendingSetXItem);
        }

        /// <summary>
        /// FormID is used only for the dual-signature lookup, and the item row stores documentID.
        /// </summary>
        internal void AddUnityFormToFormSet(long documentID, long packetID, FormSet formSet, Int64 FormID)
        {
            List<Int64> formIDs = new List<Int64>() { FormID };
            long dualSignature;
            // This reuses the same packet lookup as CreateFormSet, so only forms listed in that
            // packet get a nonzero dual signature.
            var dualSignatures = getDualSignatureByForms(formIDs, packetID);
            // A form not listed in the packet gets 0, as in CreateFormSet.
            if (!dualSignatures.TryGetValue(FormID, out dualSignature))
            {
                dualSignature = 0;
            }

            prfpendingsetxitem pendingSetXItem = new prfpendingsetxitem
            {
                itemnum = documentID,
                prfpendingsetnum = formSet.ID,
                prfpacketnum = packetID,
                seqnum = 0,
                dualsignature = dualSignature
            };
            Insert(pendingSetXItem);
        }

        // Returns true if set succeeds in changing the status; returns false if the status or document ID is bad/unrecognized
        internal bool TrySetFormStatus(long documentID, PrfPendingSetXItemStatus status)
        {
            bool retValue = false;

            // Both updates match on ITEMNUM alone, so they change this document's item rows in
            // every set that holds it.
            switch (status)
            {
                case PrfPendingSetXItemStatus.InProgress:
                    // The update touches only rows still Pending, so an item already in progress
                    // or done gives 0 rows and false.
                    if (_setFormStatusInProgress.Execute(NewDataOperation(), documentID) > 0)
                    {
                        retValue = true;
                    }
                    break;
                case PrfPendingSetXItemStatus.Done:
                    // Done is written whatever the item's current status, so this fails only when
                    // no item row has the document ID.
                    if (_setFormStatusDone.Execute(NewDataOperation(), documentID) > 0)
                    {
                        retValue = true;
                    }
                    break;
            }

            // Any status other than InProgress or Done falls through the switch and returns false.
            return retValue;
        }

        // Returns true if the status is applied; returns false if the status is bad/unrecognized
        internal bool TrySetFormSetFormsStatus(long pendingSetNum, PrfPendingSetXItemStatus status)
        {
            // Only Done is supported, and true is returned even when the set has no item rows to
            // update.
            if (status == PrfPendingSetXItemStatus.Done)
            {
                _setFormSetFormsStatusDone.Execute(NewDataOperation(), pendingSetNum);
            }
            else
            {
                return false;
            }

            return true;
        }
        #endregion

        #region queries
        /// <summary>
        /// These queries are static and built once. Each Value or Values placeholder is filled from
        /// the Execute arguments in order, so the argument order at each call site must match the
        /// placeholder order.
        /// </summary>
        private static IQuery _getPendingSetsForEncounter =
        Select.From<prfpendingset>()
        .Where.Column(prfpendingset.Columns.PATIENTENCOUNTER).Equals.Value
        .EndQuery;

        /// <summary>
        /// The placeholders run encounter first, then HL7ROOT.
        /// </summary>
        private static IQuery _getPendingSetForEncounterWithAssigningAuthority =
        Select.From<prfpendingset>().InnerJoin<chart>().On
        .Column(prfpendingset.Columns.PATIENTCHTNUM).Equals.Column(chart.Columns.CHTNUM)
        .Where.Column(prfpendingset.Columns.PATIENTENCOUNTER).Equals.Value
        .And.Column(chart.Columns.HL7ROOT).Equals.Value
        .EndQuery;

        /// <summary>
        /// The select names all columns of the four tables, so each result row can yield a
        /// prfpendingset, prfpacket and chart object.
        /// </summary>
        private static IQuery _getPendingAndInProgressFormSetsForPatient =
        Select
            .Columns(prfpendingset.Columns.All, prfpendingsetxitem.Columns.All, prfpacket.Columns.All, chart.Columns.All)
            .From<prfpendingset>().InnerJoin<prfpendingsetxitem>().On
                .Column(prfpendingset.Columns.PRFPENDINGSETNUM).Equals.Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM)
            .InnerJoin<prfpacket>().On
                .Column(prfpendingsetxitem.Columns.PRFPACKETNUM).Equals.Column(prfpacket.Columns.PRFPACKETNUM)
            .LeftOuterJoin<chart>().On
                .Column(prfpendingset.Columns.PATIENTCHTNUM).Equals.Column(chart.Columns.CHTNUM)
            .Where
                .BeginScope
                    .Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.Pending)
                    .Or.Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.InProgress)
                .EndScope
            .And.Column(prfpendingset.Columns.PRFMEDRECNUMBER).Equals.Value
            .OrderAscendingBy.Column(prfpacket.Columns.PRFPACKETNAME)
        .EndQuery;

        /// <summary>
        /// Writes the literal 0 rather than a PrfPendingSetStatus member.
        /// </summary>
        private static IModifierQuery<prfpendingset> _cancelFormSet =
        Meldanix.Data.Update<prfpendingset>
            .Set.Column(prfpendingset.Columns.STATUS).Equals.ConstantValue(0L)
        .Where.Column(prfpendingset.Columns.PRFPENDINGSETNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Takes a list of set IDs through the IN clause, so callers pass one batch from
        /// AsInClauseList at a time.
        /// </summary>
        private static IModifierQuery<prfpendingset> _completeAllFormSetFromIDs =
        Meldanix.Data.Update<prfpendingset>
            .Set.Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((long)PrfPendingSetStatus.Complete)
        .Where.Column(prfpendingset.Columns.PRFPENDINGSETNUM).In.Values
        .EndQuery;

        private static IModifierQuery<prfpendingsetxitem> _removeDocumentsFromFormSet =
        Meldanix.Data.Delete<prfpendingsetxitem>
        .Where.Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// A set appears once for each item row that holds the document.
        /// </summary>
        private static IQuery _getPendingAndInProgressFormSetsForDocument =
        Select.From<prfpendingset>().InnerJoin<prfpendingsetxitem>().On
            .Column(prfpendingset.Columns.PRFPENDINGSETNUM).Equals.Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM)
        .Where
            .BeginScope
                .Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.Pending)
                .Or.Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.InProgress)
            .EndScope
        .And.Column(prfpendingsetxitem.Columns.ITEMNUM).Equals.Value
        .EndQuery;

        private static IModifierQuery<prfpendingsetxitem> _removeDocumentFromAllFormSets =
        Meldanix.Data.Delete<prfpendingsetxitem>.Where.Column(prfpendingsetxitem.Columns.ITEMNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Placeholders are MPI number first, then chart ID number.
        /// </summary>
        private static IQuery _getPendingAndInProgressFormSetsForChart =
        Select.From<prfpendingset>().InnerJoin<chart>().On
            .Column(chart.Columns.CHTNUM).Equals.Column(prfpendingset.Columns.PATIENTCHTNUM)
          .And.Column(chart.Columns.MPINUMBER).Equals.Column(prfpendingset.Columns.PRFMEDRECNUMBER)
        .Where
            .Column(chart.Columns.MPINUMBER).Equals.Value
        .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
        .And.BeginScope
            .Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.Pending)
            .Or.Column(prfpendingset.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetStatus.InProgress)
        .EndScope
        .OrderAscendingBy.Column(prfpendingset.Columns.PRFPENDINGSETNUM)
        .EndQuery;

        /// <summary>
        /// Returns every item row of the given sets, whatever each item's status.
        /// </summary>
        private static IQuery _getPendingSetXItemRowsForPendingSetIDs =
            Select.From<prfpendingsetxitem>()
            .Where.Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Selects only the STATUS column of item rows for one document.
        /// </summary>
        private static IQuery _getFormStatus =
        Select.Columns(prfpendingsetxitem.Columns.STATUS)
            .From<prfpendingsetxitem>()
        .Where
            .Column(prfpendingsetxitem.Columns.ITEMNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// The Pending condition in the WHERE clause makes this move items only from Pending to
        /// InProgress.
        /// </summary>
        private static IModifierQuery<prfpendingsetxitem> _setFormStatusInProgress =
        Meldanix.Data.Update<prfpendingsetxitem>
            .Set.Column(prfpendingsetxitem.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetXItemStatus.InProgress)
        .Where.Column(prfpendingsetxitem.Columns.ITEMNUM).Equals.Value
            .And.Column(prfpendingsetxitem.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetXItemStatus.Pending)
        .EndQuery;

        private static IModifierQuery<prfpendingsetxitem> _setFormStatusDone =
        Meldanix.Data.Update<prfpendingsetxitem>
            .Set.Column(prfpendingsetxitem.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetXItemStatus.Done)
        .Where.Column(prfpendingsetxitem.Columns.ITEMNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Marks every item of one set as Done by parent key.
        /// </summary>
        private static IModifierQuery<prfpendingsetxitem> _setFormSetFormsStatusDone =
        Meldanix.Data.Update<prfpendingsetxitem>
            .Set.Column(prfpendingsetxitem.Columns.STATUS).Equals.ConstantValue((int)PrfPendingSetXItemStatus.Done)
        .Where.Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// The packet number is the first placeholder and the form-number list is the second.
        /// </summary>
        private static readonly IQuery _getDualSignatures = Select.Columns(prfpacketxufform.Columns.All)
    .From<prfpacketxufform>()
    .Where
        .Column(prfpacketxufform.Columns.PRFPACKETNUM).Equals.Value
        .And.Column(prfpacketxufform.Columns.UFFORMNUM).In.Values
        .EndQuery;

        /// <summary>
        /// Selects full ufforminstance rows by ITEMNUM, the document ID.
        /// </summary>
        private static readonly IQuery _getUfformnumFromDocumentID = Select.Columns(ufforminstance.Columns.All)
            .From<ufforminstance>()
            .Where
            .Column(ufforminstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        #endregion
    }
}
