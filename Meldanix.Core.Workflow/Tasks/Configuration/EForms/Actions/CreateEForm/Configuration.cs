/*
 * Holds the settings of a task that creates an e-form and converts them between two shapes: stored
 * action columns and named values reached through a reader or writer, and a studio
 * ITaskConfiguration. ReadOverride and ConvertFromStudioTaskConfigurationOverride fill the fields,
 * and WriteOverride and ConvertToStudioTaskConfigurationOverride emit them. The form type comes
 * from a document type, a keyword type or a property, chosen by _formTypeSource, and each output
 * method handles these three sources in a switch. Flags are one bitmask exposed through boolean
 * properties. The keyword list and keyword collection are only created by the two input methods,
 * so one of them must run before anything reads those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <summary>
        /// Chooses which of the next three fields is the live form-type source; the output methods
        /// branch on it.
        /// </summary>
        private FormSourceEnum _formTypeSource;
        private long _documentTypeID;
        private long _formTypeKeyTypeID;
        private string _formTypePropertyName;
        /// <summary>
        /// Bitmask stored in the FLAGS column and in the studio "Flags" value; each boolean
        /// property below tests one ActionFlags bit of it.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Keyword types to inherit, each tagged as a KeywordType ItemID; only DatabaseID goes into
        /// the stored column form.
        /// </summary>
        private List<ItemID> _selectedKeywordList;
        private string _docHandleProperty;
        private CreateFormWithKeywordCollection _createFormWithKeywords;

        public FormSourceEnum FormTypeSource => _formTypeSource;
        public long DocumentTypeID => _documentTypeID;
        public long FormTypeKeyTypeID => _formTypeKeyTypeID;
        public string FormTypePropertyName => _formTypePropertyName;
        public long Flags => _flags;
        public bool DisplayFormForInput => _flags.IsFlagSet(ActionFlags.DISPLAY_FORM_FOR_INPUT);
        public bool SaveOnSubmit => _flags.IsFlagSet(ActionFlags.SAVE_ON_SUBMIT);
        public bool InitiateWorkflowOnSubmit => _flags.IsFlagSet(ActionFlags.INITIATE_WORKFLOW_ON_SUBMIT);
        public bool InheritKeywords => _flags.IsFlagSet(ActionFlags.INHERIT_KEYWORDS);
        public bool InheritSelectedKeywords => _flags.IsFlagSet(ActionFlags.INHERIT_SELECTED_KEYWORDS);
        public bool FillDocumentHandle => _flags.IsFlagSet(ActionFlags.FILL_IN_DOCUMENT_HANDLE_ON_SAVE);
        public bool CopyDocHandleToProperty => _flags.IsFlagSet(ActionFlags.COPY_DOCUMENT_HANDLE_TO_EFORM_PROPERTY);
        public string DocHandlePropertyName => _docHandleProperty;
        /// <summary>
        /// Projection over the list, evaluated when enumerated; it throws if neither input method
        /// has created the list yet.
        /// </summary>
        public IEnumerable<long> SelectedKeyTypesToInherit => _selectedKeywordList.Select(o => o.DatabaseID);

        public CreateFormWithKeywordCollection CreateFormWithKeywords => _createFormWithKeywords;

        public Configuration()
        {
        }

        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            // The internal reader gives column access (ITEMTYPENUM, FLAGS, keyword columns) that
            // the plain reader does not.
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // TaskConfiguration is replaced here, and the legacy keyword pair is added to it on
            // the next line, so this order must stay.
            TaskConfiguration = internalReader.ReadAsTaskConfiguration();
            // Uses the two-argument overload, which sets "KeywordTypeID" and "KeywordValue" on
            // TaskConfiguration.
            GetLegacyKeytypeValuePair(internalReader, TaskConfiguration);
            _formTypeSource = (FormSourceEnum)reader.Get("GetFormTypeFrom", 0L);
            long documentTypeID = internalReader.ReadColumn(action.Columns.ITEMTYPENUM);
            // Only a positive column value is taken; 0 or a negative value leaves both the
            // configuration entry and _documentTypeID unchanged (0 on a fresh instance).
            if (documentTypeID > 0)
            {
                TaskConfiguration.Set("DocumentTypeID", new ItemID((RepositoryItemType)IDType.DocumentType, documentTypeID));
                _documentTypeID = documentTypeID;
            }
            // When the key is missing, _formTypeKeyTypeID keeps its current value.
            if (reader.TryGetValue("FormTypeKeyTypeID", out IItemID formTypeKeyTypeID))
            {
                _formTypeKeyTypeID = formTypeKeyTypeID.ID;
            }
            _formTypePropertyName = reader.Get("FormTypePropertyName", string.Empty);
            _selectedKeywordList = new List<ItemID>();
            // Each raw keyword type ID from the task keyword list is wrapped as a KeywordType
            // ItemID.
            foreach (var keyID in internalReader.GetTaskxKeywordTypes(false))
            {
                _selectedKeywordList.Add(new ItemID((RepositoryItemType)IDType.KeywordType, keyID));
            }

            _flags = internalReader.ReadColumn(action.Columns.FLAGS);
            // A missing value becomes an empty string, matching what WriteOverride skips writing.
            if (reader.TryGetValue("DocHandleProperty", out string docHandleProperty))
            {
                _docHandleProperty = docHandleProperty;
            }
            else
            {
                _docHandleProperty = string.Empty;
            }

            // Built after the legacy keyword values were placed in TaskConfiguration, so the
            // collection sees them.
            _createFormWithKeywords = new CreateFormWithKeywordCollection(TaskConfiguration);
        }

        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Values in TaskConfiguration are written first; the explicit writes after this line
            // follow them.
            internalWriter.WriteFromTaskConfiguration(TaskConfiguration, LEGACY_PROPNAMES);
            writer.Set("GetFormTypeFrom", (long)_formTypeSource);
            // Only the value for the chosen source is written, and ITEMTYPENUM is set to 0 for the
            // other two sources. Example: KeywordType with key type 12 writes FormTypeKeyTypeID 12
            // and ITEMTYPENUM 0; a value outside the three cases writes neither.
            switch (_formTypeSource)
            {
                case FormSourceEnum.DocumentType:
                    internalWriter.WriteColumn(action.Columns.ITEMTYPENUM, _documentTypeID);
                    break;
                case FormSourceEnum.KeywordType:
                    // A key type of 0 writes no FormTypeKeyTypeID value at all.
                    if (_formTypeKeyTypeID > 0)
                    {
                        writer.Set("FormTypeKeyTypeID", new ItemID((RepositoryItemType)IDType.KeywordType, _formTypeKeyTypeID));
                    }
                    internalWriter.WriteColumn(action.Columns.ITEMTYPENUM, 0L);
                    break;
                case FormSourceEnum.Property:
                    if (StringUtils.IsNotNullOrWhiteSpace(_formTypePropertyName))
                    {
                        writer.Set("FormTypePropertyName", _formTypePropertyName);
                    }
                    internalWriter.WriteColumn(action.Columns.ITEMTYPENUM, 0L);
                    break;
            }
            internalWriter.WriteColumn(action.Columns.FLAGS, _flags);
            // The keyword type list is written only when it has at least one item.
            if (_selectedKeywordList.HasItems())
            {
                internalWriter.SetTaskxKeywordTypes(_selectedKeywordList.Select(o => o.DatabaseID), false);
            }
            // Blank or whitespace names are not written; ReadOverride then reads them back as an
            // empty string.
            if (!string.IsNullOrWhiteSpace(_docHandleProperty))
            {
                writer.Set("DocHandleProperty", _docHandleProperty);
            }
            // The keyword collection writes its own values last.
            _createFormWithKeywords.Write(internalWriter);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // When GetFormTypeFrom is missing, this path falls back to DocumentType, whereas
            // ReadOverride passes a default of 0.
            if (configuration.TryGetValue("GetFormTypeFrom", out long formType))
            {
                _formTypeSource = (FormSourceEnum)formType;
            }
            else
            {
                _formTypeSource = FormSourceEnum.DocumentType;
            }
            // Only the value for the chosen source is read; the other two fields keep their
            // current values.
            switch (_formTypeSource)
            {
                case FormSourceEnum.DocumentType:
                    if (configuration.TryGetValue("DocumentTypeID", out IItemID documentTypeID))
                    {
                        _documentTypeID = documentTypeID.ID;
                    }
                    break;
                case FormSourceEnum.KeywordType:
                    if (configuration.TryGetValue("FormTypeKeyTypeID", out IItemID formTypeKeyTypeID))
                    {
                        _formTypeKeyTypeID = formTypeKeyTypeID.ID;
                    }
                    break;
                case FormSourceEnum.Property:
                    if (configuration.TryGetValue("FormTypePropertyName", out string formTypePropertyName))
                    {
                        // A null property name is stored as an empty string.
                        _formTypePropertyName = formTypePropertyName ?? string.Empty;
                    }
                    break;
            }
            // A missing "Flags" value clears every bit.
            if (configuration.TryGetValue("Flags", out long flags))
            {
                _flags = flags;
            }
            else 
            {
                _flags = 0L;
            }
            if (configuration.TryGetValue("DocHandleProperty", out string docHandleProperty))
            {
                _docHandleProperty = docHandleProperty;
            }
            else
            {
                _docHandleProperty = string.Empty;
            }

            _selectedKeywordList = new List<ItemID>();
            // Each element is cast to ItemID, so an element of another IItemID type throws
            // InvalidCastException.
            if (configuration.TryGetValue("InheritSelectedKeywordTypes", out IItemID[] itemIDs))
            {
                foreach (var item in  itemIDs)
                {
                    _selectedKeywordList.Add((ItemID)item);
                }
            }

            _createFormWithKeywords = new CreateFormWithKeywordCollection(configuration);

            // The studio configuration object itself becomes TaskConfiguration, so later writes
            // start from its values.
            TaskConfiguration = configuration;
        }

        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            configuration.Set("GetFormTypeFrom", (long)_formTypeSource);
            switch (_formTypeSource)
            {
                case FormSourceEnum.DocumentType:
                    // A document type ID of 0 or less is left out, but the keyword and property
                    // branches always set their value, even when it is 0 or empty.
                    if (_documentTypeID > 0)
                    {
                        configuration.Set("DocumentTypeID", ctx.ItemID.Create(IDType.DocumentType, _documentTypeID));
                    }
                    break;
                case FormSourceEnum.KeywordType:
                    configuration.Set("FormTypeKeyTypeID", ctx.ItemID.Create(IDType.KeywordType, _formTypeKeyTypeID));
                    break;
                case FormSourceEnum.Property:
                    configuration.Set("FormTypePropertyName", _formTypePropertyName);
                    break;
            }

            configuration.Set("Flags", _flags);
            if (!string.IsNullOrWhiteSpace(_docHandleProperty))
            {
                configuration.Set("DocHandleProperty", _docHandleProperty);
            }
            // The list is always written, so an empty list becomes an empty array rather than a
            // missing value.
            IItemID[] selectedKeywords = _selectedKeywordList.ToArray();
            configuration.Set("InheritSelectedKeywordTypes", selectedKeywords);

            _createFormWithKeywords.CopyToITaskConfiguration(configuration);
        }

        /// <summary>
        /// Names passed to WriteFromTaskConfiguration in WriteOverride; they include the two legacy
        /// keyword values and three studio values that the class also handles itself.
        /// </summary>
        private static readonly string[] LEGACY_PROPNAMES = new string[]
        {
            "InheritSelectedKeywordTypes",
            "Flags",
            "DocumentTypeID",
            "KeywordTypeID",
            "KeywordValue"
        };
        /// <summary>
        /// Reads the legacy keyword type and value columns into a pair without touching any
        /// configuration.
        /// </summary>
        private static KeyValuePair<long, string> GetLegacyKeytypeValuePair(
            ITaskTypeConfigurationInternalReader internalReader)
        {
            long keyTypeID = internalReader.ReadColumn(action.Columns.KEYTYPENUM);
            string value = internalReader.ReadColumn(action.Columns.KEYVALUECHAR);
            return new KeyValuePair<long, string>(keyTypeID, value);
        }

        private static void GetLegacyKeytypeValuePair(
            ITaskTypeConfigurationInternalReader internalReader,
            ITaskConfiguration config)
        {
            long keyTypeID = internalReader.ReadColumn(action.Columns.KEYTYPENUM);
            // A keyword type of 0 is stored as ItemID.None rather than as a KeywordType ID of 0.
            if (keyTypeID == 0)
            {
                config.Set("KeywordTypeID", ItemID.None);
            }
            else
            {
                config.Set("KeywordTypeID", new ItemID((RepositoryItemType)IDType.KeywordType, keyTypeID));
            }
            string value = internalReader.ReadColumn(action.Columns.KEYVALUECHAR);
            // The value goes into the configuration exactly as read from the column.
            config.Set("KeywordValue", value);
        }
    }
}
