/*
 * Holds one life-cycle ID and moves it between the rule table's STATENUM column and the studio
 * configuration, where it travels as a WFLifeCycle item ID. The column is reached through the
 * internal reader and writer obtained with GetReaderAs and GetWriterAs.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;

using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemHasBeenInLifeCycle
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                private long _lifeCycleID;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    ////Since there are no default values, no need to implement here
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public long LifeCycleID
                {
                    get { return _lifeCycleID; }
                    set { SetField(ref _lifeCycleID, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    var lifeCycleConfigurationReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
                    // Assigned without a presence check, so a read always replaces the previous
                    // value with what the column returns.
                    LifeCycleID = lifeCycleConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.STATENUM);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    var lifeCycleConfigurationWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
                    // Only positive IDs are written, so for 0 or a negative ID the column is not
                    // touched.
                    if (LifeCycleID > 0)
                        lifeCycleConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.STATENUM, LifeCycleID);
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // A missing key leaves LifeCycleID unchanged. An item ID marked as none is not
                    // filtered here, so its numeric ID is taken as it is.
                    if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID longID))
                        LifeCycleID = longID.ID;
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // Sent without a check, so an ID of 0 still goes to the studio as a
                    // WFLifeCycle item ID 0, while the column write skips it.
                    configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
                }

                #endregion TaskConfigurationBaseOverrides

                private static class TaskConfigurationConstants
                {
                    public const string LifeCycleID = "LifeCycleID";
                }
            }
        }
    }
}
