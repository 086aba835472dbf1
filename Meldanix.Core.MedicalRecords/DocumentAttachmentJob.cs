/*
 * Holds one document-attachment job as a typed view over an mrdocumentattachjob record: each
 * property reads or writes a field of that record, and enum values are stored as longs. Every
 * value-based constructor chains into the twelve-argument one, which sets each property in turn.
 * Attachment options live as bits in Flags; AttachmentMode reads and rewrites them through one
 * shared static helper, and the boolean properties test them. Setters are internal, so code
 * outside the assembly can only read a job's values.
 */
using Schema = FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;


using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common.MedicalRecords;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords
{
    public class DocumentAttachmentJob : CoreDataObjectContainerDataSourceBased<Schema.mrdocumentattachjob>, IDocumentAttachmentJob, IDocumentAttachmentFlags
    {
        /// <summary>
        /// Marked obsolete with error set to true, so any direct call fails to compile; callers
        /// must pick a constructor that supplies a data source name or job values.
        /// </summary>
        [Obsolete("Do not use", true)]
        public DocumentAttachmentJob() :base()
        {
            
        }

        /// <summary>
        /// The record comes from the base default constructor; only the data source name is set
        /// here.
        /// </summary>
        public DocumentAttachmentJob(string dataSourceName)
        {
            base.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Constructor used by OnBase core ADO.NET layer to construct a webservice object.
        /// </summary>
        public DocumentAttachmentJob(string dataSourceName, mrdocumentattachjob dataObject)
            : base(dataObject)
        {
            // Wraps an existing record rather than creating one, then sets the data source it
            // belongs to.
            base.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Constructor to create an instance for a new job.
        /// </summary>
        public DocumentAttachmentJob(long taskID, long docTypeID, Meldanix.Common.MedicalRecords.DocumentAttachmentJobType jobType) :
            this(0, taskID, docTypeID, jobType, Meldanix.Common.MedicalRecords.DocumentAttachmentJobStatus.mrDocAttachJobUnprocessed, 0, BelviZaEmptyTime.Value, BelviZaEmptyTime.Value, 0, 1, BelviZaEmptyTime.Value, BelviZaEmptyTime.Value)
        { }

        /// <summary>
        /// Chains with Flags 0 and the given date range. The chained constructor runs first, so the
        /// AttachmentMode setter below works from that 0 value when it computes the new Flags.
        /// </summary>
        public DocumentAttachmentJob(long taskID, long docTypeID, Meldanix.Common.MedicalRecords.DocumentAttachmentJobType jobType, Meldanix.Common.MedicalRecords.DocumentAttachmentJobAttachmentMode attachMode, DateTime fromDate, DateTime toDate) :
            this(0, taskID, docTypeID, jobType, Meldanix.Common.MedicalRecords.DocumentAttachmentJobStatus.mrDocAttachJobUnprocessed, 0, BelviZaEmptyTime.Value, BelviZaEmptyTime.Value, 0, 0, fromDate, toDate)
        {
            AttachmentMode = attachMode;
        }

        /// <summary>
        /// Copies every value, including ID, from another job. The cast throws InvalidCastException
        /// if the source does not also implement IDocumentAttachmentFlags.
        /// </summary>
        public DocumentAttachmentJob(IDocumentAttachmentJob attachment) :
            this(attachment.ID,attachment.TaskID,attachment.DocumentTypeID,attachment.JobType,attachment.Status,attachment.ProcessedCount, attachment.StartTime, attachment.EndTime,attachment.ElapsedTime,((IDocumentAttachmentFlags)attachment).Flags, attachment.FromDate,attachment.ToDate)
        {

        }

        /// <summary>
        /// Writes each argument through the property setters into the record. No data source name
        /// is set on this path.
        /// </summary>
        public DocumentAttachmentJob(long id, long taskID, long docTypeID, Meldanix.Common.MedicalRecords.DocumentAttachmentJobType jobType, Meldanix.Common.MedicalRecords.DocumentAttachmentJobStatus status, long processedCount, DateTime startTime, DateTime endTime, long elapsedTime, long flags, DateTime fromDate, DateTime toDate)
        {
            this.ID = id;
            this.TaskID = taskID;
            this.DocumentTypeID = docTypeID;
            this.JobType = jobType;
            this.Status = status;
            this.ProcessedCount = processedCount;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.ElapsedTime = elapsedTime;
            this.Flags = flags;
            this.FromDate = fromDate;
            this.ToDate = toDate;

        }

        /// <summary>
        /// New-job constructors pass 0 here.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.mrdocattachjobnum; }
            internal set { this.dataObject.mrdocattachjobnum = value; }
        }

        public long TaskID
        {
            get { return this.dataObject.schedtasknum; }
            internal set { this.dataObject.schedtasknum = value; }
        }

        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
            internal set { this.dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// The getter casts the stored long without range checks, so a number with no named member
        /// comes back as an unnamed enum value.
        /// </summary>
        public Meldanix.Common.MedicalRecords.DocumentAttachmentJobType JobType
        {
            get { return (Meldanix.Common.MedicalRecords.DocumentAttachmentJobType)this.dataObject.jobtype; }
            internal set { this.dataObject.jobtype = (long)value; }
        }

        public Meldanix.Common.MedicalRecords.DocumentAttachmentJobStatus Status
        {
            get { return (Meldanix.Common.MedicalRecords.DocumentAttachmentJobStatus)this.dataObject.status; }
            internal set { this.dataObject.status = (long)value; }
        }

        public long ProcessedCount
        {
            get { return this.dataObject.processedcount; }
            internal set { this.dataObject.processedcount = value; }
        }

        public DateTime StartTime
        {
            get { return this.dataObject.starttime; }
            internal set { this.dataObject.starttime = value; }
        }

        public DateTime EndTime
        {
            get { return this.dataObject.endtime; }
            internal set { this.dataObject.endtime = value; }
        }

        public long ElapsedTime
        {
            get { return this.dataObject.elapsedtime; }
            internal set { this.dataObject.elapsedtime = value; }
        }

        /// <summary>
        /// This bit field backs AttachmentMode and the flag tests below. Assigning it replaces
        /// every bit at once.
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            internal set { this.dataObject.flags = value; }
        }

        public DateTime ToDate
        {
            get { return this.dataObject.todate; }
            internal set { this.dataObject.todate = value; }
        }

        public DateTime FromDate
        {
            get { return this.dataObject.fromdate; }
            internal set { this.dataObject.fromdate = value; }
        }

        #region Attachment Flags

        /// <summary>
        /// A single static instance is shared by all jobs. It is given the job itself on each call,
        /// so it holds no per-job state here.
        /// </summary>
        private static readonly Meldanix.Common.Core.MedicalRecords.DocumentAttachment.DocumentAttachmentModeFlags _attachmentModeFlags = new Common.Core.MedicalRecords.DocumentAttachment.DocumentAttachmentModeFlags();

        /// <summary>
        /// Allows reading and writing of the DocumentAttachment attachmenet mode without the use of the
        /// DocumentAttachmentFlags
        /// </summary>
        public DocumentAttachmentJobAttachmentMode AttachmentMode
        {
            // The mode is derived from this job's current Flags on every read, not cached.
            get { return _attachmentModeFlags.GetCurrentAttachmentMode(this); }
            // The helper returns a complete new flag value for this job and the chosen mode, and
            // it overwrites Flags.
            set { this.Flags = _attachmentModeFlags.GetNewFlagValueForMode(this, value); }
        }

        public bool UseGlobalAttachmentSetting
        {
            // Tests one bit of Flags. The next two properties work the same way with different
            // bits.
            get { return FlagUtility.IsFlagSet(this.Flags, DocumentAttachmentFlags.mrDocAttachJobUseGlobalAttachmentSetting); }
        }

        public bool AlwaysForceAttachment
        {
            get { return FlagUtility.IsFlagSet(this.Flags, DocumentAttachmentFlags.mrDocAttachJobAlwaysForceAttachment); }
        }

        public bool AttachBasedOnDIPFormat
        {
            get { return FlagUtility.IsFlagSet(this.Flags, DocumentAttachmentFlags.mrDocAttachJobAttachBasedOnDIPFormat); }
        }

        public bool RespectToDateEnabled
        {
            // This property and the three after it do not test a bit here. They call methods on
            // this job and return the result.
            get { return this.IsRespectToDateSettingEnabled(); }
        }

        public bool RespectFromDateEnabled
        {
            get { return this.IsRespectFromDateSettingEnabled(); }
        }

        public bool UseInactiveIdentifiers
        {
            get { return this.IsUseInactiveIdentifierSettingEnabled(); }
        }

        public bool PerformAFKSExpansion
        {
            get { return this.IsPerformAFKSExpansionEnabled(); }
        }

        #endregion
    }

    /// <summary>
    /// Represents a list of document attachment jobs.
    /// </summary>
    public class DocumentAttachmentJobList : DataObjectList<DocumentAttachmentJob> { }
}
