using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.RunScript
{
    /// <summary>
    /// Represents a task configuration associated with executing a VB script.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        private long _scriptID;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Item ID of the Item that contains the script to be executed.
        /// </summary>
        public long ScriptID
        {
            get { return _scriptID; }
            set { SetField(ref _scriptID, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration" /> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion
        #region Constructor helpers

        /// <summary>
        /// Initializes relevant task configuration data from within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="reader">The process definition task configuration reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // The internal reader is needed because the script ID lives in a fixed rule-table
            // column rather than a named setting.
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The script ID is stored in the NOTETYPENUM column; WriteOverride must use the same
            // column or the value will not round-trip.
            ScriptID = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
        }

        /// <summary>
        /// Converts relevant task configuration data into its corresponding serialized format within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="writer">The process definition task configuration writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            internalWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, ScriptID);
        }

        /// <summary>
        /// Hydrates this task configuration instance from its corresponding task configuration from a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="configuration">The process definition task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID itemID;
            if (configuration.TryGetValue(TaskConfigurationConstants.ScriptID, out itemID))
            {
                // No null check on itemID here, unlike the approver configuration; a present key
                // with no item ID would throw.
                ScriptID = itemID.ID;
            }
        }

        /// <summary>
        /// Serializesthis instance into its corresponding configuration for a process defintion's action.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization operation in which we currently reside.</param>
        /// <param name="configuration">The representation of the action's configuration in a process definition.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Always written, even when ScriptID is zero, so the designer receives a VBScript item
            // ID with ID 0 in that case.
            configuration.Set(TaskConfigurationConstants.ScriptID, ctx.ItemID.Create(IDType.VBScript, ScriptID));
        }
        #endregion

        #region TaskConfigurationConstants

        private static class TaskConfigurationConstants
        {
            public const string ScriptID = "ScriptID";
        }

        #endregion
    }
}
