/*
 * Holds one step of a relevant date job as values stored by name through GetValue and SetValue.
 * StepType and Status are enums kept as longs, and RelevantDateJobID holds the ID of the job the
 * step belongs to.
 */
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// One step of a relevant date job: a date source (the step type, and the keyword type for a
    /// keyword value) with its status.
    /// </summary>
    public class RelevantDateJobStepModel : ModelBase
    {
        public RelevantDateJobStepModel()
        {
        }

        public RelevantDateJobStepModel(Element element)
            : base(element)
        {
        }

        /// <summary>
        /// This constructor does not chain to this(), so it runs the parameterless base constructor
        /// implicitly. A step has no nested list to set up.
        /// </summary>
        public RelevantDateJobStepModel(long id, long relevantDateJobID, RelevantDateJobStepType stepType, long keywordTypeID,
            RelevantDateJobStatus status, long flags)
        {
            ID = id;
            RelevantDateJobID = relevantDateJobID;
            StepType = stepType;
            KeywordTypeID = keywordTypeID;
            Status = status;
            Flags = flags;
        }

        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }

        public long RelevantDateJobID
        {
            get { return GetValue<long>("RelevantDateJobID"); }
            set { SetValue("RelevantDateJobID", value); }
        }

        public RelevantDateJobStepType StepType
        {
            // Cast from the stored long; the setter writes the enum's numeric value, so the two
            // round-trip.
            get { return (RelevantDateJobStepType)GetValue<long>("StepType"); }
            set { SetValue("StepType", (long)value); }
        }

        public long KeywordTypeID
        {
            get { return GetValue<long>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        public RelevantDateJobStatus Status
        {
            get { return (RelevantDateJobStatus)GetValue<long>("Status"); }
            set { SetValue("Status", (long)value); }
        }

        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}
