using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Tasks.Actions.SetAutoFillValue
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
        private long _keyTypeToSetID;
        /// <summary>
        /// (optional) Value to set
        /// </summary>
        private string _valueToSet;
        /// <summary>
        /// Use the current date
        /// </summary>
        private bool _useCurrentDate;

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
            /// <summary>
            /// Specific Keyword Value
            /// </summary>
            public const string SpecificKeywordValue = "SpecificKeywordValue";
            /// <summary>
            /// Use Current Date
            /// </summary>
            public const string UseCurrentDate = "UseCurrentDate";
        }

        /// <summary>
        /// Keyword Set ID
        /// </summary>
        public long KeywordSetID
        {
            get
            {
                return _keySetID;
            }
            set
            {
                this.SetField(ref _keySetID, value);
            }
        }
        /// <summary>
        /// Keyword Type ID
        /// </summary>
        public long KeywordTypeID
        {
            get
            {
                return this._keyTypeToSetID;
            }
            set
            {
                this.SetField(ref this._keyTypeToSetID, value);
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

        /// <summary>
        /// Gets or sets the string value to set
        /// </summary>
        public String ValueToSet
        {
            get
            {
                return this._valueToSet;
            }
            set
            {
                this.SetField(ref this._valueToSet, value);
            }
        }
        /// <summary>
        /// Gets or sets if the current date should be used
        /// </summary>
        public bool UseCurrentDate
        {
            get
            {
                return this._useCurrentDate;
            }
            set
            {
                this.SetField(ref this._useCurrentDate, value);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            long keySetID;
            // The keyset number comes through the reader's named values while the keyword type IDs
            // come from action columns; both stores must stay in step with WriteOverride.
            if (reader.TryGetValue("KeysetNum", out keySetID))
            {
                if (keySetID > 0)
                {
                    this.KeywordSetID = keySetID;
                }
            }

            // KEYTYPENUM2 holds the keyword type to set and KEYTYPENUM the second keyword type,
            // the reverse of what the column names suggest.
            long keyTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM2);
            if (keyTypeID > 0)
            {
                this.KeywordTypeID = keyTypeID;
            }

            // Unlike the other IDs, the second keyword type is copied even when 0, since 0 means
            // no second keyword type.
            this.SecondKeyTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);

            this.UseCurrentDate = flags.IsFlagSet(ActionFlags.UseCurrentDate);
            // May be null if the column holds no value; WriteOverride writes null back as an empty
            // string.
            this.ValueToSet = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR);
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
            
            // The keyset number is always written, but the columns below only when a keyset is
            // chosen, so with KeywordSetID 0 the keyword columns and FLAGS keep whatever the row
            // held before.
            writer.Set("KeysetNum", (long)this.KeywordSetID);
            if (KeywordSetID > 0)
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.SecondKeyTypeID);
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM2, this.KeywordTypeID);
                internalWriter.WriteColumn(action.Columns.KEYVALUECHAR, this.ValueToSet ?? String.Empty);
                long flags = 0;
                // FLAGS starts from 0, so only the UseCurrentDate bit survives a save.
                flags = flags.SetFlag(ActionFlags.UseCurrentDate, this.UseCurrentDate);
                internalWriter.WriteColumn(action.Columns.FLAGS, flags);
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
                this.KeywordSetID = keySetID.ID;
            }
            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }

            IItemID secondKeywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.SecondKeywordTypeID, out secondKeywordTypeID))
            {
                // A None ID carries no usable number, so it is stored as 0, the same value
                // ConvertTo turns back into None.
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

            String specificKeywordValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.SpecificKeywordValue, out specificKeywordValue))
            {
                this.ValueToSet = specificKeywordValue;
            }
            bool useCurrentDate;
            // Unlike the other keys, a missing UseCurrentDate resets the flag to false instead of
            // keeping the current value.
            configuration.TryGetValue(TaskConfigurationConstants.UseCurrentDate, out useCurrentDate);
            this.UseCurrentDate = useCurrentDate;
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

            if (this.KeywordSetID > 0)
            {
                configuration.Set(TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeywordSetID));
            }
            if (this.KeywordTypeID > 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }
            
            // Any value of 0 or less is sent as None, matching how ConvertFrom maps None back to
            // 0.
            if (this.SecondKeyTypeID > 0)
            {
                configuration.Set(TaskConfigurationConstants.SecondKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.SecondKeyTypeID));
            }
            else
            {
                //Pass in non ID
                configuration.Set(TaskConfigurationConstants.SecondKeywordTypeID, ctx.ItemID.None);
            }
            // Sent even when null, since ReadOverride may leave ValueToSet null.
            configuration.Set(TaskConfigurationConstants.SpecificKeywordValue, this.ValueToSet);
            configuration.Set(TaskConfigurationConstants.UseCurrentDate, this.UseCurrentDate);
        }

        #endregion
    }
}
