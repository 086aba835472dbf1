/*
 * Holds how a promote action picks its disk group and converts that choice between the stored
 * action record and the Studio configuration. In the stored form the choice has no column of its
 * own. It is encoded in which ActionFlags bits are set, and only the column for the chosen mode,
 * KEYTYPENUM or NOTETYPENUM, is written. In the Studio form it is a PromoteOption number equal to
 * the enum value, with item IDs for the disk group or keyword type. ReadOverride and ConvertFrom
 * set only the properties the chosen mode uses, so the others keep their earlier values.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.PromoteDiskGroup {
    public class TaskConfiguration : TaskConfigurationBase {
        private DiskGroupPromotingOption _promotionOption;
        private long _diskgroupID;
        private long _keywordTypeID;
        /// <summary>
        /// Meaningful only in keyword mode, where it rides on the InitiateWorkflowDefaultOff bit.
        /// </summary>
        private bool _isKeywordValueDiskgroupID;

        public TaskConfiguration() {
            //// Defaults
        }

        /* External Properties */
        public DiskGroupPromotingOption DiskGroupPromotionOption {
            get { return _promotionOption; }
            set { SetField(ref _promotionOption, value); }
        }

        public long SpecificDiskGroupID {
            get { return _diskgroupID; }
            set { SetField(ref _diskgroupID, value); }
        }

        public long KeywordTypeID {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        public bool IsKeywordValueForDiskGroupID {
            get { return _isKeywordValueDiskgroupID; }
            set { SetField(ref _isKeywordValueDiskgroupID, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            var flags = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
            // The order of checks decides precedence: when both AllowInitiateWorkflow and
            // InitiateWorkflowDefaultOn are set, the document disk group wins, and a word with
            // neither bit set falls through to the specified disk group.
            if (FlagUtility.IsFlagSet(flags, ActionFlags.AllowInitiateWorkflow)) {
                this.DiskGroupPromotionOption = DiskGroupPromotingOption.UseDocumentDiskGroup;
            } else if (FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOn)) {
                this.DiskGroupPromotionOption = DiskGroupPromotingOption.UseKeywordForDiskGroup;
                this.IsKeywordValueForDiskGroupID = FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOff);
                var keywordTypeID = internalReader.ReadColumn<long>(Schema.action.Columns.KEYTYPENUM);
                // A column value of zero or less is ignored, so KeywordTypeID keeps its prior
                // value.
                if (keywordTypeID > 0) {
                    this.KeywordTypeID = keywordTypeID;
                }
            } else {
                // Example: flags 0 with NOTETYPENUM 12 yields UseSpecifiedDiskGroup and
                // SpecificDiskGroupID 12; with NOTETYPENUM 0 the ID is left unchanged.
                this.DiskGroupPromotionOption = DiskGroupPromotingOption.UseSpecifiedDiskGroup;
                var diskGroupID = internalReader.ReadColumn<long>(Schema.action.Columns.NOTETYPENUM);
                if (diskGroupID > 0) {
                    this.SpecificDiskGroupID = diskGroupID;
                }
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, "writer");

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            long flags = 0;
            // Only the column for the chosen mode is written, and the other mode column is
            // untouched. Unknown, Specific and any value outside the named cases take the default
            // branch, which writes NOTETYPENUM and a flags word of 0, and ReadOverride reads that
            // back as UseSpecifiedDiskGroup.
            switch (DiskGroupPromotionOption) {
                case DiskGroupPromotingOption.UseDocumentDiskGroup:
                    flags = FlagUtility.SetFlag(flags, ActionFlags.AllowInitiateWorkflow, true);
                    break;
                case DiskGroupPromotingOption.UseKeywordForDiskGroup:
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOn, true);
                    // InitiateWorkflowDefaultOff is set only in this mode, which is why
                    // ReadOverride checks it only after finding InitiateWorkflowDefaultOn.
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOff, this.IsKeywordValueForDiskGroupID);
                    internalWriter.WriteColumn(Schema.action.Columns.KEYTYPENUM, this.KeywordTypeID);
                    break;
                default:
                    internalWriter.WriteColumn(Schema.action.Columns.NOTETYPENUM, this.SpecificDiskGroupID);
                    break;
            }

            internalWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Reset first, so a missing PromoteOption key leaves the option Unknown rather than at
            // any earlier value.
            this.DiskGroupPromotionOption = DiskGroupPromotingOption.Unknown;
            long promoteOption;
            if (configuration.TryGetValue(TaskConfigurationConstants.PromoteOption, out promoteOption)) {
                // The number is cast without a range check. The values 1 to 3 match what
                // ConvertToStudio writes, and anything else, including 4, reaches the default
                // branch below and reads nothing further.
                this.DiskGroupPromotionOption = (DiskGroupPromotingOption)promoteOption;
            }

            switch (this.DiskGroupPromotionOption) {
                case DiskGroupPromotingOption.UseSpecifiedDiskGroup:
                    IItemID specifiedDiskGroupID;
                    // A missing key changes nothing, so the disk group ID keeps its earlier value.
                    if (configuration.TryGetValue(TaskConfigurationConstants.SpecificDiskGroupID, out specifiedDiskGroupID))
                        this.SpecificDiskGroupID = specifiedDiskGroupID.ID;
                    break;

                case DiskGroupPromotingOption.UseKeywordForDiskGroup:
                    IItemID keywordTypeID;
                    if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID))
                        this.KeywordTypeID = keywordTypeID.ID;

                    bool keyContainsDiskGroup;
                    // The return value is ignored, so the flag takes whatever the out argument
                    // holds after the call.
                    configuration.TryGetValue(TaskConfigurationConstants.KeyContainsDiskGroupID, out keyContainsDiskGroup);
                    this.IsKeywordValueForDiskGroupID = keyContainsDiskGroup;
                    break;

                default:
                    break;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Written before the switch so that every mode carries false, including the modes that
            // never use the keyword, unless keyword mode overwrites it.
            configuration.Set(TaskConfigurationConstants.KeyContainsDiskGroupID, false);
            switch (this.DiskGroupPromotionOption) {
                case DiskGroupPromotingOption.UseSpecifiedDiskGroup:
                    // The literals 1, 2 and 3 equal the enum values of the matching options, which
                    // ConvertFrom casts back.
                    configuration.Set(TaskConfigurationConstants.PromoteOption, 1L);
                    configuration.Set(TaskConfigurationConstants.SpecificDiskGroupID, ctx.ItemID.Create(IDType.DiskGroup, this.SpecificDiskGroupID));
                    break;

                case DiskGroupPromotingOption.UseDocumentDiskGroup:
                    configuration.Set(TaskConfigurationConstants.PromoteOption, 2L);
                    break;

                case DiskGroupPromotingOption.UseKeywordForDiskGroup:
                    configuration.Set(TaskConfigurationConstants.PromoteOption, 3L);
                    configuration.Set(TaskConfigurationConstants.KeyContainsDiskGroupID, this.IsKeywordValueForDiskGroupID);
                    // Negative IDs are not sent, while 0 is.
                    if (this.KeywordTypeID >= 0) {
                        configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
                    }
                    break;

                // Unknown and Specific set no PromoteOption in this call.
                default:
                    break;
            }
        }

        /// <summary>
        /// Several names are aliases that share a value; for example Document, DocType and
        /// UseDocumentDiskGroup are all 2. A switch case on a long name therefore also matches its
        /// aliases. Specific, with value 4, has no case in any switch here.
        /// </summary>
        public enum DiskGroupPromotingOption : long {
            Unknown = 0,
            UseSpecifiedDiskGroup = 1,
            UseDocumentDiskGroup = 2,
            UseKeywordForDiskGroup = 3,
            Specific = 4,
            Document = UseDocumentDiskGroup,
            KeywordBased = UseKeywordForDiskGroup,
            // The names the task's execution reads.
            None = Unknown,
            DocType = UseDocumentDiskGroup,
            KeywordValue = UseKeywordForDiskGroup,
        }

        /// <summary>
        /// These are keys of the Studio form only; the stored form uses columns and flags.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string PromoteOption = "PromoteOption";
            public const string SpecificDiskGroupID = "SpecificDiskGroupID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeyContainsDiskGroupID = "KeyContainsDiskGroupID";
        }
    }
}
