using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Rules.CheckPriorityOnItem
{
    /// <summary>
    /// The type specific task configurations for CheckPriorityOnItem
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Priority sits under a named key, while the operator and life cycle sit in rule table
        /// columns.
        /// </summary>
        private long _priority;
        private long _checkedLifeCycleID;
        private OperatorType _operator;

        /// <summary>Gets or sets the priority to check against</summary>
        public long Priority
        {
            get => _priority;
            set => SetField(ref _priority, value);
        }

        /// <summary>Gets or sets the LifeCycle this task needs to be currently in to get the performance</summary>
        public long CheckedLifeCycleID
        {
            get => _checkedLifeCycleID;
            set => SetField(ref _checkedLifeCycleID, value);
        }

        /// <summary>Gets or sets the <see cref="OperatorType">Comparison operator</see> to use</summary>
        public OperatorType Operator
        {
            get => _operator;
            set => SetField(ref _operator, value);
        }

        private static class TaskConfigurationConstants
        {
            public const string Priority = "Priority";
            public const string CheckedLifeCycleID = "CheckedLifeCycleID";
            public const string Operator = "Operator";
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader backendReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // A missing Priority key reads as 0.
            Priority = reader.Get(TaskConfigurationConstants.Priority, 0L);
            Operator = (OperatorType) backendReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
            // The life cycle comes from the STATENUM column; 0 means none is set.
            CheckedLifeCycleID = backendReader.ReadColumn<long>(ruletable.Columns.STATENUM);
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter backendWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            writer.Set("Priority", Priority);
            backendWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long) Operator);
            backendWriter.WriteColumn(ruletable.Columns.STATENUM, CheckedLifeCycleID);
        }

        /// <summary>Converts the studio task configuration into the task type specific configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to convert. This will never be <c>null</c></param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            if (configuration.TryGetValue(TaskConfigurationConstants.Priority, out long priority))
            {
                Priority = priority;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CheckedLifeCycleID, out IItemID checkedLifecycleId))
            {
                // The design tool uses -1 for no life cycle, and it is stored here as 0. For
                // example an ID of -1 becomes 0 and 7 stays 7.
                CheckedLifeCycleID = checkedLifecycleId.ID == -1 ? 0 : checkedLifecycleId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Operator, out long operatorValue))
            {
                Operator = (OperatorType) operatorValue;
            }
        }

        /// <summary>Converts the task type specific configuration into the studio task configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to populate converting into. This will never be <c>null</c></param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            configuration.Set(TaskConfigurationConstants.Priority, Priority);
            // Zero or negative values go out as -1, the opposite of the mapping in ConvertFrom.
            if (CheckedLifeCycleID > 0)
            {
                configuration.Set(TaskConfigurationConstants.CheckedLifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, CheckedLifeCycleID));
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.CheckedLifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, -1L));
            }

            configuration.Set(TaskConfigurationConstants.Operator, (long) Operator);
        }
    }
}
