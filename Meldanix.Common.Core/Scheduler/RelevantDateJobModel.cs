/*
 * Holds one relevant date job as named values, where each property reads or writes its own key
 * through GetValue and SetValue, together with the job's list of steps. The steps are kept twice:
 * once in the _relevantDateJobSteps field and once as an element list stored under
 * RelevantDateJobSteps. The Element constructor fills the field from that stored list. The
 * property setter writes both, so replacing the list through the property keeps them in line.
 */
using System;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// One job of a relevant date task, copied from the stored job with the name of its document
    /// type, and its steps.
    /// </summary>
    public class RelevantDateJobModel : ModelBase
    {
        /// <summary>
        /// Key for the steps' element list. The Element constructor and the setter must use the
        /// same name, or steps read back would not match steps written.
        /// </summary>
        private const string RelevantDateJobStepsName = "RelevantDateJobSteps";

        private RelevantDateJobStepListModel _relevantDateJobSteps;

        public RelevantDateJobModel()
        {
            // A new job gets an empty step list, so the property returns a list rather than null.
            // The list is not written under RelevantDateJobSteps until the setter runs.
            _relevantDateJobSteps = new RelevantDateJobStepListModel();
        }

        public RelevantDateJobModel(Element element)
            : base(element)
        {
            // Rebuilds the step models from the element list stored under RelevantDateJobSteps in
            // the given element.
            _relevantDateJobSteps = new RelevantDateJobStepListModel(GetValue<ElementList>(RelevantDateJobStepsName));
        }

        /// <summary>
        /// Chains to this(), so the job starts with an empty step list; steps are not passed in and
        /// must be set through RelevantDateJobSteps afterwards.
        /// </summary>
        public RelevantDateJobModel(long id, long taskID, long documentTypeID, string name, RelevantDateJobStatus status,
            long lastUpdatedDocumentID, long processedDocumentCount, DateTime startTime, DateTime endTime,
            long elapsedTime, long flags)
            : this()
        {
            ID = id;
            TaskID = taskID;
            DocumentTypeID = documentTypeID;
            Name = name;
            Status = status;
            LastUpdatedDocumentID = lastUpdatedDocumentID;
            ProcessedDocumentCount = processedDocumentCount;
            StartTime = startTime;
            EndTime = endTime;
            ElapsedTime = elapsedTime;
            Flags = flags;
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

        /// <summary>The name of the job's document type.</summary>
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public RelevantDateJobStatus Status
        {
            // Stored as a long and cast back to the enum; a stored number with no matching member
            // still casts without error.
            get { return (RelevantDateJobStatus)GetValue<long>("Status"); }
            set { SetValue("Status", (long)value); }
        }

        public long LastUpdatedDocumentID
        {
            get { return GetValue<long>("LastUpdatedDocumentID"); }
            set { SetValue("LastUpdatedDocumentID", value); }
        }

        public long ProcessedDocumentCount
        {
            get { return GetValue<long>("ProcessedDocumentCount"); }
            set { SetValue("ProcessedDocumentCount", value); }
        }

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

        /// <summary>Milliseconds the job ran.</summary>
        public long ElapsedTime
        {
            get { return GetValue<long>("ElapsedTime"); }
            set { SetValue("ElapsedTime", value); }
        }

        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }

        public RelevantDateJobStepListModel RelevantDateJobSteps
        {
            get { return _relevantDateJobSteps; }
            set
            {
                _relevantDateJobSteps = value;
                // A null list stores null under the key instead of reading BackingElementList from
                // a null value.
                SetValue(RelevantDateJobStepsName, value == null ? null : value.BackingElementList);
            }
        }
    }
}
