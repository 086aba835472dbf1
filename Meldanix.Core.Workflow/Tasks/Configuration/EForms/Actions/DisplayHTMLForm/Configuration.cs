using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
    public class Configuration : TaskConfigurationBase
    {
        private bool _fillFormWithKeywordValues;
        private bool _allowToAddFields;

        private long _userFormID;
        private string _instructions;
        private bool _includeCancelButton;
        /// <summary>
        /// Starts as an empty sequence, so the field generation and the ToArray call in the Studio
        /// export have something to enumerate on a fresh instance.
        /// </summary>
        private IEnumerable<IFormField> _autoGenerateFormFields = Enumerable.Empty<IFormField>();

        public Configuration()
        {
        }

        #region Properties

        public bool FillFormWithKeywordValues
        {
            get { return _fillFormWithKeywordValues; }
            set { SetField(ref _fillFormWithKeywordValues, value); }
        }

        public bool AllowToAddFields
        {
            get { return _allowToAddFields; }
            set { SetField(ref _allowToAddFields, value); }
        }

        public bool CheckForDynamicKeywordFieldsAdded
        {
            // True only for a chosen user form whose settings forbid added fields; with UserFormID
            // 0 it is false whatever AllowToAddFields holds.
            get { return UserFormID > 0 && !AllowToAddFields; }
        }

        public long UserFormID
        {
            get { return _userFormID; }
            set { SetField(ref _userFormID, value); }
        }

        public string Instructions
        {
            get { return _instructions; }
            set { SetField(ref _instructions, value); }
        }

        public bool IncludeCancelButton
        {
            get { return _includeCancelButton; }
            set { SetField(ref _includeCancelButton, value); }
        }

        public IEnumerable<IFormField> AutoGenerateFormFields
        {
            get { return _autoGenerateFormFields; }
            set { SetField(ref _autoGenerateFormFields, value); }
        }

        #endregion

        #region Read/Write

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // FORMNUM decides the form kind: 0 rebuilds the field list from panel rows, and
            // anything else is kept as the form number.
            var userFormID = readerInternal.ReadColumn(action.Columns.FORMNUM);

            if (userFormID == 0)
            {
                var panelFields = readerInternal.GetPanelFields();
                string instructions = string.Empty;
                var displayItems = new List<Meldanix.Common.Core.Configuration.FormField>();
                foreach (var field in panelFields)
                {
                    Meldanix.Common.Core.Configuration.FormField item = null;
                    // Each panel row yields at most one field; rows of any other type are skipped.
                    switch ((FieldType)field.fieldtype)
                    {
                        case FieldType.Keyword:
                            // A keyword row without a keyword type carries instruction text rather
                            // than a field; a later such row or Text row overwrites an earlier
                            // one.
                            if (field.keytypenum == 0)
                            {
                                instructions = field.fieldtext;
                            }
                            else
                            {
                                string keyTypeName = null;
                                if (!readerInternal.TryGetKeywordTypeName(field.keytypenum, out keyTypeName))
                                    keyTypeName = string.Empty;    // No name yet; an auto-generated form being updated may change
                                var keyTypeItemID = new ItemID(RepositoryItemType.KeywordType, field.keytypenum);
                                item = new Meldanix.Common.Core.Configuration.FormField(keyTypeName, keyTypeItemID);
                            }
                            break;
                        case FieldType.Property:
                            var propertyName = field.keyvaluechar;
                            item = new Meldanix.Common.Core.Configuration.FormField(propertyName);
                            break;
                        case FieldType.Text:
                            instructions = field.fieldtext;
                            break;
                    }

                    // Display settings are copied only for rows that produced a field: fieldtext
                    // becomes the display name and ysize the row count.
                    if (item != null)
                    {
                        item.DisplayName = field.fieldtext;
                        item.NumRows = field.ysize;
                        item.IsReadOnly = FlagUtility.IsFlagSet(field.flags, FormFieldFlag.DisplayOnly);
                        item.IsRequired = FlagUtility.IsFlagSet(field.flags, FormFieldFlag.Required);
                        item.MultipleRows = FlagUtility.IsFlagSet(field.flags, FormFieldFlag.MultipleRows);
                        displayItems.Add(item);
                    }
                }
                UserFormID = 0;
                Instructions = instructions;
                AutoGenerateFormFields = displayItems.ToArray();
            }
            else
            { 
                // For a user form, Instructions and AutoGenerateFormFields keep whatever values
                // they held before this read.
                UserFormID = userFormID;
            }

            var flags = readerInternal.ReadColumn(action.Columns.FLAGS);
            FillFormWithKeywordValues = FlagUtility.IsFlagSet(flags, ActionFlags.AddSynchKeywords);
            // The stored bit means saving is not allowed, so the cancel button is its inverse: a
            // clear bit yields IncludeCancelButton true.
            IncludeCancelButton = !FlagUtility.IsFlagSet(flags, ActionFlags.DoNotAllowSave);
            AllowToAddFields = FlagUtility.IsFlagSet(flags, ActionFlags.SuppressErrorOnNull);
        }

        /// <summary>
        /// Writes either the panel rows or the form number, depending on UserFormID, and then the
        /// combined flag bits.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // write settings
            if (UserFormID == 0)
            {
                var panelFields = GeneratePanelFields(Instructions ?? string.Empty, AutoGenerateFormFields);
                writerInternal.SetPanelFields(panelFields);
            }
            else
            { 
                writerInternal.WriteColumn(action.Columns.FORMNUM, UserFormID);
            }

            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.AddSynchKeywords, FillFormWithKeywordValues);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotAllowSave, !IncludeCancelButton);
            // The add-fields bit is kept only for a user form; with UserFormID 0 it is written
            // cleared even if AllowToAddFields is true, in line with
            // CheckForDynamicKeywordFieldsAdded ignoring it then.
            flags = FlagUtility.SetFlag(flags, ActionFlags.SuppressErrorOnNull, (UserFormID != 0) && AllowToAddFields);
            writerInternal.WriteColumn(action.Columns.FLAGS, flags);
        }

        #endregion

        #region Studio Import/Export

        /// <summary>
        /// Key names shared by the Studio import and export, so both sides read and write the same
        /// entries.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string UserFormID = "UserFormID";
            public const string Instructions = "Instructions";
            public const string Flags = "Flags";
        }

        /// <summary>
        /// Fills the settings from a Studio configuration, using the same flag decoding as
        /// ReadOverride.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID userFormID;
            if (configuration.TryGetValue(TaskConfigurationConstants.UserFormID, out userFormID) && !userFormID.IsNone)
            {
                UserFormID = userFormID.ID;
            }
            else
            {
                UserFormID = 0;
            }

            string instructions;
            // Instructions keeps its current value when the key is absent.
            if (configuration.TryGetValue(TaskConfigurationConstants.Instructions, out instructions))
            {
                Instructions = instructions;
            }

            long flags;
            configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags);
            FillFormWithKeywordValues = FlagUtility.IsFlagSet(flags, ActionFlags.AddSynchKeywords);
            IncludeCancelButton = !FlagUtility.IsFlagSet(flags, ActionFlags.DoNotAllowSave);
            AllowToAddFields = FlagUtility.IsFlagSet(flags, ActionFlags.SuppressErrorOnNull);
            // A null field set from Studio becomes an empty sequence.
            AutoGenerateFormFields = configuration.FormFieldsConfiguration ?? Enumerable.Empty<IFormField>();
        }

        /// <summary>
        /// Fills a Studio configuration from the current settings; the field list is exported
        /// whatever the form kind.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (UserFormID != 0)
            {
                configuration.Set(TaskConfigurationConstants.UserFormID, ctx.ItemID.Create(IDType.UserForm, UserFormID));
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.UserFormID, ctx.ItemID.None);
            }

            // Blank or whitespace-only instructions produce no key, and a later import then leaves
            // Instructions unchanged.
            if (!string.IsNullOrWhiteSpace(Instructions))
            {
                configuration.Set(TaskConfigurationConstants.Instructions, Instructions);
            }

            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.AddSynchKeywords, FillFormWithKeywordValues);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DoNotAllowSave, !IncludeCancelButton);
            // Unlike WriteOverride, the add-fields bit is exported as is, even when UserFormID is
            // 0.
            flags = FlagUtility.SetFlag(flags, ActionFlags.SuppressErrorOnNull, AllowToAddFields);
            configuration.Set(TaskConfigurationConstants.Flags, flags);
            configuration.FormFieldsConfiguration = AutoGenerateFormFields.ToArray();
        }
        #endregion

        #region Utilities

        private static IEnumerable<panelfield> GeneratePanelFields(string instructions, IEnumerable<IFormField> displayItems)
        {
            var panelFields = new List<panelfield>();
            // The first row always holds the instructions as a Text row, even when they are empty.
            panelFields.Add(new panelfield { fieldtext = instructions ?? string.Empty, fieldtype = (long)FieldType.Text });

            if (displayItems != null)
            {
                long sequence = 1;
                // The foreach casts each item to the concrete FormField type, so any other
                // IFormField implementation throws InvalidCastException here.
                foreach (Meldanix.Common.Core.Configuration.FormField displayItem in displayItems)
                {
                    panelfield field = new panelfield();
                    // Any field type other than Keyword is written as a Property row keyed by
                    // PropertyName.
                    if (displayItem.FieldType == FieldType.Keyword)
                    {
                        field.keytypenum = displayItem.KeyTypeItemID.DatabaseID;
                        field.fieldtype = (long)FieldType.Keyword;
                    }
                    else
                    {
                        field.keyvaluechar = displayItem.PropertyName;
                        field.fieldtype = (long)FieldType.Property;
                    }

                    // keywordnum numbers the field rows from 1 in list order; with two fields the
                    // rows are the instructions, then sequence 1 and 2.
                    field.keywordnum = sequence++;
                    field.fieldtext = displayItem.DisplayName;
                    field.ysize = displayItem.NumRows;
                    // Each bit is set or cleared from the matching field property, mirroring how
                    // ReadOverride decodes them.
                    field.flags = FlagUtility.SetFlag(field.flags, FormFieldFlag.DisplayOnly, displayItem.IsReadOnly);
                    field.flags = FlagUtility.SetFlag(field.flags, FormFieldFlag.Required, displayItem.IsRequired);
                    field.flags = FlagUtility.SetFlag(field.flags, FormFieldFlag.MultipleRows, displayItem.MultipleRows);
                    panelFields.Add(field);
                }
            }
            return panelFields;
        }
        #endregion
    }

}
