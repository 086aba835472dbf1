/*
 * Holds a queue ID and a use-related-documents switch, declared in the ItemInQueue namespace. In
 * storage the ID goes to the rule table's STATENUM column and the switch to the UseRelatedForTasks
 * bit of the FLAGS column, both through the internal reader and writer. The studio configuration
 * carries the ID as a WFQueue item ID and the switch as a boolean.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using System;
using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemInQueue
        {
            public class TaskConfiguration
                : TaskConfigurationBase

            {
                #region Configuration Object Properties

                private long _queueID;

                private bool _useRelatedDocuments;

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

                public bool UseRelatedDocuments
                {
                    get { return _useRelatedDocuments; }
                    set { SetField(ref _useRelatedDocuments, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // The internal reader gives column access, and both values below are read
                    // through it.
                    var queueConfigurationReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

                    QueueID = queueConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.STATENUM);
                    // Only the UseRelatedForTasks bit is read, so other FLAGS bits are not kept in
                    // this object.
                    var flags = queueConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.FLAGS);
                    UseRelatedDocuments = FlagUtility.IsFlagSet(flags, RuleTableFlags.UseRelatedForTasks);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    var queueConfigurationWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

                    // The queue column is written only for positive IDs.
                    if (QueueID > 0)
                        queueConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.STATENUM, QueueID);

                    // Flags are rebuilt from 0 on each write: with UseRelatedDocuments true the
                    // column gets only the UseRelatedForTasks bit, and with false it gets 0.
                    long flags = 0;
                    flags = FlagUtility.SetFlag(flags, RuleTableFlags.UseRelatedForTasks, UseRelatedDocuments);
                    queueConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.FLAGS, flags);
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // No IsNone check is made, so any item ID found under the key sets QueueID to
                    // its numeric ID; a missing key leaves QueueID unchanged.
                    if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueItemID))
                        QueueID = queueItemID.ID;

                    if (configuration.TryGetValue(TaskConfigurationConstants.UseRelDocsForTasks, out bool useRelatedDocuments))
                        UseRelatedDocuments = useRelatedDocuments;
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // QueueID is sent even when 0, so the studio always gets a WFQueue item ID,
                    // while the column write skips IDs that are not positive.
                    configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
                    configuration.Set(TaskConfigurationConstants.UseRelDocsForTasks, UseRelatedDocuments);
                }

                #endregion TaskConfigurationBaseOverrides

                /// <summary>
                /// These are studio keys; the column names come from the SCHEMA alias instead.
                /// </summary>
                private static class TaskConfigurationConstants
                {
                    public const string QueueID = "QueueID";
                    public const string UseRelDocsForTasks = "UseRelDocsForTasks";
                }
            }
        }
    }
}
