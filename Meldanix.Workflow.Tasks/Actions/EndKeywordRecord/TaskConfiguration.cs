namespace Meldanix.Workflow.Tasks.Actions.EndKeywordRecord
{
    using FenteLor;

    /// <summary>
    /// Class containing deserialization, serialization, and
    /// the task configuration settings for this type
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region ForAutomaticCodeAnalysis
        private bool _isKwtRecordFromProp;
        private long _keywordRecordTypeID;
        private string _kwtRecordPropertyName;

        /// <summary>
        /// Gets or sets a value indicating whether
        ///  <see cref="KeywordRecordTypeID"/> is from Prop.
        /// </summary>
        public bool IsKwtRecordFromProp
        {
            get => _isKwtRecordFromProp;
            set => SetField(ref _isKwtRecordFromProp, value);
        }

        /// <summary>
        /// Gets or sets Id for the <see cref="Keyword.KeywordRecordType"/>.
        /// </summary>
        public long KeywordRecordTypeID
        {
            get => _keywordRecordTypeID;
            set => SetField(ref _keywordRecordTypeID, value);
        }

        /// <summary>
        /// Gets or sets The Keyword Record that defines the list of Keywords to apply to the
        /// document.
        /// </summary>
        /// <remarks>
        /// This is either <see cref="KeywordRecordTypeID"/> or, if
        /// <see cref="IsKwtRecordFromProp"/> is <see langword="true"/>,
        /// a property for the Type.
        /// </remarks>
        public string KwtRecordPropertyName
        {
            get => _kwtRecordPropertyName;
            set => SetField(ref _kwtRecordPropertyName, value);
        }
        #endregion
        #region Reading
        internal static class TaskConfigurationConstants
        {
            public const string IsKwtRecordFromProp = "IsKwtRecordFromProp";
            public const string KeywordRecordTypeID = "KeywordRecordTypeID";
            public const string KwtRecordPropertyName = "KwtRecordPropertyName";
        }

        /// <summary>
        /// Method to deserialize a Studio XML configuration into a task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // The keyword record type id is kept in the NOTETYPENUM column; zero or a negative
            // value is treated as not set and leaves the property unchanged.
            var notetypenum = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader)
                .ReadColumn<long>(action.Columns.NOTETYPENUM);
            if (notetypenum > 0)
            {
                KeywordRecordTypeID = notetypenum;
            }
            // The presence of the "PropertyName" key alone decides IsKwtRecordFromProp; there is
            // no separate stored flag on this side.
            if (reader.TryGetValue("PropertyName", out string kwtRecordPropertyName))
            {
                IsKwtRecordFromProp = true;
                KwtRecordPropertyName = kwtRecordPropertyName;
            }
            else
            {
                IsKwtRecordFromProp = false;
            }
        }
        #endregion
        #region Writing

        /// <summary>
        /// Method to serialize the task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="writer">The writer</param>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Shared.Guard.VerifyArgumentNotNull(writer, "writer");

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Only one of the property name or the type id is written, so the read side can infer
            // the mode from whether "PropertyName" exists.
            if (IsKwtRecordFromProp)
            {
                writer.Set("PropertyName", KwtRecordPropertyName ?? string.Empty);
            }
            else
            {
                if (KeywordRecordTypeID > 0)
                {
                    internalWriter.WriteColumn(action.Columns.NOTETYPENUM, KeywordRecordTypeID);
                }
            }
        }
        #endregion
        #region Converting
        /// <summary>
        /// Method to convert a <see cref="ITaskConfiguration" /> from studio to the legacy format
        /// </summary>
        /// <remarks>
        /// Provided for developers to implement if they want to
        /// convert a task configuration from studio to legacy format.
        /// <para />
        /// The configuration is already validated before this method is called.
        /// </remarks>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="configuration">The <see cref="ITaskConfiguration"/> to convert</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.TryGetValue(TaskConfigurationConstants.IsKwtRecordFromProp, out bool isKwtRecordFromProp))
            {
                IsKwtRecordFromProp = isKwtRecordFromProp;
            }
            // The designer holds the type as an item id; only its numeric ID is kept here.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordRecordTypeID, out IItemID keywordRecordTypeId))
            {
                KeywordRecordTypeID = keywordRecordTypeId.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.KwtRecordPropertyName, out string kwtRecordPropertyName))
            {
                KwtRecordPropertyName = kwtRecordPropertyName;
            }
        }

        /// <summary>
        /// Method to convert a task to a <see cref="ITaskConfiguration" />
        /// </summary>
        /// <remarks>
        /// Provided for developers to implement if they want to
        /// convert a task configuration to studio format.
        /// <para />
        /// The configuration is already validated before this method is called.
        /// </remarks>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="configuration">The legacy task to convert to studio configuration</param>
        protected override void ConvertToStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Shared.Guard.VerifyArgumentNotNull(ctx, "ctx");
            Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set(TaskConfigurationConstants.IsKwtRecordFromProp, IsKwtRecordFromProp);
            if (IsKwtRecordFromProp)
            {
                configuration.Set(TaskConfigurationConstants.KwtRecordPropertyName, KwtRecordPropertyName ?? string.Empty);
            }
            else
            {
                // Ids of zero or less are not sent, so the designer sees no keyword record type in
                // that case.
                if (KeywordRecordTypeID > 0)
                {
                    // In earlier versions, only 0 should have been possible through the gui,
                    // but this allows for the very rare edge case where teams could be editing
                    // their xml directly.
                    configuration.Set(TaskConfigurationConstants.KeywordRecordTypeID, ctx.ItemID.Create(IDType.KeywordRecordType, KeywordRecordTypeID));
                }
            }
        }
        #endregion
    }
}
