/*
 * Holds a life-cycle ID and a use-related-documents switch. In storage they go to the rule table's
 * STATENUM and FLAGS columns through the internal reader and writer. The switch is the
 * RuleTableFlags.UseRelatedForTasks bit of FLAGS. The studio configuration carries the ID as a
 * WFLifeCycle item ID and the switch as a plain boolean.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;

using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemInLifeCycle
        {
            public class TaskConfiguration
                : TaskConfigurationBase

            {
                #region Configuration Object Properties

                private long _lifeCycleID;

                private bool _useRelatedDocuments;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    ////Since there are no default values, no need to implement here.
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public long LifeCycleID
                {
                    get { return _lifeCycleID; }
                    set { SetField(ref _lifeCycleID, value); }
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

                    var lifeCycleConfigurationReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

                    LifeCycleID = lifeCycleConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.STATENUM);
                    // Only the UseRelatedForTasks bit is taken from FLAGS; other bits of the
                    // column are not kept in this object.
                    var flags = lifeCycleConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.FLAGS);
                    UseRelatedDocuments = FlagUtility.IsFlagSet(flags, RuleTableFlags.UseRelatedForTasks);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    var lifeCycleConfigurationWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
                    // The ID column is written only for positive IDs, so for 0 it is not touched.
                    if (LifeCycleID > 0)
                        lifeCycleConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.STATENUM, LifeCycleID);

                    // Starts from 0, so the written FLAGS value holds at most the
                    // UseRelatedForTasks bit, and other bits read earlier are not written back.
                    var flags = FlagUtility.SetFlag(0L, RuleTableFlags.UseRelatedForTasks, UseRelatedDocuments);
                    // Unlike the ID, FLAGS is written every time, so a false switch is stored as a
                    // value without the bit.
                    lifeCycleConfigurationWriter.WriteColumn(SCHEMA.ruletable.Columns.FLAGS, flags);
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // An ID of 0 is not sent, while the boolean below is always sent.
                    if (LifeCycleID != 0)
                    {
                        configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
                    }

                    configuration.Set(TaskConfigurationConstants.UseRelDocsForTasks, UseRelatedDocuments);
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // An item ID marked as none is ignored, just as a missing key is, so
                    // LifeCycleID keeps its current value in both cases.
                    if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID itemID) && !itemID.IsNone)
                    {
                        LifeCycleID = itemID.ID;
                    }

                    // A missing key leaves UseRelatedDocuments unchanged.
                    if (configuration.TryGetValue(TaskConfigurationConstants.UseRelDocsForTasks, out bool useRelatedDocuments))
                        UseRelatedDocuments = useRelatedDocuments;
                }

                #endregion TaskConfigurationBaseOverrides

                private static class TaskConfigurationConstants
                {
                    public const string LifeCycleID = "LifeCycleID";
                    /// <summary>
                    /// The studio key for the switch is "UseRelDocsForTasks", not the property
                    /// name.
                    /// </summary>
                    public const string UseRelDocsForTasks = "UseRelDocsForTasks";
                }
            }
        }
    }
}
