using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.SetPriorityOnItem
{
    /// <summary>
    /// Task configuration object to hold the Set Priority on Item action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        private PrioritySourceEnum _prioritySource;
        /// <summary>
        /// Where the augmented priorirty comes from.
        /// </summary>
        public PrioritySourceEnum PrioritySource
        {
            get => _prioritySource;
            set => SetField(ref _prioritySource, value);
        }

        private long _specificPriorityValue = 0;
        /// <summary>
        /// Contains the value of the specific value.
        /// </summary>
        public long SpecificPriorityValue
        {
            get => _specificPriorityValue;
            set => SetField(ref _specificPriorityValue, value);
        }

        private string _propertyName = null;
        /// <summary>
        /// Which property to get the priority value from.
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        private long _keywordTypeID = 0;
        /// <summary>
        /// Which augmented priority is used if not Specific
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        private long _lifeCycleID = 0;
        /// <summary>
        /// A long holding the ID of the Life Cycle.
        /// </summary>
        public long LifeCycleID
        {
            get => _lifeCycleID;
            set => SetField(ref _lifeCycleID, value);
        }

        #endregion Properties

        #region Private Constants
        private static class TaskConfigurationConstants
        {
            public const string Flags = "Flags";
            public const string SpecificValue = "SpecificValue";
            public const string PropertyName = "PropertyName";
            public const string KeywordType = "KeywordType";
            public const string LifeCycleID = "LifeCycleID";
        }
        #endregion

        #region Enums

        /// <summary>
        /// Represents where the value of the priority is coming from.
        /// </summary>
        public enum PrioritySourceEnum
        {
            /// <summary>
            /// The priority source has not been intialized.
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// A specific priority has been selected.
            /// </summary>
            SpecificValue = 1,

            /// <summary>
            /// A priority from a property has been selected.
            /// </summary>
            Property = 2,

            /// <summary>
            /// A priority from an augmented keyword has been selected.
            /// </summary>
            Keyword = 3,

            // The names the task's execution reads.
            Specific = SpecificValue,
            PropertyValue = Property,
            KeywordValue = Keyword,
        }
        #endregion

        #region ITxoTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="reader"></param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The life cycle lives in a named setting for the plain priority task type and in the
            // LCNUM column for any other type, which mirrors how WriteOverride picks the task
            // type.
            if (
                internalReader.GetTaskType<ActionType>(
                    ) == ActionType.Doc_SetDocumentPriority)
            {
                LifeCycleID = reader.Get("LifeCycleSelected%d", 0L);
            }
            else
            {
                LifeCycleID = internalReader.ReadColumn<long>(action.Columns.LCNUM);
            }

            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            // This is reset before decoding, so a source other than a specific value never keeps
            // an earlier priority.
            SpecificPriorityValue = 0;

            // Only the two low flag bits choose the source. For example, flags 6 (binary 110)
            // masks to 2 and selects Keyword.
            ulong outFlags = (ulong)flags & 3UL;

            switch (outFlags)
            {
                case 0UL:
                    PrioritySource = PrioritySourceEnum.SpecificValue;
                    SpecificPriorityValue = reader.Get(
                        "Priority", 0L);
                    break;
                case 1UL:
                    PrioritySource = PrioritySourceEnum.Property;
                    PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, string.Empty);
                    break;
                case 2UL:
                    PrioritySource = PrioritySourceEnum.Keyword;
                    long keyword = internalReader.ReadColumn<long>(action.Columns.KEYWORDNUM);
                    // A keyword column of zero or less keeps the current KeywordTypeID rather than
                    // storing an empty ID.
                    if (keyword > 0)
                    {
                        KeywordTypeID = keyword;
                    }
                    break;
                // A masked value of 3 matches no source, so PrioritySource and the other fields
                // keep whatever values they held.
                default:
                    break;
            };
        }

        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="writer">The reader to get configuration info from.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter internalWriter =
                (ITaskTypeConfigurationInternalWriter)GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Each source sets one flag bit. ReadOverride decodes these bits as 0, 1 and 2 after
            // masking with 3, so these flags must keep the matching bit values.
            long flags = 0;

            // Unknown sets no flag bit, and ReadOverride will then decode it as SpecificValue.
            switch (PrioritySource)
            {
                case PrioritySourceEnum.SpecificValue:
                    flags = flags.SetFlag(ActionFlags.KeyValueFromSpecificValue, true);
                    writer.Set("Priority", SpecificPriorityValue);
                    break;
                case PrioritySourceEnum.Property:
                    flags = flags.SetFlag(ActionFlags.InheritKeywords, true);
                    writer.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);
                    break;
                case PrioritySourceEnum.Keyword:
                    flags = flags.SetFlag(ActionFlags.UseUsersAddress, true);
                    internalWriter.WriteColumn(action.Columns.KEYWORDNUM, KeywordTypeID);
                    break;
            }

            // A related priority life cycle stores the ID in the LCNUM column under the related
            // task type. Otherwise the ID goes into a named setting, which is written only when it
            // is positive.
            if (RelatedConfiguration != null &&
                RelatedConfiguration.RelatedTaskConfigurationType ==
                RelatedTaskConfigurationType.Documents)
            {
                internalWriter.WriteColumn(action.Columns.LCNUM, LifeCycleID);
                internalWriter.SetTaskType(
                    ActionType.Doc_SetDocumentPriorityRelated);
            }
            else
            {
                if (LifeCycleID > 0)
                {
                    writer.Set("LifeCycleSelected%d", LifeCycleID);
                }
                internalWriter.SetTaskType(
                    ActionType.Doc_SetDocumentPriority);
            }

            // The flags column is written last, after the switch has set the bit for the chosen
            // source.
            internalWriter.WriteColumn(action.Columns.FLAGS, flags);
        }

        /// <summary>
        /// Implement reading the given configuration.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="configuration">The configuration object.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
          ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // A missing Flags entry leaves flags at 0, which selects SpecificValue.
            configuration.TryGetValue(TaskConfigurationConstants.Flags, out long flags);
            ulong outFlags = (ulong)flags & 3UL;
            switch (outFlags)
            {
                case 0UL:
                    PrioritySource = PrioritySourceEnum.SpecificValue;
                    break;
                case 1UL:
                    PrioritySource = PrioritySourceEnum.Property;
                    break;
                case 2UL:
                    PrioritySource = PrioritySourceEnum.Keyword;
                    break;
                default:
                    break;
            }

            // A missing entry leaves value at 0, so SpecificPriorityValue is always overwritten on
            // this path.
            configuration.TryGetValue(TaskConfigurationConstants.SpecificValue, out long value);
            SpecificPriorityValue = value;

            if (!configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
            {
                propName = string.Empty;
            }

            PropertyName = propName;

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordType, out IItemID keywordType))
            {
                KeywordTypeID = keywordType.ID;
            }

            if (configuration.TryGetValue(
                TaskConfigurationConstants
                    .LifeCycleID, out IItemID lifeCycle))
            {
                LifeCycleID = lifeCycle.ID;
            }
        }

        /// <summary>
        /// Implement writing to the given configuration.
        /// </summary>
        /// <param name="configuration">Service Provider</param>
        /// <param name="ctx">Task Configuration Serialization Context</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long flags = 0;

            switch (PrioritySource)
            {
                case PrioritySourceEnum.SpecificValue:
                    flags = flags.SetFlag(ActionFlags.KeyValueFromSpecificValue, true);
                    break;
                case PrioritySourceEnum.Property:
                    flags = flags.SetFlag(ActionFlags.InheritKeywords, true);
                    break;
                case PrioritySourceEnum.Keyword:
                    flags = flags.SetFlag(ActionFlags.UseUsersAddress, true);
                    break;
            }

            configuration.Set(TaskConfigurationConstants.Flags, flags);
            configuration.Set(TaskConfigurationConstants.SpecificValue, SpecificPriorityValue);
            configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);

            // For the time being we can have keyword type here be zero.
            // After adding this forward compatibility flag catch we can get back to
            // requiring all of them to be non zero as this indicates a configuration issue.
            // Requires 10.1 Update 4.
            if (KeywordTypeID > 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordType,
                ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            // Writing the life cycle ID is not required by the task, but if the
            // Visual workflow is not migrated it will fail if it doesn't have a life cycle ID
            configuration.Set(
                TaskConfigurationConstants
                    .LifeCycleID,
                ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
        }
        #endregion ITxoTaskConfiguration methods.
    }
}
