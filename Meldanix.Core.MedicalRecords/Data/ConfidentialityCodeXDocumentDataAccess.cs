/*
 * Reads and deletes the rows that link documents (items) to confidentiality codes. The
 * single-document methods run one query each. GetAllConfidentialityCodesByDocumentIDs batches the
 * IDs into IN clauses and groups the rows into a map from document ID to a set of code IDs.
 * GetConfidentialityCodesByMasterPatientIndex finds the documents tied to a patient either
 * directly or through one of the patient's charts, and leaves out the VVIP code from system
 * settings. Each call opens its own data operation, and the two filtered queries select rows whose
 * FLAGS column is exactly 0.
 */
using System;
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ConfidentialityCodeXDocumentDataAccess : DataAccessBase
    {
        private IQuery _getConfidentialityCodesByDocumentID =
            Select.From<mrconfcodexitemdata>().Where.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// AND binds tighter than OR, so the VVIP exclusion is repeated on both the MPI link branch
        /// and the chart link branch.
        /// </summary>
        private static IQuery _getConfidentialityCodesForMasterPatientIndexID = Select
            .From<mrconfcodexitemdata>()
            .LeftOuterJoin<chartxitemdata>().On.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
            .LeftOuterJoin<chart>().On.Column(chartxitemdata.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
            .LeftOuterJoin<mpixitemdata>().On.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Column(mpixitemdata.Columns.ITEMNUM)
            .Where.Column(mpixitemdata.Columns.MPINUM).Equals.Value
            .And.Column(mrconfcodexitemdata.Columns.CONFCODENUM).NotEquals.Value
            .Or.Column(chart.Columns.MPINUM).Equals.Value
            .And.Column(mrconfcodexitemdata.Columns.CONFCODENUM).NotEquals.Value
            .EndQuery;

        private IQuery _getAllConfidentialityCodesForDocumentIDs =
            Select.From<mrconfcodexitemdata>().Where.Column(mrconfcodexitemdata.Columns.ITEMNUM).In.Values.EndQuery;

        private IModifierQuery<mrconfcodexitemdata> _removeCodeFromDocument =
            Meldanix.Data.Delete<mrconfcodexitemdata>.Where.Column(mrconfcodexitemdata.Columns.CONFCODENUM).Equals.Value.And.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Only rows whose FLAGS is exactly 0 are deleted, so a row with any other flag value stays
        /// linked to the document.
        /// </summary>
        private IModifierQuery<mrconfcodexitemdata> _removeNonAdminAppliedCodesFromDocument =
               Meldanix.Data.Delete<mrconfcodexitemdata>.Where.Column(mrconfcodexitemdata.Columns.FLAGS).Equals.ConstantValue(0L).And.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        private IModifierQuery<mrconfcodexitemdata> _removeAllCodesFromDocument =
               Meldanix.Data.Delete<mrconfcodexitemdata>.Where.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Uses the same FLAGS = 0 filter as the delete above, so it lists exactly the rows that
        /// RemoveNonAdminAppliedConfidentialityCodesFromDocument would remove.
        /// </summary>
        private IQuery _getAllNonAdminAppliedCodesByDocumentID =
            Select.From<mrconfcodexitemdata>().Where.Column(mrconfcodexitemdata.Columns.FLAGS).Equals.ConstantValue(0L).And.Column(mrconfcodexitemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        internal ConfidentialityCodeXDocumentDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// The arguments follow the order of the query's placeholders: the code ID for CONFCODENUM
        /// first, then the document ID for ITEMNUM.
        /// </summary>
        internal void RemoveCodeFromDocument(long confidentialityCodeID, long documentID)
        {
            _removeCodeFromDocument.Execute(this.NewDataOperation(), confidentialityCodeID, documentID);
        }

        internal void RemoveNonAdminAppliedConfidentialityCodesFromDocument(long documentID)
        {
            this._removeNonAdminAppliedCodesFromDocument.Execute(this.NewDataOperation(), documentID);
        }

        /// <summary>
        /// Unlike RemoveNonAdminAppliedConfidentialityCodesFromDocument, this clears every link for
        /// the document, whatever its FLAGS value.
        /// </summary>
        internal void RemoveAllCodesFromDocument(long documentID)
        {
            this._removeAllCodesFromDocument.Execute(this.NewDataOperation(), documentID);
        }

        internal ConfidentialityCodeXDocumentList GetConfidentialityCodesByDocumentID(long documentID)
        {
            return _getConfidentialityCodesByDocumentID.ExecuteListAs<ConfidentialityCodeXDocumentList>(this.NewDataOperation(), documentID);
        }

        internal ConfidentialityCodeXDocumentList GetAllNonAdminAppliedCodesByDocumentID(long documentID)
        {
            return _getAllNonAdminAppliedCodesByDocumentID.ExecuteListAs<ConfidentialityCodeXDocumentList>(this.NewDataOperation(), documentID);
        }

        internal ConfidentialityCodesByDocumentID GetAllConfidentialityCodesByDocumentIDs(IEnumerable<long> documentIDs)
        {
            var ccByDoc = new ConfidentialityCodesByDocumentID();
            foreach (var idList in documentIDs.Slice().AsInClauseList())
            {
                foreach(var cc in _getAllConfidentialityCodesForDocumentIDs.ExecuteListAs<ConfidentialityCodeXDocumentList>(this.NewDataOperation(), idList))
                {
                    // A document with no rows gets no key, and the set keeps each code only once
                    // even when rows repeat.
                    if(!ccByDoc.ContainsKey(cc.DocumentID))
                    {
                        ccByDoc.Add(cc.DocumentID, new HashSet<long>());
                    }

                    ccByDoc[cc.DocumentID].Add(cc.ConfidentialityCodeID);
                }
            }

            return ccByDoc;
        }

        internal ConfidentialityCodesByDocumentID GetConfidentialityCodesByMasterPatientIndex(long mpiID)
        {
            // The VVIP ID is looked up on every call and bound into both NotEquals clauses of the
            // query.
            var vvipConfCodeID = SystemSettings.GetSystemSettings(this.DataSourceName).GetVVIPConfidentialityCodeID();
            var ccidsByDocID = new ConfidentialityCodesByDocumentID();
            // mpiID is passed twice, once for the direct patient link and once for the chart link;
            // each is followed by the VVIP ID to match its NotEquals clause.
            var rows = _getConfidentialityCodesForMasterPatientIndexID.ExecuteList(this.NewDataOperation(), mpiID, vvipConfCodeID, mpiID, vvipConfCodeID);

            // Because of the outer joins, one link row can come back several times. It can appear
            // once for each chart the document is linked to, or once through the direct patient
            // link and again through a chart. The HashSet keeps each code ID only once per
            // document.
            foreach (var row in rows)
            {
                // Only the mrconfcodexitemdata part of the joined row is used, since the chart and
                // link columns serve only the filter.
                var item = row.GetDataObject<mrconfcodexitemdata>();
                if (!ccidsByDocID.ContainsKey(item.itemnum))
                {
                    ccidsByDocID.Add(item.itemnum, new HashSet<long>());
                }

                ccidsByDocID[item.itemnum].Add(item.confcodenum);
            }

            return ccidsByDocID;
        }
    }
}
