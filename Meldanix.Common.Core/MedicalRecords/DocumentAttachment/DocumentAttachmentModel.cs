/*
 * Holds an editable document attachment job whose mode and settings all live in the single Flags
 * value. AttachmentMode and the four boolean properties have no fields of their own. Each read and
 * write goes through DocumentAttachmentModeFlags, the flag extension methods or SetFlag. Assigning
 * Flags directly therefore changes all of them at once. The copy constructor takes Flags as it is,
 * so mode and settings match the source job, but ElapsedTimeOverflow is not copied and starts
 * false.
 */
using System;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>
    /// A changeable copy of a document attachment job. The attachment mode and the job's settings
    /// are kept in Flags, the same way the stored job keeps them.
    /// </summary>
    public class DocumentAttachmentModel : IDocumentAttachmentJob
    {
        /// <summary>
        /// One instance is shared by every model; it holds no per-job state, only static arrays.
        /// </summary>
        private static readonly DocumentAttachmentModeFlags _attachmentModeFlags = new DocumentAttachmentModeFlags();

        /// <summary>
        /// Every value other than TaskID starts at its default; Flags is 0, so AttachmentMode reads
        /// None and all settings read false.
        /// </summary>
        public DocumentAttachmentModel(long taskID)
        {
            TaskID = taskID;
        }

        public DocumentAttachmentModel(IDocumentAttachmentJob job)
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
            Flags = job.Flags;
        }

        public long ID { get; set; }

        public long TaskID { get; set; }

        public long DocumentTypeID { get; set; }

        public DocumentAttachmentJobType JobType { get; set; }

        public DocumentAttachmentJobStatus Status { get; set; }

        public long ProcessedCount { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public long ElapsedTime { get; set; }

        /// <summary>
        /// Set when the elapsed time was too large for the store and was saved as Int32.MinValue.
        /// </summary>
        public bool ElapsedTimeOverflow { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public long Flags { get; set; }

        public DocumentAttachmentJobAttachmentMode AttachmentMode
        {
            get { return _attachmentModeFlags.GetCurrentAttachmentMode(this); }
            // Only the mode bits are replaced. For example, Flags 0x201 set to BatchMode becomes
            // 0x208, and the RespectFromDate bit survives.
            set { Flags = _attachmentModeFlags.GetNewFlagValueForMode(this, value); }
        }

        public bool RespectToDateEnabled
        {
            get { return this.IsRespectToDateSettingEnabled(); }
            set { SetFlag(DocumentAttachmentFlags.RespectToDate, value); }
        }

        public bool RespectFromDateEnabled
        {
            get { return this.IsRespectFromDateSettingEnabled(); }
            set { SetFlag(DocumentAttachmentFlags.RespectFromDate, value); }
        }

        public bool UseInactiveIdentifiers
        {
            get { return this.IsUseInactiveIdentifierSettingEnabled(); }
            set { SetFlag(DocumentAttachmentFlags.UseInactiveIdentifiers, value); }
        }

        public bool PerformAFKSExpansion
        {
            get { return this.IsPerformAFKSExpansionEnabled(); }
            set { SetFlag(DocumentAttachmentFlags.PerformAFKSExpansion, value); }
        }

        private void SetFlag(DocumentAttachmentFlags flag, bool on)
        {
            // Turns one bit on or off and keeps every other bit. For example, Flags 0x104 with
            // RespectToDate turned off becomes 0x4.
            Flags = on ? Flags | (long)flag : Flags & ~(long)flag;
        }
    }
}
