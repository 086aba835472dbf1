/*
 * Stores a single setting, the keyword type ID used by an action that counts related documents. It
 * converts that ID between the task row's KEYTYPENUM column and a Studio configuration entry keyed
 * "KeywordTypeID". Reading, writing and the Studio export treat zero and negative IDs as unset,
 * while the Studio import copies whatever ID it receives.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCount
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private static class TaskConfigurationConstants
        {
            public const string KeywordTypeID = "KeywordTypeID";
        }

        /// <summary>The stored names of the settings, for the configuration services.</summary>
        public const string KeywordTypeID_FieldName = TaskConfigurationConstants.KeywordTypeID;

        /// <summary>
        /// Starts at zero, which the read, the write and the Studio export all treat as having no
        /// keyword type.
        /// </summary>
        private long _keywordTypeID;
        
        public TaskConfiguration()
        {
        }
        
        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            long keywordTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
            // A non-positive column value does not overwrite the current ID; for example, a stored
            // 0 keeps a previously set 42.
            if (keywordTypeID > 0)
            {
                KeywordTypeID = keywordTypeID;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Nothing is written when no keyword type is set.
            if (KeywordTypeID > 0)
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID);
            }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID))
            {
                // The item's ID is copied as is, with no check that it is positive.
                KeywordTypeID = keywordTypeID.ID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // An unset ID produces no KeywordTypeID entry, so Studio sees the setting as absent
            // rather than as ID 0.
            if (KeywordTypeID > 0)
            {
                configuration.Set(
                    TaskConfigurationConstants.KeywordTypeID
                    , ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }
        }
    }

}
