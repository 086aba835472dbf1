/*
 * Works on medical record history rows, which tie a current MRNUM to an earlier record number held
 * in PREVMEDREC. It reads the history for many record IDs in batches and deletes history rows for
 * a previous number, with or without an assigning authority. It also finds the master patient
 * index and medical record that a previous identifier now leads to. Unlike the session-bound
 * classes beside it, it does not derive from DataAccessBase. Each call opens a new DatabaseContext
 * on the stored data source name, except the lookup, which uses the session's.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Data
{
    public class MedicalRecordHistoryDataAccess
    {
        /// <summary>
        /// Set once in the constructor and used by the batch read and the delete.
        /// </summary>
        private readonly string _dataSourceName;

        public MedicalRecordHistoryDataAccess(string datasourceName)
        {
            this._dataSourceName = datasourceName;
        }       

        internal MedicalRecordHistoryList GetMergedMedicalRecordNumbersForMedicalRecordIDs(IEnumerable<long> medicalRecordIDs)
        {
            var retVal = new MedicalRecordHistoryList();
            var databaseContext = new DatabaseContext(_dataSourceName);
            // IDs are sliced into batches and each batch becomes an IN list, so one query runs per
            // batch and results are appended in batch order.
            var splitIDs = medicalRecordIDs.Slice().AsInClauseList();
            foreach (var ids in splitIDs)
            {
                retVal.AddRange(databaseContext.Execute(MedicalRecordHistoryDataAccess._getMergedMedicalRecordNumbersForMedicalRecordIDs, ids));
            }
            return retVal;
        }

        internal void deletePrevMedRecs(string medicalRecordNumber, string assigningAuth)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);

            // The MRN identifier type's settings decide whether the assigning authority takes part
            // in the match.
            var defaultChartMetaData = ChartMetaData.GetChartMetaData(_dataSourceName)[Meldanix.Common.Core.Healthcare.ChartMetaDataType.Mrn];
            if (defaultChartMetaData.UsesAssigningAuthority)
            {
                // When a non-blank default is configured and assigningAuth matches it, ignoring
                // case, rows whose HL7ROOT is null or a single space are deleted as well, treated
                // the same as the default. Any other authority must equal HL7ROOT. If a default is
                // configured, a null assigningAuth throws here.
                if (!string.IsNullOrWhiteSpace(defaultChartMetaData.AssigningAuthorityDefaultValue) && assigningAuth.Equals(defaultChartMetaData.AssigningAuthorityDefaultValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    databaseContext.Execute(MedicalRecordHistoryDataAccess._deletePrevMedRecDefaultAA, medicalRecordNumber, assigningAuth);
                }
                else
                {
                    databaseContext.Execute(MedicalRecordHistoryDataAccess._deletePrevMedRecAA, medicalRecordNumber, assigningAuth);
                }
            }
            else
            {
                // Without assigning authorities, every history row with this previous number is
                // removed, whatever its HL7ROOT.
                databaseContext.Execute(MedicalRecordHistoryDataAccess._deletePrevMedRec, medicalRecordNumber);
            }
        }

        internal IRelatedPatientRecords GetMasterPatientIndexFromMergedIdentifier(
            Session session, IMedRecExternalID identifer)
        {
            // Uses the session's data source rather than the one given to the constructor.
            var databaseContext = new DatabaseContext(session.DataSourceName);
            IEnumerable<AggregateDataObject> queryResult = Enumerable.Empty<AggregateDataObject>();

            // The identifier's own flag picks the query: with an authority, HL7ROOT must match
            // too; without one, only the previous number is compared.
            if (identifer.UsesAssigningAuthority)
            {
                queryResult = databaseContext.Execute(
                    MedicalRecordHistoryDataAccess._getMedRecFromMergedIDWithAA, identifer.PrimaryID, identifer.AssigningAuthority);
            }
            else
            {
                queryResult = databaseContext.Execute(
                    MedicalRecordHistoryDataAccess._getMedRecFromMergedID, identifer.PrimaryID);
            }

            // Only a single matching row is accepted; zero or several matches return an empty
            // RelatedPatientRecords, so an ambiguous identifier resolves to nothing.
            if (queryResult.Count() == 1)
            {
                // Both objects come from the same joined row, one from its mstrptindex part and
                // one from its medrec part.
                return new RelatedPatientRecords(
                        new MasterPatientIndex(session, queryResult.First().GetDataObject<mstrptindex>()),
                        new MedicalRecord(session, queryResult.First().GetDataObject<medrec>()));
            }

            return new RelatedPatientRecords();
        }

        #region Generated Fields

        /// <summary>
        /// Filled with one IN list per call, supplied by the batching above.
        /// </summary>
        private static IQuery _getMergedMedicalRecordNumbersForMedicalRecordIDs = Select.From<medrechistory>().Where.Column(medrechistory.Columns.MRNUM).In.Values.EndQuery;

        private static IModifierQuery _deletePrevMedRec = Delete<medrechistory>.Where.Column(medrechistory.Columns.PREVMEDREC).Equals.Value.EndQuery;

        private static IModifierQuery _deletePrevMedRecAA = Delete<medrechistory>.Where.Column(medrechistory.Columns.PREVMEDREC).Equals.Value.And.Column(medrechistory.Columns.HL7ROOT).Equals.Value.EndQuery;

        /// <summary>
        /// BeginScope and EndScope group the three HL7ROOT alternatives under the PREVMEDREC match;
        /// without the grouping, SQL's AND-before-OR precedence would let the delete reach rows
        /// with other previous numbers.
        /// </summary>
        private static IModifierQuery _deletePrevMedRecDefaultAA = Delete<medrechistory>.Where.Column(medrechistory.Columns.PREVMEDREC).Equals.Value.And.BeginScope.Column(medrechistory.Columns.HL7ROOT).Is.Null.Or.Column(medrechistory.Columns.HL7ROOT).Equals.Value.Or.Column(medrechistory.Columns.HL7ROOT).Equals.ConstantValue(" ").EndScope.EndQuery;

        /// <summary>
        /// Walks from the history row to its current medical record and on to that record's master
        /// patient index, matching both the previous number and HL7ROOT.
        /// </summary>
        private static IQuery _getMedRecFromMergedIDWithAA = Meldanix.Data.StaticQuery.Select.Columns(mstrptindex.Columns.All, medrec.Columns.All)
            .From<mstrptindex>().InnerJoin<medrec>().On.Column(medrec.Columns.MPINUM).Equals.Column(mstrptindex.Columns.MPINUM).InnerJoin<medrechistory>().On.Column(medrec.Columns.MRNUM).Equals.Column(medrechistory.Columns.MRNUM)
            .Where.Column(medrechistory.Columns.PREVMEDREC).Equals.Value.And.Column(medrechistory.Columns.HL7ROOT).Equals.Value.EndQuery;

        private static IQuery _getMedRecFromMergedID = Meldanix.Data.StaticQuery.Select.Columns(mstrptindex.Columns.All, medrec.Columns.All)
            .From<mstrptindex>().InnerJoin<medrec>().On.Column(medrec.Columns.MPINUM).Equals.Column(mstrptindex.Columns.MPINUM).InnerJoin<medrechistory>().On.Column(medrec.Columns.MRNUM).Equals.Column(medrechistory.Columns.MRNUM)
            .Where.Column(medrechistory.Columns.PREVMEDREC).Equals.Value.EndQuery;

        #endregion
    }
}
