namespace Meldanix.Workflow.Tasks.Actions
{
    /// <summary>
    /// This is a base class for the copying keyword configuration.
    /// </summary>
    public class CopyKeywordConfigurationBase : TaskConfigurationBase
    {
        /// <summary>
        /// Studio keys. In the database the source keyword type is in KEYTYPENUM2 and the
        /// destination in KEYTYPENUM, and the property names are stored as "PropertyName" and
        /// "PropertyName2". Keep both mappings in step.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IsSourceKwtFromProp = "IsSourceKwtFromProp";
            public const string SourceKeywordTypeID = "SourceKeywordTypeID";
            public const string SourceKwtPropertyName = "SourceKwtPropertyName";
            public const string IsDestKwtFromProp = "IsDestKwtFromProp";
            public const string DestKeywordTypeID = "DestKeywordTypeID";
            public const string DestKwtPropertyName = "DestKwtPropertyName";
            public const string AllowTruncateIfLong = "AllowTruncateIfLong";
        }

        private bool _isSourceKwtFromProp;
        private long _sourceKeyTypeID;
        private string _propNameForSourceKeyType;
        private bool _isDestKwtFromProp;
        private long _destKeyTypeID;
        private string _propNameForDestKeyType;
        private bool _allowTruncateIfLong;

        /// <summary>
        /// Constructor for the derived class to use base functionality.
        /// </summary>
        protected CopyKeywordConfigurationBase()
        {
        }

        /// <summary>
        /// Gets or sets whether the source keyword type is from property bag or specified by user.
        /// </summary>
        public bool IsSourceKeyTypeFromPropertyBag
        {
            get { return _isSourceKwtFromProp; }
            set { SetField(ref _isSourceKwtFromProp, value); }
        }

        /// <summary>
        /// Gets or sets the source keyword type ID.
        /// </summary>
        public long SourceKeyTypeID
        {
            get { return _sourceKeyTypeID; }
            set { SetField(ref _sourceKeyTypeID, value); }
        }

        /// <summary>
        /// Gets or sets the property name for the source keyword type when sourcing it from the property bag.
        /// </summary>
        public string PropertyNameForSourceKeyType
        {
            get { return _propNameForSourceKeyType; }
            set { SetField(ref _propNameForSourceKeyType, value); }
        }

        /// <summary>
        /// Gets or sets whether the destination keyword type is from property bag or specified by user.
        /// </summary>
        public bool IsDestKeyTypeFromPropertyBag
        {
            get { return _isDestKwtFromProp; }
            set { SetField(ref _isDestKwtFromProp, value); }
        }

        /// <summary>
        /// Gets or sets the destination keyword type ID.
        /// </summary>
        public long DestKeyTypeID
        {
            get { return _destKeyTypeID; }
            set { SetField(ref _destKeyTypeID, value); }
        }

        /// <summary>
        /// Gets or sets the property name for the destination keyword type when sourcing it from the property bag.
        /// </summary>
        public string PropertyNameForDestKeyType
        {
            get { return _propNameForDestKeyType; }
            set { SetField(ref _propNameForDestKeyType, value); }
        }

        /// <summary>
        /// Gets or sets whether to allow truncation of values to the destination
        /// keyword type's length.
        /// </summary>
        public bool AllowTruncateIfLong
        {
            get { return _allowTruncateIfLong; }
            set { SetField(ref _allowTruncateIfLong, value); }
        }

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

            var rdrInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            
            // The source is KEYTYPENUM2 and the destination is KEYTYPENUM. Zero means not set and
            // leaves the current ID in place.
            long numVal = rdrInternal.ReadColumn<long>(FenteLor.action.Columns.KEYTYPENUM2);
            if (numVal != 0)
            {
                this.SourceKeyTypeID = numVal;
            }

            numVal = rdrInternal.ReadColumn<long>(FenteLor.action.Columns.KEYTYPENUM);
            if (numVal != 0)
            {
                this.DestKeyTypeID = numVal;
            }

            // Read boolean and string
            string strVal;
            // Whether the source keyword type comes from the property bag is decided by the
            // presence of "PropertyName", not by a stored flag. A null value becomes an empty
            // string so the flag still holds.
            if (reader.TryGetValue("PropertyName", out strVal) == true)
            {
                this.IsSourceKeyTypeFromPropertyBag = true;
                this.PropertyNameForSourceKeyType = strVal ?? string.Empty;
            }
            else
            {
                // Only the flag is cleared here. Any previous property name stays on the object.
                this.IsSourceKeyTypeFromPropertyBag = false;
            }

            if (reader.TryGetValue("PropertyName2", out strVal) == true)
            {
                this.IsDestKeyTypeFromPropertyBag = true;
                this.PropertyNameForDestKeyType = strVal ?? string.Empty;
            }
            else
            {
                this.IsDestKeyTypeFromPropertyBag = false;
            }

            bool boolVal;
            // A missing value defaults to false.
            if (reader.TryGetValue("AllowTruncateIfLong", out boolVal) == true)
            {
                this.AllowTruncateIfLong = boolVal;
            }
            else
            {
                this.AllowTruncateIfLong = false;
            }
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

            var wrtInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Both IDs are written whatever the flags say, so a property-bag configuration can
            // still carry an old keyword type ID.
            wrtInternal.WriteColumn<long>(FenteLor.action.Columns.KEYTYPENUM2, this.SourceKeyTypeID);
            wrtInternal.WriteColumn<long>(FenteLor.action.Columns.KEYTYPENUM, this.DestKeyTypeID);
            // The name is written only when the flag is set, and that is what lets the read side
            // recover the flag. A null name is written as "" so the flag still survives.
            if (this.IsSourceKeyTypeFromPropertyBag == true)
            {
                writer.Set("PropertyName", this.PropertyNameForSourceKeyType ?? string.Empty);
            }

            if (this.IsDestKeyTypeFromPropertyBag == true)
            {
                writer.Set("PropertyName2", this.PropertyNameForDestKeyType ?? string.Empty);
            }

            writer.Set("AllowTruncateIfLong", this.AllowTruncateIfLong);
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

            bool isSourceKwtFromProp;
            // The return value is ignored. A missing flag leaves the out variable false, so the
            // keyword type is then taken from the ID entry.
            configuration.TryGetValue(TaskConfigurationConstants.IsSourceKwtFromProp, out isSourceKwtFromProp);
            this.IsSourceKeyTypeFromPropertyBag = isSourceKwtFromProp;

            // Only the field that matches the flag is read. The other field keeps its previous
            // value.
            if (isSourceKwtFromProp == false)
            {
                IItemID sourceKywdTypeID;
                if (configuration.TryGetValue(TaskConfigurationConstants.SourceKeywordTypeID, out sourceKywdTypeID))
                {
                    this.SourceKeyTypeID = sourceKywdTypeID.ID;
                }
            }
            else
            {
                string sourceKwtPropName;
                if (configuration.TryGetValue(TaskConfigurationConstants.SourceKwtPropertyName, out sourceKwtPropName))
                {
                    this.PropertyNameForSourceKeyType = sourceKwtPropName;
                }
            }

            bool isDestKwtFromProp;
            configuration.TryGetValue(TaskConfigurationConstants.IsDestKwtFromProp, out isDestKwtFromProp);
            this.IsDestKeyTypeFromPropertyBag = isDestKwtFromProp;

            if (isDestKwtFromProp == false)
            {
                IItemID destKywdTypeID;
                if (configuration.TryGetValue(TaskConfigurationConstants.DestKeywordTypeID, out destKywdTypeID))
                {
                    this.DestKeyTypeID = destKywdTypeID.ID;
                }
            }
            else
            {
                string destKwtPropName;
                if (configuration.TryGetValue(TaskConfigurationConstants.DestKwtPropertyName, out destKwtPropName))
                {
                    this.PropertyNameForDestKeyType = destKwtPropName;
                }
            }

            bool allowTruncateIfLong;
            // A missing entry leaves this false.
            configuration.TryGetValue(TaskConfigurationConstants.AllowTruncateIfLong, out allowTruncateIfLong);
            this.AllowTruncateIfLong = allowTruncateIfLong;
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

            // The flag is always written. A blank name or an ID of 0 is skipped, so reading back
            // leaves those fields unchanged.
            configuration.Set(TaskConfigurationConstants.IsSourceKwtFromProp, this.IsSourceKeyTypeFromPropertyBag);
            if (this.IsSourceKeyTypeFromPropertyBag == true)
            {
                if (string.IsNullOrWhiteSpace(PropertyNameForSourceKeyType) == false)
                {
                    configuration.Set(TaskConfigurationConstants.SourceKwtPropertyName, this.PropertyNameForSourceKeyType);
                }
            }
            else
            {
                if (SourceKeyTypeID != 0)
                {
                    configuration.Set(TaskConfigurationConstants.SourceKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType,
                                                                                                        this.SourceKeyTypeID));
                }
            }

            configuration.Set(TaskConfigurationConstants.IsDestKwtFromProp, this.IsDestKeyTypeFromPropertyBag);
            if (this.IsDestKeyTypeFromPropertyBag == true)
            {
                if (string.IsNullOrWhiteSpace(this.PropertyNameForDestKeyType) == false)
                {
                    configuration.Set(TaskConfigurationConstants.DestKwtPropertyName, this.PropertyNameForDestKeyType);
                }
            }
            else
            {
                if (DestKeyTypeID != 0)
                {
                    configuration.Set(TaskConfigurationConstants.DestKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, 
                                                                                                      this.DestKeyTypeID));
                }
            }

            configuration.Set(TaskConfigurationConstants.AllowTruncateIfLong, this.AllowTruncateIfLong);
        }
    }
}
