using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
    /// <inheritdoc cref="TaskConfigurationBase" />
    public class Configuration : TaskConfigurationBase
    {
        public Configuration()
        {
        }

        public static class TaskConfigurationConstants
        {
            public const string AutoIndexOptions = "AutoIndexingType";
        }

        /// <summary>
        /// These flags are linked to their database integer values.
        /// AutoIndexOptions starts at the tail of the flag, and occupies two spaces
        /// </summary>
        [System.Flags]
        private enum ConfigDbFlags
        {
            Flag_None = 0x00000000,  // 0 - This will never be used, but must be kept for Flag Management
            Flag_ZonalOCR = 0x00000001, // 1 - This is no longer used or supported
            Flag_AIA = 0x00000002,  // 2 - This would indicate IAI
            /// <summary>
            /// Both bits combined act as the read mask. For example, a column value of 6 masks to
            /// 2, which is IAI.
            /// </summary>
            Flag_AutoIndexing = 0x00000003,  // 3 - union of Flag_ZonalOCR | Flag_AIA - shows if either are checked
        }

        /// <summary>
        /// The auto indexing options represented in the admin UI.
        /// </summary>
        public enum AutoIndexEnum
        {
            None = 0,
            AutoIndex = 1,
            IAI = 2,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            Invalid = 3,
            RawOCR = 4,
            ZonalOCR = 5,
        }

        /// <summary>
        /// Gets or sets the auto indexing option for this task.
        /// </summary>
        public AutoIndexEnum AutoIndexingType
        {
            get { return _autoIndexingType; }
            set { SetField(ref _autoIndexingType, value); }
        }
        private AutoIndexEnum _autoIndexingType = AutoIndexEnum.None;
        private long _keyTypeNum;

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // Reads the shared column that packs several settings, so the value must be masked
            // before use.
            long taskIndexType = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader).ReadColumn(action.Columns.KEYTYPENUM);

            // The auto index type is stored in the task as a bitstring in the lower order bits.
            // So, we must first mask the task value to leave only the lower order bits,
            // and then convert that value to our Enum
            _keyTypeNum = taskIndexType;
            AutoIndexingType = (AutoIndexEnum)(taskIndexType & (long)ConfigDbFlags.Flag_AutoIndexing);

        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Writes the option into the lower order bits, keeping any higher bits present when it was
            // read.
            GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer).WriteColumn(action.Columns.KEYTYPENUM, (_keyTypeNum & ~(long)ConfigDbFlags.Flag_AutoIndexing) | (long)AutoIndexingType);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long autoIndexOptions;

            // If the studio configuration lacks the key, the current value is kept, which for a
            // new object is None.
            if (configuration.TryGetValue(TaskConfigurationConstants.AutoIndexOptions, out autoIndexOptions))
            {
                // The cast is not range-checked, so a value of 3 or more becomes an enum value
                // with no name.
                AutoIndexingType = (AutoIndexEnum)autoIndexOptions;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Stored as a long under "AutoIndexingType", which is the key the report and default
            // services read.
            configuration.Set(TaskConfigurationConstants.AutoIndexOptions, (long)AutoIndexingType);
        }
    }
}
