namespace Meldanix.Workflow.Tasks.Rules.AutoFillRowExists
{
    /// <summary>
    /// Task Configuration class for the Autofill Row Exists Task.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Studio key names. They differ from the database names "KeysetNum" and "KeyTypeNum", so a
        /// rename on either side breaks the round trip between the two formats.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string KeySetID = "KeySetID";
            public const string SecondaryKey = "SecondaryKey";
        }

        #region [ Constructor ]

        /// <summary>
        /// Constructor for the TaskConfiguration. 
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion [ Constructor ]

        #region [ Properties ]

        private long _keySetID;
        /// <summary>
        /// When the rule fires, the keyset used to locate a row defined in the rule table using the Instance Key, Second Key and this property.
        /// </summary>
        public long KeySetID
        {
            get { return _keySetID; }
            set { SetField(ref _keySetID, value); }
        }

        private long _secondKeyTypeID;
        /// <summary>
        /// When the rule fires, the keyword ID used to locate a row defined in the rule table using the Instance Key, Keyset and this property.
        /// </summary>
        public long SecondKeyTypeID
        {
            get { return _secondKeyTypeID; }
            set { SetField(ref _secondKeyTypeID, value); }
        }

        #endregion [ Properties ]

        #region [ Methods ]

        /// <summary>
        /// Overload of the read method in order to read in data from the database.
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="reader">Task configuration object that is responsible for reading property bags of 
        /// tasks and exposing properties of a properties bag type so data can easily be pulled out. In
        /// this case, having a name and value.</param>
        protected override void ReadOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                             ITaskTypeConfigurationReader reader)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // A stored keyset of zero or less counts as absent and leaves KeySetID as it is, which
            // is 0 on a new object.
            long keyset = TaskTypeConfigurationReaderExtensions.Get(reader, "KeysetNum", 0L);
            if (keyset > 0)
            {
                KeySetID = keyset;
            }

            // Unlike the keyset, the second key type is always overwritten. A missing value resets
            // it to 0, which means no second key.
            SecondKeyTypeID = TaskTypeConfigurationReaderExtensions.Get(reader, "KeyTypeNum", 0L);
        }

        /// <summary>
        /// Overload of the write method in order to write out data to the database.
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="writer">Used to write task configuration when it is created through one of several helper methods:
        /// CreateTaskType()
        /// ModifyTaskType()
        /// </param>
        protected override void WriteOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                              ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(writer, "writer");

            writer.Set("KeysetNum", KeySetID);
            writer.Set("KeyTypeNum", SecondKeyTypeID);
        }

        /// <summary>
        /// Convert a Studio task configuration to the task configuration 
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="configuration">The Studio configuration to read from</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                                                           ITaskConfiguration configuration)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID keysetID;
            // With no keyset entry in the Studio configuration, KeySetID keeps its previous value.
            if(configuration.TryGetValue(TaskConfigurationConstants.KeySetID, out keysetID))
            {
                this.KeySetID = keysetID.ID;
            }

            IItemID secondaryKeyTypeID;
            // A missing secondary key and a None secondary key both become 0, the same "no second
            // key" value the database uses.
            if (configuration.TryGetValue(TaskConfigurationConstants.SecondaryKey, out secondaryKeyTypeID) && !secondaryKeyTypeID.IsNone)
            {
                this.SecondKeyTypeID = secondaryKeyTypeID.ID;
            }
            else
            {
                this.SecondKeyTypeID = 0;
            }
        }

        /// <summary>
        /// Convert the task configuration to a Studio task configuration 
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="configuration">The Studio configuration to populate</param>
        protected override void ConvertToStudioTaskConfigurationOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                                                         ITaskConfiguration configuration)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(ctx, "ctx");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The keyset is always written, even when KeySetID is 0.
            configuration.Set(TaskConfigurationConstants.KeySetID,
                              ctx.ItemID.Create(IDType.Keyset, this.KeySetID));
            // Zero is written back as None so the two converters mirror each other: None in, 0
            // stored, None out.
            if (this.SecondKeyTypeID == 0)
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKey, ctx.ItemID.None);
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKey,
                                  ctx.ItemID.Create(IDType.KeywordType, this.SecondKeyTypeID));
            }
        }

        #endregion [ Methods ]
    }
}
