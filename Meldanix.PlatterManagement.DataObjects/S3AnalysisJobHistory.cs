/*
 * Wraps an S3 analysis job history row. It repeats the job fields that S3AnalysisJob has: job and
 * disk group numbers, date window, type, flags, start time and completion status. It adds JobEnded
 * and the same four totals that S3AnalysisJobChunk counts per chunk. Each property reads or writes
 * the wrapped DataObject, casting the two enum fields to and from long. No code here copies values
 * from a job or sums chunk counters, so each field has to be set by whatever fills the row.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3AnalysisJobHistory : DataObjectWrapper<s3dgajobhist>
    {
        /// <summary>
        /// The default constructor wraps a new empty s3dgajobhist, so the setters have a record to
        /// write into.
        /// </summary>
        public S3AnalysisJobHistory() : this(new s3dgajobhist()) { }
        public S3AnalysisJobHistory(s3dgajobhist dataObject) : base(dataObject) { }

        public long JobNum
        {
            get { return DataObject.s3dgajobnum; }
            set { DataObject.s3dgajobnum = value; }
        }

        public long DiskGroupNum
        {
            get { return DataObject.diskgroupnum; }
            set { DataObject.diskgroupnum = value; }
        }

        public DateTime StartCriteria
        {
            get { return DataObject.startcriteria; }
            set { DataObject.startcriteria = value; }
        }

        public DateTime EndCriteria
        {
            get { return DataObject.endcriteria; }
            set { DataObject.endcriteria = value; }
        }

        public S3AnalysisType AnalysisType
        {
            get { return (S3AnalysisType)DataObject.analysistype; }
            set { DataObject.analysistype = (long)value; }
        }

        public long AnalysisFlags
        {
            get { return DataObject.analysisflags; }
            set { DataObject.analysisflags = value; }
        }

        public DateTime JobStarted
        {
            get { return DataObject.jobstarted; }
            set { DataObject.jobstarted = value; }
        }

        /// <summary>
        /// JobEnded has no counterpart in S3AnalysisJob, which records only JobStarted and
        /// LastActivity.
        /// </summary>
        public DateTime JobEnded
        {
            get { return DataObject.jobended; }
            set { DataObject.jobended = value; }
        }

        public S3AnalysisJobCompletionStatus CompletionStatus
        {
            get { return (S3AnalysisJobCompletionStatus)DataObject.completionstatus; }
            set { DataObject.completionstatus = (long)value; }
        }

        public long KBytesDownloaded
        {
            get { return DataObject.kbytesdownloaded; }
            set { DataObject.kbytesdownloaded = value; }
        }

        public long BadFilesFound
        {
            get { return DataObject.badfilesfound; }
            set { DataObject.badfilesfound = value; }
        }

        public long FilesProcessed
        {
            get { return DataObject.filesprocessed; }
            set { DataObject.filesprocessed = value; }
        }

        public long MissingChecksums
        {
            get { return DataObject.missingchecksums; }
            set { DataObject.missingchecksums = value; }
        }
    }
}
