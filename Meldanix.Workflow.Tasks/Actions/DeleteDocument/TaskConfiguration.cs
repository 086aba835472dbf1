namespace Meldanix.Workflow.Tasks.Actions.DeleteDocument
{
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    /// <summary>
    /// Settings for deleting a document. The only option is whether to stop processing after the
    /// delete, and it is stored as the BreakAll flag bit.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string ConfigFlags = TaskConfigurationConstants.Flags;

        private bool _abortProcessingAfterDelete;

        public TaskConfiguration()
        {
        }

        public bool AbortProcessingAfterDelete
        {
            get { return _abortProcessingAfterDelete; }
            set { this.SetField(ref _abortProcessingAfterDelete, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);

            // For the related-document variant of this action, the stored BreakAll bit is ignored
            // and the option always reads as false.
            if (internalReader.GetTaskType<ActionType>() == ActionType.Doc_DeleteRelatedDocument)
            {
                this.AbortProcessingAfterDelete = false;

                return;
            }

            this.AbortProcessingAfterDelete = FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            long flags = 0;

            if (this.RelatedConfiguration == null)
            {
                // If the action is not connected to a related document query task, then
                // the action is processing at the document level and we will use this checkbox value.
                // If the action is connected to a related document query task, the action
                // is processing at the related document level and the BreakAll flag
                // will be ignored.
                flags = FlagUtility.SetFlag(flags, ActionFlags.BreakAll, this.AbortProcessingAfterDelete);
            }

            // The FLAGS column is always overwritten. With a related configuration, it is written
            // as 0.
            internalWriter.WriteColumn(action.Columns.FLAGS, flags);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A missing designer Flags value counts as 0, which means do not abort.
            if (!configuration.TryGetValue(TaskConfigurationConstants.Flags, out long flags))
            {
                flags = 0;
            }

            this.AbortProcessingAfterDelete = FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll);
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The literal 4 must match the BreakAll bit, because the read side tests the value
            // with ActionFlags.BreakAll. If that enum value changes, this literal must change with
            // it.
            configuration.Set(TaskConfigurationConstants.Flags, this.AbortProcessingAfterDelete ? 4L : 0L);
        }

        private static class TaskConfigurationConstants
        {
            public const string Flags = "Flags";
        }
    }
}
