/*
 * Wraps one classifycrawler row: every property reads and writes a field of the inherited
 * dataObject, so each value goes straight into the row object the base class holds. The full
 * constructor fills every field for a new entry, while the empty one leaves all fields at their
 * defaults.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A training page queued for the classifier's crawler: one row of the classifycrawler table.
    /// </summary>
    public class ClassifyCrawler : CoreDataObjectContainerDataSourceBased<classifycrawler>
    {
        public ClassifyCrawler() { }

        /// <summary>
        /// A crawler entry for a stored document (docId) or, with docId -1, for a file.
        /// </summary>
        public ClassifyCrawler(long docId, long priority, long docTypeId, long systemId, string fileName, long pageNumber, long trainingSetId)
        {
            // No property exposes itemnum, so the document ID is written to the row field directly
            // here.
            base.dataObject.itemnum = docId;
            Priority = priority;
            DocTypeID = docTypeId;
            SystemID = systemId;
            FileName = fileName;
            PageNumber = pageNumber;
            TrainingSetId = trainingSetId;
        }

        public long ID
        {
            get { return base.dataObject.clcrawlernum; }
            set { base.dataObject.clcrawlernum = value; }
        }

        public string FileName
        {
            get { return base.dataObject.fullfilepath; }
            set { base.dataObject.fullfilepath = value; }
        }

        public long DocTypeID
        {
            get { return base.dataObject.cldoctypenum; }
            set { base.dataObject.cldoctypenum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public long Priority
        {
            // Priority is kept in the status column, so anything that reads status from this table
            // gets the priority set here.
            get { return base.dataObject.status; }
            set { base.dataObject.status = value; }
        }

        public long PageNumber
        {
            get { return base.dataObject.pagenumber; }
            set { base.dataObject.pagenumber = value; }
        }

        public long TrainingSetId
        {
            get { return base.dataObject.trainingsetnumber; }
            set { base.dataObject.trainingsetnumber = value; }
        }
    }
}
