/*
 * Wraps one chunk of an S3 analysis job. It holds the chunk's own number, its job number, a status
 * and a start and end criteria window. It also holds counters for files processed, bad files,
 * kilobytes downloaded and missing checksums. Each property passes straight to the wrapped
 * DataObject, and ChunkStatus is cast between S3AnalysisChunkStatus and its stored long.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3AnalysisJobChunk : DataObjectWrapper<s3dgachunk>
    {
        public S3AnalysisJobChunk() : this(new s3dgachunk()) { }
        public S3AnalysisJobChunk(s3dgachunk dataObject) : base(dataObject) { }

        public long ChunkNum
        {
            get { return DataObject.s3dgachunknum; }
            set { DataObject.s3dgachunknum = value; }
        }
        /// <summary>
        /// JobNum uses the same s3dgajobnum column as S3AnalysisJob.JobNum.
        /// </summary>
        public long JobNum
        {
            get { return DataObject.s3dgajobnum; }
            set { DataObject.s3dgajobnum = value; }
        }
        public S3AnalysisChunkStatus ChunkStatus
        {
            get { return (S3AnalysisChunkStatus)DataObject.chunkstatus; }
            set { DataObject.chunkstatus = (long)value;  }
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
        public long FilesProcessed
        {
            get { return DataObject.filesprocessed; }
            set { DataObject.filesprocessed = value; }
        }
        public long BadFilesFound
        {
            get { return DataObject.badfilesfound; }
            set { DataObject.badfilesfound = value; }
        }

        /// <summary>
        /// No unit conversion happens here, so whatever writes this counter and whatever reads it
        /// must both use kilobytes.
        /// </summary>
        public long KBytesDownloaded
        {
            get { return DataObject.kbytesdownloaded; }
            set { DataObject.kbytesdownloaded = value; }
        }

        public long MissingChecksums
        {
            get { return DataObject.missingchecksums; }
            set { DataObject.missingchecksums = value; }
        }
    }
}
