using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.SetAutoFillValueFromKeyword
{
    /// <summary>
    /// TaskConfiguration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Member Variables

        ///	<summary>
        ///	keyset ID
        ///	</summary>
        private long _keySetID;

        /// <summary>
        /// Second keyTypeID;
        /// </summary>
        private long _secodKeyTypeID;
        /// <summary>
        /// KeyType ID
        /// </summary>
        private long _keywordTypeID;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// TaskConfigurationConstants
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// KeySetID
            /// </summary>
            public const string KeySetID = "KeySetID";
            /// <summary>
            /// SecondKeywordTypeID
            /// </summary>
            public const string SecondKeywordTypeID = "SecondKeywordTypeID";
            /// <summary>
            /// KeywordTypeID
            /// </summary>
            public const string KeywordTypeID = "KeywordTypeID";
        }

        /// <summary>
        /// Key Set ID
        /// </summary>
        public long KeySetID
        {
            get
            {
                return this._keySetID;
            }
            set
            {
                this.SetField(ref this._keySetID, value);
            }
        }
        /// <summary>
        /// Key Type ID
        /// </summary>
        public long KeywordTypeID
        {
            get
            {
                return this._keywordTypeID;
            }
            set
            {
                this.SetField(ref this._keywordTypeID, value);
            }
        }

        /// <summary>
        /// Second Key Type ID
        /// </summary>
        public long SecondKeyTypeID
        {
            get
            {
                return this._secodKeyTypeID;
            }
            set
            {
                this.SetField(ref this._secodKeyTypeID, value);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            long keySetID;
            // Same storage layout as the SetAutoFillValue action: keyset in a named value, keyword
            // types in KEYTYPENUM2 and KEYTYPENUM.
            if (reader.TryGetValue("KeysetNum", out keySetID))
            {
                if (keySetID > 0)
                {
                    this.KeySetID = keySetID;
                }
            }

            long keyTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM2);
            if (keyTypeID > 0)
            {
                this.KeywordTypeID = keyTypeID;
            }

            this.SecondKeyTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
        }

        /// <summary>
        /// Writes the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // With KeySetID 0 only the keyset number is saved; the keyword type columns keep their
            // earlier contents.
            writer.Set("KeysetNum", (long)this.KeySetID);
            if (KeySetID > 0)
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM2, this.KeywordTypeID);
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.SecondKeyTypeID);
            }
        }

        /// <summary>
        /// Converts to the from task config. Override this method if you need to do any custom converting from the studio task config to the source configuration
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="configuration">The configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID keySetID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeySetID, out keySetID))
            {
                this.KeySetID = keySetID.ID;
            }
            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }

            IItemID secondKeywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.SecondKeywordTypeID, out secondKeywordTypeID))
            {
                // None carries no usable number and is stored as 0, which ConvertTo sends back as
                // None.
                if (secondKeywordTypeID.IsNone)
                {
                    //None will have a 0 value which will throw the exception above. We need to check if none, and set the DB value to 0.
                    this.SecondKeyTypeID = 0;
                }
                else
                {
                    this.SecondKeyTypeID = secondKeywordTypeID.ID;
                }
            }
        }

        /// <summary>
        /// Converts from the source configuration to the destination configuration. Override this method if you need to do any custom converting to the studio task config to the source configuration
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="configuration">The configuration.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (this.KeySetID > 0)
            {
                configuration.Set(TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeySetID));
            }

            if (KeywordTypeID > 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }

            // Only exactly 0 maps to None; a negative value would be wrapped as a KeywordType ID,
            // unlike the check in SetAutoFillValue.
            if (this.SecondKeyTypeID == 0)
            {
                //Pass in non ID
                configuration.Set(TaskConfigurationConstants.SecondKeywordTypeID, ctx.ItemID.None);
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.SecondKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.SecondKeyTypeID));
            }
        }
        #endregion
    }
}
