using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.SetKeywordToUserName
{
    /// <summary>
    /// Task configuration object to hold the Set Keyword To User Name action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        private bool _isKwtFromProp;
        /// <summary>
        /// Boolean indicating if the keyword type is in a property
        /// or selected directly in the action.
        /// </summary>
        public bool IsKwtFromProp
        {
            get => _isKwtFromProp;
            set => SetField(ref _isKwtFromProp, value);
        }

        private string _kwtPropertyName;
        /// <summary>
        /// The name of the property containing the keyword type.
        /// </summary>
        public string KwtPropertyName
        {
            get => _kwtPropertyName;
            set => SetField(ref _kwtPropertyName, value);
        }

        private long _keywordTypeID;
        /// <summary>
        /// The ID of the keyword type.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        private bool _useRealName;
        /// <summary>
        /// Boolean indicating if the name to save in the keyword is
        /// the user's display name or real name.
        /// </summary>
        public bool UseRealName
        {
            get => _useRealName;
            set => SetField(ref _useRealName, value);
        }
        #endregion Properties

        #region Private Constants
        private static class TaskConfigurationConstants
        {
            public const string IsKwtFromProp = "IsKwtFromProp";
            public const string KwtPropertyName = "KwtPropertyName";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string UseRealName = "UseRealName";
        }
        #endregion Private Constants

        #region ITxoTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Task Configuration</param>
        /// <param name="reader">Task Configuration Reader</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            long kwt = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);

            if (kwt > 0)
            {
                KeywordTypeID = kwt;
            }

            // Whether the PropertyName setting is present decides the keyword type source,
            // whatever its value. A stored null becomes an empty name but still counts as coming
            // from a property.
            if (reader.TryGetValue("PropertyName", out string kwtPropertyName))
            {
                IsKwtFromProp = true;
                KwtPropertyName = kwtPropertyName ?? string.Empty;            
            }
            else
            {
                IsKwtFromProp = false;
            }
            
            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);

            // UseRealName is kept in the InheritKeywords bit of the flags column.
            UseRealName = flags.IsFlagSet(ActionFlags.InheritKeywords);
        }

        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="writer">The reader to get configuration info from.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Only one source is stored. With a property name the keyword type column is not
            // written, so the ID from the column is used only when the PropertyName setting is
            // absent.
            if (IsKwtFromProp)
            {
                writer.Set("PropertyName", KwtPropertyName ?? string.Empty);
            }
            else
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID);
            }

            // UseRealName is written as the raw value 1 or 0. ReadOverride tests the
            // InheritKeywords flag, so that flag has to map to the bit for 1 for the value to
            // survive the round trip.
            internalWriter.WriteColumn(action.Columns.FLAGS, UseRealName ? 1L : 0L);

        }

        /// <summary>
        /// Implement reading the given configuration.
        /// </summary>
		/// <param name="ctx">Task Configuration</param>
		/// <param name="configuration">Task Configuration</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
          ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.IsKwtFromProp, out bool isKwtFromProp))
            {
                IsKwtFromProp = isKwtFromProp;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KwtPropertyName, out string kwtPropertyName))
            {
                KwtPropertyName = kwtPropertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                KeywordTypeID = keywordTypeID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.UseRealName, out bool useRealName))
            {
                UseRealName = useRealName;
            }

        }

        /// <summary>
        /// Implement writing to the given configuration.
        /// </summary>
		/// <param name="ctx">Task Configuration</param>
		/// <param name="configuration">Task Configuration</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.IsKwtFromProp, IsKwtFromProp);

            // Only the field for the chosen source is written. The other field keeps its current
            // value when the configuration is read back.
            if (IsKwtFromProp)
            {
                configuration.Set(TaskConfigurationConstants.KwtPropertyName, KwtPropertyName ?? string.Empty);
            }
            else
            {
                configuration.Set(
                    TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            configuration.Set(TaskConfigurationConstants.UseRealName, UseRealName);
        }
        #endregion ITxoTaskConfiguration methods.
    }
}
