/*
 * Wraps an S3 analysis job record. It exposes the job's number, disk group, date window, analysis
 * type and flags, and its progress: processing status, start and last-activity times, completion
 * status and last error. Every property reads or writes the wrapped DataObject. The three enum
 * properties are stored as long and cast both ways without range checks. JobNum is the s3dgajobnum
 * column that the chunk, bad-file, history and repair wrappers also carry.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3AnalysisJob : DataObjectWrapper<s3dgajob>
    {
        /// <summary>
        /// The default constructor wraps a new empty s3dgajob, so setters work before any record is
        /// loaded.
        /// </summary>
        public S3AnalysisJob() : this(new s3dgajob()) { }
        public S3AnalysisJob(s3dgajob dataObject) : base(dataObject) { }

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

        /// <summary>
        /// Unlike the enum-typed fields, AnalysisFlags stays a raw long, so any meaning of its bits
        /// is left to callers.
        /// </summary>
        public long AnalysisFlags
        {
            get { return DataObject.analysisflags; }
            set { DataObject.analysisflags = value; }
        }

        public S3AnalysisJobProcessingStatus ProcessingStatus
        {
            get { return (S3AnalysisJobProcessingStatus)DataObject.processingstatus; }
            set { DataObject.processingstatus = (long)value; }
        }

        public DateTime JobStarted
        {
            get { return DataObject.jobstarted; }
            set { DataObject.jobstarted = value; }
        }

        public DateTime LastActivity
        {
            get { return DataObject.lastactivity; }
            set { DataObject.lastactivity = value; }
        }

        public S3AnalysisJobCompletionStatus CompletionStatus
        {
            get { return (S3AnalysisJobCompletionStatus)DataObject.completionstatus; }
            set { DataObject.completionstatus = (long)value; }
        }

        public string LastError
        {
            get { return DataObject.lasterror; }
            set { DataObject.lasterror = value; }
        }

    }
}
