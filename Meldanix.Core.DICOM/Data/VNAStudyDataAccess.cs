namespace Meldanix.Core.DICOM.Data
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using Meldanix.Common;
    using System.Linq;
    using Guard = Meldanix.Common.Guard;

    internal class VNAStudyDataAccess
        : DataAccessBase
    {
        static IQuery _getVNAStudyFromDocumentID =
            Select.From<vnastudy>()
            .Where.Column(vnastudy.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        static IQuery _getVNASeriesFromStudyID =
            Select.From<vnaseries>()
            .Where.Column(vnaseries.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IQuery _getVNAInstancesFromDocumentID =
            Select.From<vnainstance>()
            .Where.Column(vnainstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        static IQuery _getVNAStudyFromInstanceUID =
            Select.From<vnastudy>()
            .Where.Column(vnastudy.Columns.STUDYINSTANCEUID).Equals.Value
            .EndQuery;

        static IQuery _getVNADuplicateStudyFromInstanceUID =
            Select.Columns(
                     vnastudy.Columns.All,
                     vnaduplicatestudy.Columns.All)
                .From<vnaduplicatestudy>()
                    .InnerJoin<vnastudy>()
                        .On.Column(vnaduplicatestudy.Columns.VNASTUDYNUM).Equals.Column(vnastudy.Columns.VNASTUDYNUM)
                .Where.Column(vnastudy.Columns.STUDYINSTANCEUID).Equals.Value
            .EndQuery;

        static IModifierQuery<vnastudy> _deleteVNAStudyFromDocumentID =
            Meldanix.Data.Delete<vnastudy>.Where
            .Column(vnastudy.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnaseries> _deleteVNASeriesFromStudyID =
            Meldanix.Data.Delete<vnaseries>.Where
            .Column(vnaseries.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnainstance> _deleteVNAInstancesFromDocumentID =
            Meldanix.Data.Delete<vnainstance>.Where
            .Column(vnainstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnastudypatient> _deleteVNAStudyPatients =
            Meldanix.Data.Delete<vnastudypatient>.Where.Column(vnastudypatient.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnaduplicatestudy> _deleteVNADuplicateStudyFromStudyID =
            Meldanix.Data.Delete<vnaduplicatestudy>.Where.Column(vnaduplicatestudy.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnaxtag> _deleteVNAxTagFromStudyID =
            Meldanix.Data.Delete<vnaxtag>.Where.Column(vnaxtag.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnapendingchange> _deletePendingChangeFromStudyID =
            Meldanix.Data.Delete<vnapendingchange>.Where.Column(vnapendingchange.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<vnapendrecon> _deletePendReconFromStudyID =
            Meldanix.Data.Delete<vnapendrecon>.Where.Column(vnapendrecon.Columns.VNASTUDYNUM).Equals.Value
            .EndQuery;

        internal VNAStudyDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        /// <summary>
        /// Remove all metadata and associations to VNA Study that is associated with the passed in document ID
        /// </summary>
        /// <param name="DocumentID">Document ID whose data should be purged</param>
        internal void PurgeVNAStudyFromDocumentID(long DocumentID)
        {
            // Zero and negative IDs are rejected before the transaction is opened.
            Guard.VerifyArgumentGreaterThanZero(DocumentID, nameof(DocumentID));
            using (var transaction = ObtainTransactionScope())
            {

                VNAStudy study = GetVNAStudyFromDocumentID(DocumentID);
                // When the document has no study, the empty transaction is still committed and
                // nothing is deleted.
                if (study != null)
                {

                    //Before we remove the VNAItem for this study, we need to remove any possible duplicate study mappings
                    //Given the phrasing "Duplicate" only 0 or 1 should exist
                    _deleteVNADuplicateStudyFromStudyID.Execute(NewDataOperation(), study.ID);

                    //Check for possible duplicates coming from this study, we already removed entries for this study ID
                    System.Collections.Generic.IEnumerable<
                        AggregateDataObject> dataList =
                        _getVNADuplicateStudyFromInstanceUID.ExecuteList(NewDataOperation(), study.StudyInstanceUID);

                    // A match is removed only when exactly one duplicate row exists; zero or
                    // several rows are left in place.
                    if (dataList.Count() == 1) //if there is already a duplicate, we need to remove it
                    {
                        //Remove duplicate study row now that it is no longer needed
                        _deleteVNADuplicateStudyFromStudyID.Execute(NewDataOperation(), dataList.First().GetDataObject<vnaduplicatestudy>().vnastudynum);
                    }

                    //Remove all x tags for this Document's study ID
                    _deleteVNAxTagFromStudyID.Execute(NewDataOperation(), study.ID);

                    //Remove all VNAInstance Rows
                    _deleteVNAInstancesFromDocumentID.Execute(NewDataOperation(), DocumentID);


                    //Remove all VNASeries Rows
                    _deleteVNASeriesFromStudyID.Execute(NewDataOperation(), study.ID);
                    //Remove all VNAStudyPatient
                    _deleteVNAStudyPatients.Execute(NewDataOperation(), study.ID);

                    _deletePendReconFromStudyID.Execute(NewDataOperation(), study.ID);

                    _deletePendingChangeFromStudyID.Execute(NewDataOperation(), study.ID);

                    //Remove the VNA study row
                    _deleteVNAStudyFromDocumentID.Execute(NewDataOperation(), DocumentID);
                }

                // All deletes commit together, so a failure leaves the study data unchanged.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets an VNA Study object given a DocumentID and its data source.
        /// </summary>
        /// <param name="documentID">DocumentID (ItemNum)</param>
        /// <returns></returns>
        internal VNAStudy GetVNAStudyFromDocumentID(long documentID)
        {
            // ExecuteAs maps the matching row to a VNAStudy; the callers treat a null result as
            // "no study for this document".
            return _getVNAStudyFromDocumentID.ExecuteAs<VNAStudy>(NewDataOperation(), documentID);
        }

        /// <summary>
        /// Gets an VNA Study object given a StudyUID and its data source.
        /// </summary>
        /// <param name="StudyUID"></param>
        /// <returns></returns>
        internal VNAStudy GetVNAStudyFromStudyUID(string StudyUID)
        {
            return _getVNAStudyFromInstanceUID.ExecuteAs<VNAStudy>(NewDataOperation(), StudyUID);
        }
    }
}
