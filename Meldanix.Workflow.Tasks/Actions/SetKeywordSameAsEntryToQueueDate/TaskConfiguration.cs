/*
 * Holds one keyword type id for the action. ReadOverride and WriteOverride move it to and from the
 * KEYTYPENUM column of stored action data. The two Convert overrides move it to and from the
 * "KeywordTypeID" key of an ITaskConfiguration. The column side stores and reads the id
 * unconditionally, while the ITaskConfiguration side treats 0 as unset.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetKeywordSameAsEntryToQueueDate
{
    using System;
    
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    
    using Action = FenteLor.action;

    /// <summary>
    /// The task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private long _keywordTypeID;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the keyword type id.
        /// </summary>
        public long KeywordTypeID
        {
            get => this._keywordTypeID; 
            set => this.SetField(ref this._keywordTypeID, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            
            // Assigned as read, so a 0 in the column clears any earlier value.
            this.KeywordTypeID = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM);
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            
            // Written every time, so a 0 is stored as well.
            internalWriter.WriteColumn(Action.Columns.KEYTYPENUM, this.KeywordTypeID);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // An absent key leaves KeywordTypeID unchanged; otherwise the item's ID is taken with
            // no IsNone check.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordId))
            {
                this.KeywordTypeID = keywordId.ID;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A zero id leaves the key absent rather than set to None, so a later ConvertFrom
            // override keeps whatever value its instance already holds.
            if (this.KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }
        }

        #endregion

        /// <summary>
        /// Key string used only by the two Convert overrides.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string KeywordTypeID = "KeywordTypeID";
        }
    }
}
