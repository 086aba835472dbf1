/*
 * Holds the settings of a re-index document action and moves them between two forms: the stored
 * action record, handled by ReadOverride and WriteOverride, and the studio task configuration,
 * handled by the two Convert overrides. Thirteen boolean settings travel as bits of one long flags
 * value, read with FlagUtility.IsFlagSet and built with FlagUtility.SetFlag. The same
 * property-to-ActionFlags pairing is repeated in all four methods. Two optional IDs, a default
 * document type group and a default document type, travel as item IDs, and -1 and -2 get special
 * handling on the way out. A change to a bit pairing or key has to be made in every method for a
 * round trip to return what went in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.ReIndexDocument
{
    /// <summary>
    /// <para>
    /// <see cref="TaskConfigurationBase" /> implementation for <see cref="Task" />s of type <see cref="ReflectedTaskTypes.ReIndexDocument" />.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>Implements the state referenced above.</para>
    /// </remarks>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Each boolean field holds one bit of the action's flags value. All of them start false,
        /// which matches a flags value of zero.
        /// </summary>
        private bool _clearKeywords;

        private bool _replaceKeywords;

        private bool _autoIndex;

        private bool _resolveDocumentType;

        private bool _useActiveKeywords;

        private bool _doNotChangeDocumentType;

        private bool _displayKeywordsReadOnly;

        private bool _removeDocumentFromWorkflow;

        private bool _reInsertDocumentIntoWorkflow;

        private bool _doNotExpandAutofill;

        private bool _enableReverseKeysetLookup;

        private bool _displayDocumentTypeReadOnly;

        private bool _breakProcessingOnCancel;

        /// <summary>
        /// Null means no default group is configured, and then neither outgoing method emits a
        /// DefaultDocumentTypeGroupID entry.
        /// </summary>
        private long? _defaultDocumentTypeGroupID;

        /// <summary>
        /// Same null rule as the group ID. The values -1 and -2 are accepted here too and are
        /// written out as special values rather than as ordinary document type IDs.
        /// </summary>
        private long? _defaultDocumentTypeID;

        public TaskConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Like every property here, the setter passes the new value through SetField instead of
        /// assigning the backing field itself.
        /// </summary>
        public bool ClearKeywords
        {
            get { return _clearKeywords; }
            set { this.SetField(ref _clearKeywords, value); }
        }

        public bool ReplaceKeywords
        {
            get { return _replaceKeywords; }
            set { this.SetField(ref _replaceKeywords, value); }
        }

        public bool AutoIndex
        {
            get { return _autoIndex; }
            set { this.SetField(ref _autoIndex, value); }
        }

        public bool ResolveDocumentType
        {
            get { return _resolveDocumentType; }
            set { this.SetField(ref _resolveDocumentType, value); }
        }

        public bool UseActiveKeywords
        {
            get { return _useActiveKeywords; }
            set { this.SetField(ref _useActiveKeywords, value); }
        }

        public bool DoNotChangeDocumentType
        {
            get { return _doNotChangeDocumentType; }
            set { this.SetField(ref _doNotChangeDocumentType, value); }
        }

        /// <summary>
        /// Maps to the ActionFlags.InheritKeywords bit in all four conversion methods, not to a bit
        /// named after the property.
        /// </summary>
        public bool DisplayKeywordsReadOnly
        {
            get { return _displayKeywordsReadOnly; }
            set { this.SetField(ref _displayKeywordsReadOnly, value); }
        }

        public bool RemoveDocumentFromWorkflow
        {
            get { return _removeDocumentFromWorkflow; }
            set { this.SetField(ref _removeDocumentFromWorkflow, value); }
        }

        /// <summary>
        /// Maps to the ActionFlags.ReInsertIntoWorkflow bit in all four conversion methods.
        /// </summary>
        public bool ReInsertDocumentIntoWorkflow
        {
            get { return _reInsertDocumentIntoWorkflow; }
            set { this.SetField(ref _reInsertDocumentIntoWorkflow, value); }
        }

        public bool DoNotExpandAutofill
        {
            get { return _doNotExpandAutofill; }
            set { this.SetField(ref _doNotExpandAutofill, value); }
        }

        /// <summary>
        /// Maps to the ActionFlags.AllowModifyKeywords bit in all four conversion methods.
        /// </summary>
        public bool EnableReverseKeysetLookup
        {
            get { return _enableReverseKeysetLookup; }
            set { this.SetField(ref _enableReverseKeysetLookup, value); }
        }

        /// <summary>
        /// Maps to the ActionFlags.AllowInitiateWorkflow bit in all four conversion methods.
        /// </summary>
        public bool DisplayDocumentTypeReadOnly
        {
            get { return _displayDocumentTypeReadOnly; }
            set { this.SetField(ref _displayDocumentTypeReadOnly, value); }
        }

        /// <summary>
        /// Maps to the ActionFlags.BreakAll bit in all four conversion methods.
        /// </summary>
        public bool BreakProcessingOnCancel
        {
            get { return _breakProcessingOnCancel; }
            set { this.SetField(ref _breakProcessingOnCancel, value); }
        }

        public long? DefaultDocumentTypeGroupID
        {
            get { return _defaultDocumentTypeGroupID; }
            set { this.SetField(ref _defaultDocumentTypeGroupID, value); }
        }

        public long? DefaultDocumentTypeID
        {
            get { return _defaultDocumentTypeID; }
            set { this.SetField(ref _defaultDocumentTypeID, value); }
        }

        /// <summary>
        /// Reads the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="reader">The task type configuration reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            // Only reader is checked, because ctx is not used in this method.
            Guard.VerifyArgumentNotNull(reader, "reader");

            // Read the information from the task type configuration reader
            long flags = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader)
                .ReadColumn<long>(action.Columns.FLAGS);
            // Every property is overwritten from its bit, so a clear bit sets the property to
            // false rather than leaving it unchanged. For example, if only the ClearKeywords and
            // AutoIndex bits are set, those two properties become true and the other eleven become
            // false.
            ClearKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.ClearKeywords);
            ReplaceKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.ReplaceKeywords);
            AutoIndex = FlagUtility.IsFlagSet(flags, ActionFlags.AutoIndex);
            ResolveDocumentType = FlagUtility.IsFlagSet(flags, ActionFlags.ResolveDocumentType);
            UseActiveKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.UseActiveKeywords);
            DoNotChangeDocumentType = FlagUtility.IsFlagSet(flags, ActionFlags.DoNotChangeDocumentType);
            DisplayKeywordsReadOnly = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
            RemoveDocumentFromWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.RemoveDocumentFromWorkflow);
            ReInsertDocumentIntoWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.ReInsertIntoWorkflow);
            DoNotExpandAutofill = FlagUtility.IsFlagSet(flags, ActionFlags.DoNotExpandAutofill);
            EnableReverseKeysetLookup = FlagUtility.IsFlagSet(flags, ActionFlags.AllowModifyKeywords);
            DisplayDocumentTypeReadOnly = FlagUtility.IsFlagSet(flags, ActionFlags.AllowInitiateWorkflow);
            BreakProcessingOnCancel = FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll);

            // The IDs do not come from the flags column but from the reader's keyed values, and
            // one idValue variable is reused for both lookups.
            IItemID idValue;
            // When the key is absent, the property keeps its current value (null for a new
            // instance) and is not reset.
            if (reader.TryGetValue(TaskConfigurationConstants.DefaultDocumentTypeGroupID, out idValue))
            {
                this.DefaultDocumentTypeGroupID = idValue.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.DefaultDocumentTypeID, out idValue))
            {
                this.DefaultDocumentTypeID = idValue.ID;
            }
        }

        /// <summary>
        /// Writes the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="writer">The task type configuration writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            // Only writer is checked, because ctx is not used in this method.
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Write the configuration information to the task type configuration writer
            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Handle the action flags
            long flags = 0;
            // The flags value is rebuilt from zero, so only the thirteen bits paired with
            // properties can end up set in the written column, and each SetFlag call sets or
            // clears one bit from its property. For example, ClearKeywords and AutoIndex true with
            // the rest false gives a value with just those two bits set, which ReadOverride turns
            // back into the same properties.
            flags = FlagUtility.SetFlag(flags, ActionFlags.ClearKeywords, this.ClearKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ReplaceKeywords, this.ReplaceKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AutoIndex, this.AutoIndex);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ResolveDocumentType, this.ResolveDocumentType);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, this.UseActiveKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotChangeDocumentType, this.DoNotChangeDocumentType);
            flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, this.DisplayKeywordsReadOnly);
            flags = FlagUtility.SetFlag(flags, ActionFlags.RemoveDocumentFromWorkflow, this.RemoveDocumentFromWorkflow);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ReInsertIntoWorkflow, this.ReInsertDocumentIntoWorkflow);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotExpandAutofill, this.DoNotExpandAutofill);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AllowModifyKeywords, this.EnableReverseKeysetLookup);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AllowInitiateWorkflow, this.DisplayDocumentTypeReadOnly);
            flags = FlagUtility.SetFlag(flags, ActionFlags.BreakAll, this.BreakProcessingOnCancel);
            // Written through the internal writer to the FLAGS column, the same column
            // ReadOverride reads.
            internalWriter.WriteColumn<long>(action.Columns.FLAGS, flags);

            // A null ID writes nothing, so a later read leaves that property as it was.
            if (this.DefaultDocumentTypeGroupID.HasValue)
            {
                // For -1 and -2, the raw number is written with IDType.Undefined instead of
                // IDType.DocumentTypeGroup. Any other value, for example 17, is written as a
                // DocumentTypeGroup ID of 17.
                if ((this.DefaultDocumentTypeGroupID.Value == -1L) ||
                    (this.DefaultDocumentTypeGroupID.Value == -2L))
                {
                    writer.Set(TaskConfigurationConstants.DefaultDocumentTypeGroupID, IDType.Undefined, this.DefaultDocumentTypeGroupID.Value);
                }
                else
                {
                    writer.Set(TaskConfigurationConstants.DefaultDocumentTypeGroupID, IDType.DocumentTypeGroup, this.DefaultDocumentTypeGroupID.Value);
                }
            }

            // Same three-way choice as for the group ID, but ordinary values use
            // IDType.DocumentType.
            if (this.DefaultDocumentTypeID.HasValue)
            {
                if ((this.DefaultDocumentTypeID.Value == -1L) ||
                    (this.DefaultDocumentTypeID.Value == -2L))
                {
                    writer.Set(TaskConfigurationConstants.DefaultDocumentTypeID, IDType.Undefined, this.DefaultDocumentTypeID.Value);
                }
                else
                {
                    writer.Set(TaskConfigurationConstants.DefaultDocumentTypeID, IDType.DocumentType, this.DefaultDocumentTypeID.Value);
                }
            }
        }

        /// <summary>
        /// Converts the configuration from studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            // Only configuration is checked, because ctx is not used in this direction.
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            long flags;
            // The Flags entry is optional. When it is missing, all thirteen booleans keep their
            // current values instead of being cleared.
            if (configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags))
            {
                // Uses the same bit pairings as ReadOverride, including the pairs whose bit names
                // differ from the property names.
                this.ClearKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.ClearKeywords);
                this.ReplaceKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.ReplaceKeywords);
                this.AutoIndex = FlagUtility.IsFlagSet(flags, ActionFlags.AutoIndex);
                this.ResolveDocumentType = FlagUtility.IsFlagSet(flags, ActionFlags.ResolveDocumentType);
                this.UseActiveKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.UseActiveKeywords);
                this.DoNotChangeDocumentType = FlagUtility.IsFlagSet(flags, ActionFlags.DoNotChangeDocumentType);
                this.DisplayKeywordsReadOnly = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
                this.RemoveDocumentFromWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.RemoveDocumentFromWorkflow);
                this.ReInsertDocumentIntoWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.ReInsertIntoWorkflow);
                this.DoNotExpandAutofill = FlagUtility.IsFlagSet(flags, ActionFlags.DoNotExpandAutofill);
                this.EnableReverseKeysetLookup = FlagUtility.IsFlagSet(flags, ActionFlags.AllowModifyKeywords);
                this.DisplayDocumentTypeReadOnly = FlagUtility.IsFlagSet(flags, ActionFlags.AllowInitiateWorkflow);
                this.BreakProcessingOnCancel = FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll);
            }

            IItemID idValue;
            // Whatever ID the item carries is stored, without the -1 and -2 distinctions that the
            // outgoing methods make.
            if (configuration.TryGetValue(TaskConfigurationConstants.DefaultDocumentTypeGroupID, out idValue))
            {
                this.DefaultDocumentTypeGroupID = idValue.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.DefaultDocumentTypeID, out idValue))
            {
                this.DefaultDocumentTypeID = idValue.ID;
            }
        }

        /// <summary>
        /// Converts the configuration to studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            // ctx is checked here because its ItemID factory builds the studio item IDs below.
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Built from zero exactly as in WriteOverride, then stored under the Flags key that
            // ConvertFromStudioTaskConfigurationOverride reads.
            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.ClearKeywords, this.ClearKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ReplaceKeywords, this.ReplaceKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AutoIndex, this.AutoIndex);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ResolveDocumentType, this.ResolveDocumentType);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, this.UseActiveKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotChangeDocumentType, this.DoNotChangeDocumentType);
            flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, this.DisplayKeywordsReadOnly);
            flags = FlagUtility.SetFlag(flags, ActionFlags.RemoveDocumentFromWorkflow, this.RemoveDocumentFromWorkflow);
            flags = FlagUtility.SetFlag(flags, ActionFlags.ReInsertIntoWorkflow, this.ReInsertDocumentIntoWorkflow);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotExpandAutofill, this.DoNotExpandAutofill);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AllowModifyKeywords, this.EnableReverseKeysetLookup);
            flags = FlagUtility.SetFlag(flags, ActionFlags.AllowInitiateWorkflow, this.DisplayDocumentTypeReadOnly);
            flags = FlagUtility.SetFlag(flags, ActionFlags.BreakAll, this.BreakProcessingOnCancel);
            configuration.Set(TaskConfigurationConstants.Flags, flags);

            // Unlike WriteOverride, this method tells -1 and -2 apart. -1 becomes ctx.ItemID.None,
            // -2 becomes ctx.ItemID.All, and a value such as 17 becomes a DocumentTypeGroup item
            // ID of 17. A null value adds no entry.
            if (this.DefaultDocumentTypeGroupID.HasValue)
            {
                if (this.DefaultDocumentTypeGroupID.Value == -1L)
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeGroupID, ctx.ItemID.None);
                }
                else if (this.DefaultDocumentTypeGroupID.Value == -2L)
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeGroupID, ctx.ItemID.All);
                }
                else
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeGroupID,
                        ctx.ItemID.Create(IDType.DocumentTypeGroup, this.DefaultDocumentTypeGroupID.Value));
                }
            }

            // Same mapping as for the group ID, using IDType.DocumentType for ordinary values.
            if (this.DefaultDocumentTypeID.HasValue)
            {
                if (this.DefaultDocumentTypeID.Value == -1L)
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeID, ctx.ItemID.None);
                }
                else if (this.DefaultDocumentTypeID.Value == -2L)
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeID, ctx.ItemID.All);
                }
                else
                {
                    configuration.Set(TaskConfigurationConstants.DefaultDocumentTypeID,
                        ctx.ItemID.Create(IDType.DocumentType, this.DefaultDocumentTypeID.Value));
                }
            }
        }

        /// <summary>
        /// A class used to access task configuration information.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            /// <summary>
            /// Key for the packed flags value in the studio configuration only. The stored record
            /// keeps flags in the FLAGS column, so ReadOverride and WriteOverride never use this
            /// key.
            /// </summary>
            public const string Flags = "Flags";

            /// <summary>
            /// This key and the next one are used both with the reader and writer and with the
            /// studio configuration, so renaming either one affects both forms.
            /// </summary>
            public const string DefaultDocumentTypeGroupID = "DefaultDocumentTypeGroupID";

            public const string DefaultDocumentTypeID = "DefaultDocumentTypeID";
        }
    }
}
