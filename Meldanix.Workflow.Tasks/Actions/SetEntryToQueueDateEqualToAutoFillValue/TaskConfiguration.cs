/*
 * Holds a key set id and two keyword type ids for the action, and moves them between two forms.
 * ReadOverride and WriteOverride handle stored action data, where the key set id is the named
 * value "KeysetNum" and the keyword types sit in columns: the first in KEYTYPENUM2, the second in
 * KEYTYPENUM. The two Convert overrides handle an ITaskConfiguration of IItemID values under the
 * keys in TaskConfigurationKeys. A zero id means unset; only the second keyword type turns zero
 * into ItemID.None and back.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue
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
        private long _keySetId;
        private long _keywordTypeId;
        private long _secondaryKeywordTypeId;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the key set id.
        /// </summary>
        public long KeySetID
        {
            get => this._keySetId; 
            set => this.SetField(ref this._keySetId, value);
        }

        /// <summary>
        /// Gets or sets the keyword type id.
        /// </summary>
        public long KeywordTypeID
        {
            get => this._keywordTypeId; 
            set => this.SetField(ref this._keywordTypeId, value);
        }

        /// <summary>
        /// Gets or sets the secondary keyword type id.
        /// </summary>
        public long SecondKeywordTypeID
        {
            get => this._secondaryKeywordTypeId; 
            set => this.SetField(ref this._secondaryKeywordTypeId, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Key Set
            if (reader.TryGetValue("KeysetNum", out long keysetId) && keysetId > 0)
            {
                // Only a present, positive KeysetNum is taken; a missing, zero or negative value
                // leaves KeySetID as it was, which is 0 on a new instance.
                this.KeySetID = keysetId;
            }

            // Keyword Types
            var keywordType = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM2);
            // The first keyword type is kept only when positive, so a stored 0 does not clear an
            // earlier value.
            if (keywordType > 0)
            {
                this.KeywordTypeID = keywordType;
            }

            // The second keyword type is assigned as read, so a 0 in KEYTYPENUM clears it.
            this.SecondKeywordTypeID = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM);
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            
            // KeysetNum is written every time, 0 included; ReadOverride then skips it because it
            // is not positive.
            writer.Set("KeysetNum", this.KeySetID);

            if (this.KeySetID > 0)
            {
                // The keywords will only be written to the db if there is a key set.
                internalWriter.WriteColumn(Action.Columns.KEYTYPENUM2, this.KeywordTypeID);
                // Example: KeySetID 0 with KeywordTypeID 7 writes KeysetNum 0 and neither column,
                // so the 7 is not stored.
                internalWriter.WriteColumn(Action.Columns.KEYTYPENUM, this.SecondKeywordTypeID);
            }
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each key is optional; an absent key leaves the current value in place.
            if (configuration.TryGetValue(TaskConfigurationKeys.KeySetID, out IItemID keyset))
            {
                this.KeySetID = keyset.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.KeywordTypeID, out IItemID keywordTypeId))
            {
                this.KeywordTypeID = keywordTypeId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.SecondKeywordTypeID, out IItemID keyword2TypeId))
            {
                // Only the second keyword type checks IsNone, turning a None item into 0 so that
                // ConvertToStudioTaskConfigurationOverride sets it back as None.
                this.SecondKeywordTypeID = keyword2TypeId.IsNone ? 0 : keyword2TypeId.ID;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The key set and first keyword type keys are set only for positive ids, so 0 or a
            // negative id leaves those keys absent rather than None.
            if (this.KeySetID > 0)
            {
                configuration.Set(TaskConfigurationKeys.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeySetID));
            }
            
            if (this.KeywordTypeID > 0)
            {
                configuration.Set(TaskConfigurationKeys.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }

            // This key is always set: 0 becomes ItemID.None, and any other value, negative
            // included, becomes a KeywordType item.
            if (this.SecondKeywordTypeID == 0)
            {
                configuration.Set(TaskConfigurationKeys.SecondKeywordTypeID, ctx.ItemID.None);
            }
            else
            {
                configuration.Set(TaskConfigurationKeys.SecondKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.SecondKeywordTypeID));
            }
        }

        #endregion
    }

    /// <summary>
    /// The keys the task configuration is stored under; the configuration services read them too.
    /// </summary>
    internal static class TaskConfigurationKeys
    {
        /// <summary>
        /// These strings name the ITaskConfiguration keys that both Convert overrides use. Values
        /// set under an old string are not found by TryGetValue after a rename.
        /// </summary>
        public const string KeySetID = "KeySetID";
        public const string KeywordTypeID = "KeywordTypeID";
        public const string SecondKeywordTypeID = "SecondKeywordTypeID";
    }
}
