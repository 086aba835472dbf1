/*
 * Reads and writes the instance, series and study rows that link an imaging study to a document
 * number. The read joins each instance to its series and each series to its study, and builds one
 * combined object per instance row. The import checks for existing rows through that same read. It
 * then inserts each study and series once, then every instance, inside a single transaction scope.
 */
namespace Meldanix.Core.DICOM.Data
{
    using Meldanix.Common.Core.DICOM;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Logging;
    using FenteLor;

    using System.Linq;

    internal class VNAInstanceSeriesStudyDataAccess
        : DataAccessBase
    {
        /// <summary>
        /// The filter is on the study's itemnum, not the instance's, so instances are found through
        /// their study. All three tables' columns are returned so each row can yield three data
        /// objects.
        /// </summary>
        static IQuery _getVNAInstanceSeriesStudyListForDocumentID =
            Select.Columns(
                    vnastudy.Columns.STUDYINSTANCEUID,
                    vnastudy.Columns.ITEMNUM,
                    vnaseries.Columns.STUDYSERIESUID,
                    vnaseries.Columns.VNASERIESNUM,
                    vnainstance.Columns.All
                ).From<vnainstance>()
                    .InnerJoin<vnaseries>().On.Column(vnaseries.Columns.VNASERIESNUM).Equals.Column(vnainstance.Columns.VNASERIESNUM)
                    .InnerJoin<vnastudy>().On.Column(vnastudy.Columns.VNASTUDYNUM).Equals.Column(vnaseries.Columns.VNASTUDYNUM)
                .Where.Column(vnastudy.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        internal VNAInstanceSeriesStudyDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        internal VNAInstanceSeriesStudyList GetVNAInstanceSeriesStudyListForDocumentID(long documentID)
        {
            var result = new VNAInstanceSeriesStudyList();

            // documentID fills the query's single Value placeholder; no matching rows gives an
            // empty list.
            foreach (var row in _getVNAInstanceSeriesStudyListForDocumentID.ExecuteList(NewDataOperation(), documentID))
            {
                result.Add(
                    new VNAInstanceSeriesStudy(
                        row.GetDataObject<vnainstance>(),
                        row.GetDataObject<vnaseries>(),
                        row.GetDataObject<vnastudy>()));
            }

            return result;
        }

        /// <summary>
        /// Returns false when rows already exist for the document, and true after the inserts are
        /// committed.
        /// </summary>
        internal bool ImportNewVNAInstanceSeriesStudy(
            VNAInstanceSeriesStudyList newInstances,
            long DocumentID,
            long viewTemplateID)
        {
            // The existence check and every insert share this scope, and Commit is reached only
            // after the loop finishes.
            using (var transaction = ObtainTransactionScope())
            {
                // The check uses the inner-joined read, so a study row with no series or instances
                // does not count as prior data.
                if (GetVNAInstanceSeriesStudyListForDocumentID(DocumentID).Count > 0)
                {
                    ErrorViewerWriter.WriteMessage("Error: ImportNewVNAInstanceSeriesStudy cannot be called with prior data already existing. Document ID:{0}.", DocumentID);
                    return false;
                }

                // Keyed by UID so each distinct study and series is inserted once: three instances
                // under one study UID and two series UIDs give one study, two series and three
                // instance inserts.
                var studyDictionary = new System.Collections.Generic.Dictionary<string, vnastudy>();
                var seriesDictionary = new System.Collections.Generic.Dictionary<string, vnaseries>();

                foreach (var instance in newInstances)
                {
                    vnastudy study;
                    vnaseries series;

                    if (!studyDictionary.TryGetValue(instance.StudyUID, out study))
                    {
                        study = new vnastudy();
                        study.studyinstanceuid = instance.StudyUID;
                        study.itemnum = DocumentID;
                        study.viewtemplatenum = viewTemplateID;

                        // The series built next takes study.vnastudynum from this object after the
                        // insert, so the study insert must come first.
                        base.Insert(study);
                        studyDictionary.Add(instance.StudyUID, study);
                    }

                    // Keyed by series UID alone, so the same series UID under a second study
                    // reuses the first series row.
                    if (!seriesDictionary.TryGetValue(instance.SeriesUID, out series))
                    {
                        series = new vnaseries();
                        series.studyseriesuid = instance.SeriesUID;
                        series.vnastudynum = study.vnastudynum;

                        base.Insert(series);
                        seriesDictionary.Add(instance.SeriesUID, series);
                    }

                    var dataObject = new vnainstance();
                    dataObject.sopinstanceuid = instance.SOPInstanceUID;
                    dataObject.vnaseriesnum = series.vnaseriesnum;
                    dataObject.itempagenum = instance.PageID;
                    dataObject.itemnum = DocumentID;
                    dataObject.vnasopclassnum = instance.SOPClassNum;
                    dataObject.vnaxfersyntaxnum = instance.TransferSyntaxNum;
                    base.Insert(dataObject);
                }
                
                transaction.Commit();
            }
            return true;
        }
    }
}
