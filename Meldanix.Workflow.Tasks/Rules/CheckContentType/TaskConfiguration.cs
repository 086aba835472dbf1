/*
 * Holds the one work-item type setting for the content-type check rule. It carries that setting
 * through the task configuration reader and writer as a long under a single key. When the key is
 * absent, ReadOverride leaves the property unchanged. WriteOverride always stores the value.
 */
namespace Meldanix.Workflow.Tasks.Rules.CheckContentType
{
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;

    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields
        private WorkItemType _contentType;
        #endregion

        #region Constructor
        public TaskConfiguration() { }
        #endregion

        #region TaskConfigurationBase Overides
        public WorkItemType ContentType
        {
            get
            {
                return _contentType;
            }
            set
            {
                this.SetField(ref this._contentType, value);
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue<long>(TaskConfigurationConstants.ContentType, out var contentType))
            {
                // The enum is stored as its number, so the cast restores it. A stored number that
                // matches no WorkItemType member still casts without error.
                this.ContentType = (WorkItemType)contentType;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            writer.Set(TaskConfigurationConstants.ContentType, (long)ContentType);
        }
        #endregion

        #region ConstsAndEnums
        private static class TaskConfigurationConstants
        {
            public const string ContentType = "ContentType";
        }
        #endregion
    }
}
