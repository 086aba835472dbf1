/*
 * Holds one attachment job as named values in the base model, with each property reading and
 * writing its own key through GetValue and SetValue. A model is built from an element a client
 * sent, from a stored job plus a display name, or from another task job, which passes its own Name
 * to the stored-job constructor. Enum properties are kept as longs and cast back when read.
 */
using System;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// One attachment job of a bulk document attachment task, copied from the stored job with the
    /// name it is listed under. The report changes its status, start time and elapsed time to show
    /// a load job and its attach job as one.
    /// </summary>
    public class DocumentAttachmentTaskJobModel : ModelBase, IDocumentAttachmentTaskJob
    {
        /// <summary>
        /// Leaves every value unset, so that it can be filled through the setters.
        /// </summary>
        public DocumentAttachmentTaskJobModel()
        {
        }

        /// <summary>
        /// The getters read the client's element as given; nothing is validated here.
        /// </summary>
        public DocumentAttachmentTaskJobModel(Element element)
            : base(element)
        {
        }

        /// <summary>
        /// Copies seventeen values one by one from the job, and then the name; a null job fails at
        /// the first member access, and later changes to the job do not reach this model.
        /// </summary>
        public DocumentAttachmentTaskJobModel(IDocumentAttachmentJob job, string name)
        {
            ID = job.ID;
            TaskID = job.TaskID;
            DocumentTypeID = job.DocumentTypeID;
            JobType = job.JobType;
            Status = job.Status;
            ProcessedCount = job.ProcessedCount;
            StartTime = job.StartTime;
            EndTime = job.EndTime;
            ElapsedTime = job.ElapsedTime;
            FromDate = job.FromDate;
            ToDate = job.ToDate;
            AttachmentMode = job.AttachmentMode;
            RespectToDateEnabled = job.RespectToDateEnabled;
            RespectFromDateEnabled = job.RespectFromDateEnabled;
            UseInactiveIdentifiers = job.UseInactiveIdentifiers;
            PerformAFKSExpansion = job.PerformAFKSExpansion;
            Flags = job.Flags;
            Name = name;
        }

        /// <summary>
        /// A task job converts to the stored-job type, so this reuses the copying constructor with
        /// the job's own Name, which is read before that constructor runs.
        /// </summary>
        public DocumentAttachmentTaskJobModel(IDocumentAttachmentTaskJob job)
            : this(job, job.Name)
        {
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }

        public long TaskID
        {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        public long DocumentTypeID
        {
            get { return GetValue<long>("DocumentTypeID"); }
            set { SetValue("DocumentTypeID", value); }
        }

        public DocumentAttachmentJobType JobType
        {
            // Stored as its long value; a stored number that matches no member still casts, giving
            // an unnamed JobType.
            get { return (DocumentAttachmentJobType)GetValue<long>("JobType"); }
            set { SetValue("JobType", (long)value); }
        }

        public DocumentAttachmentJobStatus Status
        {
            // Uses the same long storage and cast as JobType.
            get { return (DocumentAttachmentJobStatus)GetValue<long>("Status"); }
            set { SetValue("Status", (long)value); }
        }

        public long ProcessedCount
        {
            get { return GetValue<long>("ProcessedCount"); }
            set { SetValue("ProcessedCount", value); }
        }

        /// <summary>
        /// StartTime, EndTime and ElapsedTime are copied as stored; nothing here checks that they
        /// agree.
        /// </summary>
        public DateTime StartTime
        {
            get { return GetValue<DateTime>("StartTime"); }
            set { SetValue("StartTime", value); }
        }

        public DateTime EndTime
        {
            get { return GetValue<DateTime>("EndTime"); }
            set { SetValue("EndTime", value); }
        }

        /// <summary>
        /// Milliseconds the job ran.
        /// </summary>
        public long ElapsedTime
        {
            get { return GetValue<long>("ElapsedTime"); }
            set { SetValue("ElapsedTime", value); }
        }

        public DateTime FromDate
        {
            get { return GetValue<DateTime>("FromDate"); }
            set { SetValue("FromDate", value); }
        }

        public DateTime ToDate
        {
            get { return GetValue<DateTime>("ToDate"); }
            set { SetValue("ToDate", value); }
        }

        public DocumentAttachmentJobAttachmentMode AttachmentMode
        {
            get { return (DocumentAttachmentJobAttachmentMode)GetValue<long>("AttachmentMode"); }
            // Stored as a long by a cast, matching how the task configuration stores its own
            // AttachmentMode.
            set { SetValue("AttachmentMode", (long)value); }
        }

        public bool RespectToDateEnabled
        {
            get { return GetValue<bool>("RespectToDateEnabled"); }
            set { SetValue("RespectToDateEnabled", value); }
        }

        public bool RespectFromDateEnabled
        {
            get { return GetValue<bool>("RespectFromDateEnabled"); }
            set { SetValue("RespectFromDateEnabled", value); }
        }

        public bool UseInactiveIdentifiers
        {
            get { return GetValue<bool>("UseInactiveIdentifiers"); }
            set { SetValue("UseInactiveIdentifiers", value); }
        }

        public bool PerformAFKSExpansion
        {
            get { return GetValue<bool>("PerformAFKSExpansion"); }
            set { SetValue("PerformAFKSExpansion", value); }
        }

        public long Flags
        {
            // Copied as a raw long; its bits are not decoded here.
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}
