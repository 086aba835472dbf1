/*
 * Holds the sign-document action's single setting, DoNotBreakProcessing, and moves it between two
 * stores. ReadOverride and WriteOverride use the FLAGS database column, and the two Convert
 * overrides use the studio task configuration under the DoNotBreakProcessing key. In the column
 * the setting is the ActionFlags.BreakProcessingOnFail bit: true writes that bit, and reading the
 * bit back yields true, so both directions use the same mapping.
 */
using Meldanix.Data;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using FenteLor;
using Meldanix.Common;
using Meldanix.Workflow.DatabaseFlags;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument
{
    public class Configuration : TaskConfigurationBase
    {
        private bool _doNotBreakProcessing;

        public Configuration()
        {
        }

        /// <summary>
        /// If true, continue workitem processing if the action fails.
        /// </summary>
        public bool DoNotBreakProcessing
        {
            get { return _doNotBreakProcessing; }
            // Goes through SetField on the base class rather than assigning the field directly.
            set { SetField(ref _doNotBreakProcessing, value); }
        }

        /// <summary>
        /// Key names shared with the configuration service and the report service for this action.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            public const string DoNotBreakProcessing = "DoNotBreakProcessing";
        }

        protected override void ReadOverride(
          ITaskConfigurationSerializationContext ctx,
          ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var flags = GetReaderAs<Meldanix.Workflow.Tasks.ITaskTypeConfigurationInternalReader>(reader).ReadColumn(action.Columns.FLAGS);
            this.DoNotBreakProcessing = FlagUtility.IsFlagSet(flags, ActionFlags.BreakProcessingOnFail);
        }

        protected override void WriteOverride(
          ITaskConfigurationSerializationContext ctx,
          ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Writes the whole column, the bit when true and 0 otherwise, so no other flag bits
            // from an earlier read are carried over.
            GetWriterAs<Meldanix.Workflow.Tasks.ITaskTypeConfigurationInternalWriter>(writer).WriteColumn(action.Columns.FLAGS, this.DoNotBreakProcessing ? (long)ActionFlags.BreakProcessingOnFail : 0);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            bool doNotBreakProcessing;
            // A missing key leaves the current value unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.DoNotBreakProcessing, out doNotBreakProcessing))
            {
                this.DoNotBreakProcessing = doNotBreakProcessing;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set(TaskConfigurationConstants.DoNotBreakProcessing, this.DoNotBreakProcessing);
        }
    }
}
