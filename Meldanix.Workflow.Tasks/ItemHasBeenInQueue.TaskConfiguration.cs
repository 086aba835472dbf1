/*
 * Holds one queue ID and moves it between the rule table's STATENUM column and the studio
 * configuration, where it travels as a WFQueue item ID. On write it also switches the stored task
 * type to the related-item variant whenever a related configuration is attached. The same settings
 * class therefore serves both the plain form and the related form.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;
using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemHasBeenInQueue
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                private long _queueID;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    ////Since there are no default values, no need to implement here
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public long QueueID
                {
                    get { return _queueID; }
                    set { SetField(ref _queueID, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    var queueConfigurationReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
                    // Read through the internal reader because the ID lives in a table column
                    // rather than a named value.
                    QueueID = queueConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.STATENUM);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    var queueConfigurationWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
                    // Only positive queue IDs are written; for 0 the column is not touched.
                    if (QueueID > 0)
                        queueConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.STATENUM, QueueID);

                    //If we're wanting the parent we need to change the RuleType, since it differs between parent and child queries
                    if (RelatedConfiguration != null)
                    {
                        // RelatedConfiguration comes from the base class; when it is null, the
                        // task type is left as the writer already has it.
                        queueConfigurationWriter.SetTaskType(RuleType.Doc_RelatedItemHasBeenInQueue);
                    }
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // A missing key leaves QueueID unchanged.
                    if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueItemID))
                        QueueID = queueItemID.ID;
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // An ID of 0 is not sent, so a fresh object gives the studio no QueueID key.
                    // Negative IDs are sent, whereas the column write needs a positive ID.
                    if (QueueID != 0)
                    {
                        configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
                    }
                }

                #endregion TaskConfigurationBaseOverrides

                private static class TaskConfigurationConstants
                {
                    public const string QueueID = "QueueID";
                }
            }
        }
    }
}
