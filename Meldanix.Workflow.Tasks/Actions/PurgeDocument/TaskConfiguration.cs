/*
 * Holds two switches of a purge action and converts them between the stored action record and the
 * Studio configuration. In the stored form PurgeAllDocuments is the AttachRelated bit of the FLAGS
 * column and BreakProcessing is a named value. In the Studio form both are keyed booleans. A
 * missing BreakProcessing key is handled differently on each path: ReadOverride keeps the current
 * value, while ConvertFrom sets false.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.PurgeDocument {
    public class TaskConfiguration : TaskConfigurationBase {
        private bool _purgeAllDocuments;
        /// <summary>
        /// Not set in the constructor, so it starts false as the bool default.
        /// </summary>
        private bool _breakProcessing;

        public TaskConfiguration() {
            //// Defaults
            _purgeAllDocuments = false;
        }

        /* External Properties */
        public bool PurgeAllDocuments {
            get { return _purgeAllDocuments; }
            set { SetField(ref _purgeAllDocuments, value); }
        }

        public bool BreakProcessing {
            get { return _breakProcessing; }
            set { SetField(ref _breakProcessing, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            var flags = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
            // The purge-all setting is stored as the AttachRelated bit, and WriteOverride uses the
            // same bit.
            this.PurgeAllDocuments = FlagUtility.IsFlagSet(flags, ActionFlags.AttachRelated);

            bool breakProcessing;
            if (reader.TryGetValue(TaskConfigurationConstants.BreakProcessing, out breakProcessing)) {
                this.BreakProcessing = breakProcessing;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, "writer");

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Because the word starts from 0, the written FLAGS column holds only the
            // AttachRelated bit, and other bits are not kept.
            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.AttachRelated, this.PurgeAllDocuments);

            internalWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);
            // Always written, true or false, so a record saved here always carries the key.
            writer.Set(TaskConfigurationConstants.BreakProcessing, this.BreakProcessing);
        }
        
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            bool purgeAllDocuments;
            // A missing key leaves PurgeAllDocuments unchanged, unlike BreakProcessing below,
            // which falls back to false.
            if (configuration.TryGetValue(TaskConfigurationConstants.PurgeAllDocuments, out purgeAllDocuments)) {
                this.PurgeAllDocuments = purgeAllDocuments;
            }

            bool breakProcessing;
            if (configuration.TryGetValue(TaskConfigurationConstants.BreakProcessing, out breakProcessing)) {
                this.BreakProcessing = breakProcessing;
            } else {
                this.BreakProcessing = false;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Both keys are always written, so ConvertFrom finds them on the next pass.
            configuration.Set(TaskConfigurationConstants.PurgeAllDocuments, this.PurgeAllDocuments);
            configuration.Set(TaskConfigurationConstants.BreakProcessing, this.BreakProcessing);
        }

        private static class TaskConfigurationConstants {
            public const string PurgeAllDocuments = "PurgeAllDocuments";
            public const string BreakProcessing = "BreakProcessing";
        }
    }
}
