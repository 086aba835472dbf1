using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.RunScript
{
    /// <summary>
    /// This class represents the Run Script task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields

        private long _scriptID;
        private bool _refresh;

        #endregion // Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Meldanix.Workflow.Tasks.Actions.RunScript.TaskConfiguration"/>
        /// class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating the ScriptID that this task will run.
        /// </summary>
        public long ScriptID
        {
            get { return _scriptID; }
            set { SetField(ref _scriptID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this action calls the <c>Refresh()</c>
        /// method in the ILinkScripts interface.
        /// When false, the action calls the <c>Process()</c> method.
        /// This value only applies to val-based scripts.
        /// </summary>
        public bool Refresh
        {
            get { return _refresh; }
            set { SetField(ref _refresh, value); }
        }

        #endregion // Public Properties

        #region TaskConfiguration Overrides

        /// <inheritdocs />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var actionTreeReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // A FORMNUM of zero or below leaves ScriptID at its current value instead of
            // overwriting it, so an unset column never replaces a known script.
            var formNum = actionTreeReader.ReadColumn<long>(action.Columns.FORMNUM);

            if (formNum > 0)
            {
                ScriptID = formNum;
            }

            // Refresh has no stored column of its own. It is recovered from the action type, so it
            // must stay the exact inverse of the mapping in WriteOverride.
            Refresh = actionTreeReader.GetTaskType<ActionType>() == ActionType.Sys_RunScript;
        }

        /// <inheritdocs />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var actionTreeWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            actionTreeWriter.WriteColumn(action.Columns.FORMNUM, ScriptID);

            // The action type is the only place Refresh is persisted. Sys_RunScript means true and
            // Sys_Exec means false, matching ReadOverride.
            var actionType = Refresh ? ActionType.Sys_RunScript : ActionType.Sys_Exec;
            actionTreeWriter.SetTaskType(actionType);
        }

        /// <inheritdocs />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.ScriptID, out IItemID scriptID))
            {
                ScriptID = scriptID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Refresh, out bool refresh))
            {
                Refresh = refresh;
            }
        }

        /// <inheritdocs />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The design tool receives the script as a VBScript item ID rather than a bare number.
            // ConvertFrom reads back only its ID.
            configuration.Set(TaskConfigurationConstants.ScriptID, ctx.ItemID.Create(IDType.VBScript, ScriptID));
            configuration.Set(TaskConfigurationConstants.Refresh, Refresh);
        }

        #endregion // TaskConfiguration Overrides

        #region Private Nested Class

        /// <summary>
        /// Represents the possible things that this step could write as a default value.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string ScriptID = "ScriptID";
            public const string Refresh = "Refresh";
        }

        #endregion // Private Nested Class
    }
}
