using System;
using System.Linq;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.StampVersion
{
    /// <summary>
    /// Serialization manager for the task configuration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Data
        private string _constantValue;
        private string _propertyName;
        private Int64 _keywordTypeID;
        private Boolean _doNotBreak;
        private StampVersionSources _stampSource;

        /// <summary>
        /// The sources that we might get the stamp from.
        /// </summary>
        public enum StampVersionSources : long
        {
            /// <summary>
            /// An indicator that we should show a dialog to the user to stamp the version.
            /// </summary>
            ShowDialog = 0,

            /// <summary>
            /// An indicator that we should use a constant value from the configuration.
            /// </summary>
            FromConfig = 1,

            /// <summary>
            /// An indicator that the stamp should come from a keyword.
            /// </summary>
            FromKeyword = 2,

            /// <summary>
            /// An indicator that the stamp should come from a property.
            /// </summary>
            FromProperty = 3,

            // The names the task's execution reads.
            Messagebox = ShowDialog,
            Constant = FromConfig,
            Keyword = FromKeyword,
            Property = FromProperty,
        }


        private static class TaskConfigurationConstants
        {
            public const string ConstantValue = "ConstantValue";

            public const string PropertyName = "PropertyName";

            public const string KeywordType = "KeywordType";

            public const string Flags = "Flags";
        }

        /// <summary>The stored names of the settings, for the configuration services.</summary>
        public const string ConstantValue_FieldName = TaskConfigurationConstants.ConstantValue;
        public const string PropertyName_FieldName = TaskConfigurationConstants.PropertyName;
        public const string KeywordType_FieldName = TaskConfigurationConstants.KeywordType;
        public const string Flags_FieldName = TaskConfigurationConstants.Flags;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new serialization manager for this task configuration.
        /// </summary>
        public TaskConfiguration()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The constant value to stamp the version with.
        /// </summary>
        public String ConstantValue
        {
            get
            {
                return _constantValue;
            }
            set
            {
                SetField(ref _constantValue, value);
            }
        }

        /// <summary>
        /// The property name to stamp the version with.
        /// </summary>
        public String PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                SetField(ref _propertyName, value);
            }
        }

        /// <summary>
        /// The ID of the keyword type to stamp the version with.
        /// </summary>
        public Int64 KeywordTypeID
        {
            get
            {
                return _keywordTypeID;
            }
            set
            {
                SetField(ref _keywordTypeID, value);
            }
        }

        /// <summary>
        /// If a document is checked out this will stop the task from trying to check the document back in again.
        /// </summary>
        public Boolean DoNotBreak
        {
            get
            {
                return _doNotBreak;
            }
            set
            {
                SetField(ref _doNotBreak, value);
            }
        }

        /// <summary>
        /// The source to stamp this version from.
        /// </summary>
        public StampVersionSources StampSource
        {
            get
            {
                return _stampSource;
            }
            set
            {
                SetField(ref _stampSource, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the information for the current TaskConfiguration from the legacy format.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="reader">The reader used to get properties from a stored location.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // The legacy format keeps the source and options in a flags column and the keyword
            // type in its own column, so the internal reader is needed beyond the plain property
            // reader.
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            Int64 flags = internalReader.ReadColumn<Int64>(action.Columns.FLAGS);

            // DONOTBREAK is read independently of the source bits, so it survives whichever source
            // is stored.
            this.DoNotBreak = flags.IsFlagSet(StampVersionFlags.DONOTBREAK);

            // Default for any masked value that matches none of the known sources, including zero;
            // the previous StampSource is never kept.
            this.StampSource = StampVersionSources.ShowDialog;

            // Only the STAMPSOURCE bits are compared, so other flag bits such as DONOTBREAK never
            // affect which case is taken.
            switch ((StampVersionFlags)(flags & (Int64)StampVersionFlags.STAMPSOURCE))
            {
                case StampVersionFlags.FROMCONFIG:
                    this.StampSource = StampVersionSources.FromConfig;
                    this.ConstantValue = reader.Get(TaskConfigurationConstants.ConstantValue, string.Empty);
                    break;
                case StampVersionFlags.FROMKEYWORD:
                    this.StampSource = StampVersionSources.FromKeyword;
                    // A zero or negative column value leaves KeywordTypeID at whatever it already
                    // held rather than overwriting it.
                    Int64 keywordTypeID = internalReader.ReadColumn<Int64>(action.Columns.KEYTYPENUM);
                    if (keywordTypeID > 0)
                    {
                        this.KeywordTypeID = keywordTypeID;
                    }
                    break;
                case StampVersionFlags.FROMPROPERTY:
                    this.StampSource = StampVersionSources.FromProperty;
                    // Read through the internal reader, while ConstantValue is read through the
                    // plain reader; both fall back to an empty string when absent.
                    this.PropertyName = internalReader.Get(TaskConfigurationConstants.PropertyName, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Writes the information for the current TaskConfiguration in the legacy format.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="writer">The writer to use to write properties to a stored location.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Built from zero so no bits from an earlier read leak into the stored value.
            Int64 flags = 0;

            flags = flags.SetFlag(StampVersionFlags.DONOTBREAK, this.DoNotBreak);

            // Only the value belonging to the chosen source is written; the other sources' values
            // are not stored in the legacy format and are lost on a round trip.
            switch (this.StampSource)
            {
                case StampVersionSources.FromConfig:
                    flags = flags.SetFlag(StampVersionFlags.FROMCONFIG, true);
                    // Null is stored as an empty string, which reads back as an empty string
                    // rather than null.
                    writer.Set(TaskConfigurationConstants.ConstantValue, this.ConstantValue ?? string.Empty);
                    break;
                case StampVersionSources.FromKeyword:
                    flags = flags.SetFlag(StampVersionFlags.FROMKEYWORD, true);
                    internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.KeywordTypeID);
                    break;
                case StampVersionSources.FromProperty:
                    flags = flags.SetFlag(StampVersionFlags.FROMPROPERTY, true);
                    writer.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
                    break;
                // ShowDialog and any unknown enum value write no source bit, which the reader maps
                // back to ShowDialog.
                case StampVersionSources.ShowDialog:
                default:
                    break;
            }

            // Written last so the flags include every bit set above.
            internalWriter.WriteColumn(action.Columns.FLAGS, flags);
        }



        /// <summary>
        /// Converts a Studio Task Configuration to our Task configuration.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="configuration">The configuration object to convert information from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Each value is applied only when present, so absent keys leave the current property
            // values unchanged.
            string constantValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.ConstantValue, out constantValue))
            {
                ConstantValue = constantValue;
            }

            string propertyName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propertyName))
            {
                PropertyName = propertyName;
            }

            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordType, out keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }

            Int64 flags;
            // Without a Flags entry both StampSource and DoNotBreak keep their current values.
            if (configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags))
            {
                // Reset first so a masked value matching no known source yields ShowDialog.
                this.StampSource = StampVersionSources.ShowDialog;

                switch ((StampVersionFlags)(flags & (Int64)StampVersionFlags.STAMPSOURCE))
                {
                    case StampVersionFlags.FROMCONFIG:
                        this.StampSource = StampVersionSources.FromConfig;
                        break;
                    case StampVersionFlags.FROMKEYWORD:
                        this.StampSource = StampVersionSources.FromKeyword;
                        break;
                    case StampVersionFlags.FROMPROPERTY:
                        this.StampSource = StampVersionSources.FromProperty;
                        break;
                }

                this.DoNotBreak = flags.IsFlagSet(StampVersionFlags.DONOTBREAK);
            }
        }

        /// <summary>
        /// Converts our Task configuration to a Studio Task Configuration.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="configuration">The configuration object to put information into.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Blank or whitespace-only values are left out, so they read back as unchanged rather
            // than empty.
            if (!String.IsNullOrWhiteSpace(this.ConstantValue))
            {
                configuration.Set(TaskConfigurationConstants.ConstantValue, this.ConstantValue);
            }

            if (!String.IsNullOrWhiteSpace(this.PropertyName))
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName);
            }

            // Zero means no keyword type and is not written; negative IDs are still written.
            if (this.KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordType, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }

            // Unlike the legacy write, all three source values are kept in the studio format
            // alongside the flags, whichever source is chosen.
            Int64 flags = 0;
            flags = flags.SetFlag(StampVersionFlags.DONOTBREAK, this.DoNotBreak);

            switch (this.StampSource)
            {
                case StampVersionSources.FromConfig:
                    flags = flags.SetFlag(StampVersionFlags.FROMCONFIG, true);
                    break;
                case StampVersionSources.FromKeyword:
                    flags = flags.SetFlag(StampVersionFlags.FROMKEYWORD, true);
                    break;
                case StampVersionSources.FromProperty:
                    flags = flags.SetFlag(StampVersionFlags.FROMPROPERTY, true);
                    break;
                case StampVersionSources.ShowDialog:
                default:
                    break;
            }

            configuration.Set(TaskConfigurationConstants.Flags, flags);
        }
        #endregion
    }
}
