/*
 * Holds a queue ID, a time value and a raw flags number, stored as three named values. Reading
 * fills the backing fields from whichever keys are present, and writing always emits all three.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;
using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemHasBeenOwnedLongerThan
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                private long _queueID;

                private int _timeValue;

                /// <summary>
                /// Kept as the raw stored number; this class interprets none of its bits.
                /// </summary>
                private long _flags;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public long QueueID
                {
                    get { return _queueID; }
                    set { SetField(ref _queueID, value); }
                }

                public int TimeValue
                {
                    get { return _timeValue; }
                    set { SetField(ref _timeValue, value); }
                }

                public long Flags
                {
                    get { return _flags; }
                    set { SetField(ref _flags, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // Assigns the backing fields directly instead of the properties, so SetField
                    // is not called during a read. Absent keys leave the fields as they were.
                    if (reader.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
                        _queueID = queueID.ID;

                    // Stored as a long but held as an int, so only values inside the int range
                    // come back unchanged through the explicit cast.
                    if (reader.TryGetValue(TaskConfigurationConstants.TimeValue, out long timeValue))
                        _timeValue = (int)timeValue;

                    if (reader.TryGetValue(TaskConfigurationConstants.Flags, out long flags))
                        _flags = flags;
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    // QueueID has validation rule, so always write out
                    writer.Set(TaskConfigurationConstants.QueueID, IDType.WFQueue, QueueID);

                    // Widened back to long to match the read, so a TimeValue of 30 is stored as
                    // 30L and reads back as 30.
                    writer.Set(TaskConfigurationConstants.TimeValue, (long)TimeValue);

                    writer.Set(TaskConfigurationConstants.Flags, Flags);
                }

                #endregion TaskConfigurationBaseOverrides

                /// <summary>
                /// The same keys are used for writing and reading; the queue value is written with
                /// the WFQueue ID type and read back as an item ID.
                /// </summary>
                private static class TaskConfigurationConstants
                {
                    public const string QueueID = "QueueID";
                    public const string TimeValue = "TimeValue";
                    public const string Flags = "Flags";
                }
            }
        }
    }
}
