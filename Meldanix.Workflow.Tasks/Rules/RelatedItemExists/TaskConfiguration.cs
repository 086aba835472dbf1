/*
 * Holds the options of the 'Related Item Exists' rule and maps them between the process definition
 * and the Studio configuration. ReadOverride and WriteOverride use keyed values plus one bit in
 * the rule table's FLAGS column, read and written through the internal reader and writer, while
 * the two Convert overrides give that same setting its own boolean key. UseCountFromProperty
 * travels as one bit inside a separate "Flags" key in both forms. Missing keys fall back to
 * defaults when read, or leave properties untouched when converting from Studio.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.RelatedItemExists
{
    /// <summary>
    /// Represents the task configuration for 'Related Item Exists' rule action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// Persisted in the process definition through the FLAGS column of the rule table, not
        /// through a named key.
        /// </summary>
        private bool _useRelatedForTasks;
        private OperatorType _operator;
        /// <summary>
        /// Backed by the AllMIKSInstances bit of the "Flags" key rather than by a boolean key of
        /// its own.
        /// </summary>
        private bool _useCountForProperty;
        private long _constantValueToCompare;
        private string _propertyName;
        /// <summary>
        /// When written to the process definition this is combined with UseRelatedForTasks, so it
        /// survives there only together with that flag.
        /// </summary>
        private bool _allowUserChooseItemsForTaskExec;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets use associated item.
        /// </summary>
        public bool UseRelatedForTasks
        {
            get { return _useRelatedForTasks; }
            set { SetField(ref _useRelatedForTasks, value); }
        }

        /// <summary>
        /// Gets or sets the Operator to use.
        /// </summary>
        public OperatorType Operator
        {
            get { return _operator; }
            set { SetField(ref _operator, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the count from the property or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use count for property; otherwise, <c>false</c>.
        /// </value>
        public bool UseCountFromProperty
        {
            get { return _useCountForProperty; }
            set { SetField(ref _useCountForProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for UseCountFromProperty is false.
        /// </summary>
        public long ConstantValueToCompare
        {
            get { return _constantValueToCompare; }
            set { SetField(ref _constantValueToCompare, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property. If UseCountFromProperty is true.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow user to choose related item to record as an execution item].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow user choose items for task exec]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowUserChooseItemsForTaskExec
        {
            get { return _allowUserChooseItemsForTaskExec; }
            set { SetField(ref _allowUserChooseItemsForTaskExec, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #region Constructor helpers

        /// <inheritdoc/>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // The value comes straight from the rule table row through the internal reader,
            // because it is stored as a column rather than as a keyed value.
            long flags = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader).ReadColumn<long>(ruletable.Columns.FLAGS);

            this.UseRelatedForTasks = FlagUtility.IsFlagSet(flags, RuleTableFlags.UseRelatedForTasks);
            this.AllowUserChooseItemsForTaskExec = reader.Get(TaskConfigurationConstants.AllowUserChooseItemsForTaskExec, defaultValue: false);
            // An absent Operator key yields 2, cast to OperatorType; the value is stored as a long
            // and cast without a range check.
            this.Operator = (OperatorType)reader.Get(TaskConfigurationConstants.Operator, defaultValue: 2L);
            this.ConstantValueToCompare = reader.Get(TaskConfigurationConstants.ConstantValue, defaultValue: 0L);
            this.PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, defaultValue: string.Empty);

            // Only the AllMIKSInstances bit is consulted, so a stored value with that bit and
            // other bits set still gives true, and 0 gives false.
            long propertyFlags = reader.Get(TaskConfigurationConstants.Flags, defaultValue: 0L);
            this.UseCountFromProperty = FlagUtility.IsFlagSet(propertyFlags, RuleTableFlags.AllMIKSInstances);
        }

        /// <inheritdoc/>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Starting from 0 means the column written back holds only the UseRelatedForTasks bit.
            long flags = 0;
            flags = FlagUtility.SetFlag(flags, RuleTableFlags.UseRelatedForTasks, UseRelatedForTasks);
            internalWriter.WriteColumn(ruletable.Columns.FLAGS, flags);

            // Example: UseRelatedForTasks false with AllowUserChooseItemsForTaskExec true stores
            // false, so reading it back yields false.
            writer.Set(TaskConfigurationConstants.AllowUserChooseItemsForTaskExec, this.UseRelatedForTasks && this.AllowUserChooseItemsForTaskExec);
            writer.Set(TaskConfigurationConstants.Operator, (long)this.Operator);
            writer.Set(TaskConfigurationConstants.ConstantValue, this.ConstantValueToCompare);
            // A null name is stored as an empty string, matching the empty default used when
            // reading.
            writer.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);

            long propertyFlags = 0;
            // True sets only the AllMIKSInstances bit; false leaves propertyFlags at 0.
            propertyFlags = FlagUtility.SetFlag(propertyFlags, RuleTableFlags.AllMIKSInstances, this.UseCountFromProperty);
            writer.Set(TaskConfigurationConstants.Flags, propertyFlags);
        }

        /// <inheritdoc/>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Each key is optional: a missing one leaves the matching property at its current
            // value, so the result depends on what was set before this call.
            bool useRelatedForTasks;
            // Here UseRelatedForTasks comes from its own boolean key, unlike ReadOverride, which
            // takes it from the FLAGS column.
            if (configuration.TryGetValue(TaskConfigurationConstants.UseRelatedForTasks, out useRelatedForTasks))
            {
                this.UseRelatedForTasks = useRelatedForTasks;
            }

            long operatorTypeValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.Operator, out operatorTypeValue))
            {
                this.Operator = (OperatorType)operatorTypeValue;
            }

            long flagsValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.Flags, out flagsValue))
            {
                this.UseCountFromProperty = FlagUtility.IsFlagSet(flagsValue, RuleTableFlags.AllMIKSInstances);
            }

            long constantValueToCompare;
            if (configuration.TryGetValue(TaskConfigurationConstants.ConstantValue, out constantValueToCompare))
            {
                this.ConstantValueToCompare = constantValueToCompare;
            }

            string propertyName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propertyName))
            {
                this.PropertyName = propertyName;
            }

            bool alwaysAsk;
            if (configuration.TryGetValue(TaskConfigurationConstants.AllowUserChooseItemsForTaskExec, out alwaysAsk))
            {
                this.AllowUserChooseItemsForTaskExec = alwaysAsk;
            }
        }

        /// <inheritdoc/>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Every value is written unconditionally except PropertyName;
            // AllowUserChooseItemsForTaskExec is written as it stands, without the
            // UseRelatedForTasks condition applied in WriteOverride.
            configuration.Set(TaskConfigurationConstants.UseRelatedForTasks, this.UseRelatedForTasks);
            configuration.Set(TaskConfigurationConstants.Operator, (long)this.Operator);

            long flags = 0;
            flags = FlagUtility.SetFlag(flags, RuleTableFlags.AllMIKSInstances, this.UseCountFromProperty);
            configuration.Set(TaskConfigurationConstants.Flags, flags);
            configuration.Set(TaskConfigurationConstants.ConstantValue, this.ConstantValueToCompare);
            // Null, empty or whitespace names are left out, so converting back later keeps
            // whatever PropertyName the target already held.
            if (!string.IsNullOrWhiteSpace(this.PropertyName))
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName);
            }

            configuration.Set(TaskConfigurationConstants.AllowUserChooseItemsForTaskExec, this.AllowUserChooseItemsForTaskExec);
        }

        #endregion

        #region TaskConfigurationConstants

        /// <summary>
        /// Keys shared by the keyed reader and writer values and the Studio configuration;
        /// UseRelatedForTasks is used only on the Studio side.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string UseRelatedForTasks = "UseRelatedForTasks";
            public const string Operator = "Operator";
            public const string Flags = "Flags";
            public const string ConstantValue = "ConstantValue";
            public const string PropertyName = "PropertyName";
            public const string AllowUserChooseItemsForTaskExec = "AllowUserChooseItemsForTaskExec";
        }

        #endregion
    }
}
