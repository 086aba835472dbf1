/*
 * Holds one text message for a workflow action and moves it between the stored configuration and
 * this object. Reading takes the stored message, or uses an empty string when none is stored.
 * Writing stores it only when it has non-whitespace text.
 */
namespace Meldanix.Workflow.Tasks.Actions.CustomWFTraceMessage
{
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;

    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _message;

        public TaskConfiguration()
        {
        }

        public string Message
        {
            get { return _message; }
            set { this.SetField(ref _message, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue(TaskConfigurationConstants.Message, out string message))
            {
                this.Message = message;
            }
            else
            {
                this.Message = string.Empty;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // A null, empty or whitespace-only message writes no key, so the next read turns it
            // into string.Empty and the original whitespace is not kept.
            if (!string.IsNullOrWhiteSpace(this.Message))
            {
                writer.Set(TaskConfigurationConstants.Message, this.Message);
            }
        }

        public static class TaskConfigurationConstants
        {
            public const string Message = "Message";
        }
    }
}
