/*
 * Holds the settings of a compose-document workflow action and moves them between two stored
 * forms: an action row and a studio configuration. For the action row, one long flags column
 * carries the boolean options and named values carry the template and document-type IDs. For the
 * studio configuration, keyed values carry every property, and IDs are wrapped as typed item IDs.
 * ReadOverride and WriteOverride map to and from the action row, while the two Convert overrides
 * map to and from the studio form. TemplateSource decides which one of DocumentTemplateID,
 * KeywordTypeID or TemplatePropName is read or written; the other two are left untouched in that
 * pass.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.DatabaseFlags;
using Schema = FenteLor;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
    /// <summary>
    /// Each property stores into a private field through the base class SetField.
    /// </summary>
    public class Configuration : Meldanix.Workflow.Tasks.TaskConfigurationBase
    {
        #region Constructor

        public Configuration()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored inverted, as the NoForm action flag: false sets NoForm on write, and a set NoForm
        /// reads back as false.
        /// </summary>
        public bool Interactive
        {
            get { return _interactive; }
            set { SetField(ref _interactive, value); }
        }

        /// <summary>
        /// Stored inverted, as the NewDocumentComposition flag, so true means that flag is clear in
        /// the flags column.
        /// </summary>
        public bool LegacyTemplates
        {
            get { return _legacyTemplates; }
            set { SetField(ref _legacyTemplates, value); }
        }

        public bool ForcePreview
        {
            get { return _forcePreview; }
            set { SetField(ref _forcePreview, value); }
        }

        public bool ForceDocType
        {
            get { return _forceDocType; }
            set { SetField(ref _forceDocType, value); }
        }

        public bool InheritKeywords
        {
            get { return _inheritKeywords; }
            set { SetField(ref _inheritKeywords, value); }
        }

        public bool DisableImportDlg
        {
            get { return _disableImportDlg; }
            set { SetField(ref _disableImportDlg, value); }
        }

        public bool OverrideTemplate
        {
            get { return _overrideTemplate; }
            set { SetField(ref _overrideTemplate, value); }
        }

        public bool Synchronous
        {
            get { return _synchronous; }
            set { SetField(ref _synchronous, value); }
        }

        /// <summary>
        /// Selects which template setting is meaningful: DocumentTemplate uses DocumentTemplateID,
        /// KeywordTable uses KeywordTypeID, Property uses TemplatePropName, and User carries no ID.
        /// </summary>
        public DocumentCompositionTemplateSource TemplateSource
        {
            get { return _templateSource; }
            set { SetField(ref _templateSource, value); }
        }

        public long DocumentTemplateID
        {
            get { return _documentTemplateId; }
            set { SetField(ref _documentTemplateId, value); }
        }

        public long KeywordTypeID
        {
            get { return _keywordTypeId; }
            set { SetField(ref _keywordTypeId, value); }
        }

        public string TemplatePropName
        {
            get { return _templatePropName; }
            set { SetField(ref _templatePropName, value); }
        }

        /// <summary>
        /// Zero means no document type; the action row gets no DocTypeNum value in that case, and
        /// reading a missing DocTypeNum yields zero.
        /// </summary>
        public long DocumentTypeID
        {
            get { return _documentTypeId; }
            set { SetField(ref _documentTypeId, value); }
        }

        /// <summary>
        /// Not written as a named value; on read it is derived from the task type, and on write
        /// true switches the task type to ImageComposeDocument.
        /// </summary>
        public bool IsImage
        {
            get { return _isImage; }
            set { SetField(ref _isImage, value); }
        }

        public bool ViewAfterArchiving
        {
            get { return _viewAfterArchiving; }
            set { SetField(ref _viewAfterArchiving, value); }
        }

        public DocGenType MeetingDocumentType
        {
            get { return _meetingDocumentType; }
            set { SetField(ref _meetingDocumentType, value); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Decodes the flags column first, because Interactive is needed later to choose a fallback
        /// template source.
        /// </summary>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader
        )
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // All eight boolean options come from this single column, one bit each, tested through
            // FlagUtility.
            long flags = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);

            Interactive = !FlagUtility.IsFlagSet(flags, ActionFlags.NoForm);
            LegacyTemplates = !FlagUtility.IsFlagSet(flags, ActionFlags.NewDocumentComposition);
            ForcePreview = FlagUtility.IsFlagSet(flags, ActionFlags.PreviewDocument);
            ForceDocType = FlagUtility.IsFlagSet(flags, ActionFlags.UseDocumentType);
            InheritKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
            DisableImportDlg = FlagUtility.IsFlagSet(flags, ActionFlags.DisableImportDlg);
            OverrideTemplate = FlagUtility.IsFlagSet(flags, ActionFlags.OverrideTemplate);
            Synchronous = FlagUtility.IsFlagSet(flags, ActionFlags.Synchronous);

            // template source settings (backward compatibility)...
            long documentTemplateID = reader.Get("DCTemplateNum", 0L);
            long keywordTypeID = reader.Get("KeywordTypeID", 0L);
            if (keywordTypeID == 0L)
            {
                keywordTypeID = reader.Get("KeyTypeNum", 0L);
            }

            string templatePropName = reader.Get("TemplatePropName", string.Empty);
            if (string.IsNullOrEmpty(templatePropName))
            {
                templatePropName = reader.Get("PropertyName", string.Empty);
            }

            // The template source is inferred from which value is present rather than read from
            // the stored TemplateSource key, checked in the order template, keyword, property. For
            // example, DCTemplateNum 0 with KeyTypeNum 42 gives KeywordTable and KeywordTypeID 42.
            // With nothing set and the NoForm flag set, the source falls back to DocumentTemplate.
            if (documentTemplateID != 0L)
            {
                TemplateSource = DocumentCompositionTemplateSource.DocumentTemplate;
                DocumentTemplateID = documentTemplateID;
            }
            else if (keywordTypeID != 0L)
            {
                TemplateSource = DocumentCompositionTemplateSource.KeywordTable;
                KeywordTypeID = keywordTypeID;
            }
            else if (templatePropName != string.Empty)
            {
                TemplateSource = DocumentCompositionTemplateSource.Property;
                TemplatePropName = templatePropName;
            }
            else if (Interactive)
            {
                // Only an interactive action with no stored template falls back to letting the
                // user pick.
                TemplateSource = DocumentCompositionTemplateSource.User;
            }
            else
            {
                TemplateSource = DocumentCompositionTemplateSource.DocumentTemplate;
            }

            long documentTypeID = reader.Get("DocTypeNum", 0L);
            if (documentTypeID != 0L)
            {
                DocumentTypeID = documentTypeID;
            }
            else
            {
                // ensure default value if taskType is 149
                if ((long)internalReader.GetTaskType<ActionType>() == 149L)
                {
                    DocumentTypeID = 0L;
                }
            }

            // Recomputed from the task type on every read, so a row of any other task type reads
            // back as false.
            IsImage = (long)internalReader.GetTaskType<ActionType>() == (long)ActionType.ImageComposeDocument;
            ViewAfterArchiving = reader.Get("ViewAfterArchiving", false);

            // A missing value reads as 0 and is cast straight to DocGenType without a range check.
            MeetingDocumentType = (DocGenType)reader.Get("MeetingDocumentType", 0L);
        }

        /// <summary>
        /// Mirrors ReadOverride; the flags column is written last, after all named values.
        /// </summary>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer
        )
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // The flags start from the fixed value 16 rather than zero, so whatever bits it holds
            // are included on every save, whatever the properties say.
            long flags = 16L;
            flags = FlagUtility.SetFlag(flags, ActionFlags.NoForm, !Interactive);
            flags = FlagUtility.SetFlag(flags, ActionFlags.NewDocumentComposition, !LegacyTemplates);
            flags = FlagUtility.SetFlag(flags, ActionFlags.PreviewDocument, ForcePreview);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseDocumentType, ForceDocType);
            flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, InheritKeywords);
            flags = FlagUtility.SetFlag(flags, ActionFlags.DisableImportDlg, DisableImportDlg);
            flags = FlagUtility.SetFlag(flags, ActionFlags.OverrideTemplate, OverrideTemplate);
            flags = FlagUtility.SetFlag(flags, ActionFlags.Synchronous, Synchronous);

            // set template source settings (backward compatibility)
            switch (TemplateSource)
            {
                case DocumentCompositionTemplateSource.DocumentTemplate:
                    writer.Set("TemplateSource", (long)DocumentCompositionTemplateSource.DocumentTemplate);
                    writer.Set("DCTemplateNum", DocumentTemplateID);
                    break;
                case DocumentCompositionTemplateSource.KeywordTable:
                    writer.Set("TemplateSource", (long)DocumentCompositionTemplateSource.KeywordTable);
                    writer.Set("KeyTypeNum", KeywordTypeID);
                    // The keyword ID goes under both key names, so it is found through either key
                    // that ReadOverride checks, with the newer key carrying the Keyword ID type.
                    writer.Set("KeywordTypeID", IDType.Keyword, KeywordTypeID);
                    break;
                case DocumentCompositionTemplateSource.Property:
                    writer.Set("TemplateSource", (long)DocumentCompositionTemplateSource.Property);
                    // A null property name is stored as an empty string, which ReadOverride treats
                    // as "no property".
                    writer.Set("TemplatePropName", TemplatePropName ?? string.Empty);
                    break;
                // Covers User and any other source value; an interactive action records User, and
                // otherwise the source is written as DocumentTemplate with no DCTemplateNum.
                default:
                    if (Interactive)
                    {
                        writer.Set("TemplateSource", (long)DocumentCompositionTemplateSource.User);
                    }
                    else
                    {
                        writer.Set("TemplateSource", (long)DocumentCompositionTemplateSource.DocumentTemplate);
                    }
                    break;
            }

            if (DocumentTypeID != 0L)
            {
                writer.Set("DocTypeNum", DocumentTypeID);
            }

            // When IsImage is false the task type is left as the writer already has it.
            if (IsImage)
            {
                internalWriter.SetTaskType(ActionType.ImageComposeDocument);
            }

            writer.Set("ViewAfterArchiving", ViewAfterArchiving);

            // The value is written only when it differs from None; when it is None, the
            // MeetingDocumentType key is not written here.
            if (MeetingDocumentType != DocGenType.None)
            {
                writer.Set("MeetingDocumentType", (long)MeetingDocumentType);
            }

            internalWriter.WriteColumn<long>(Schema.action.Columns.FLAGS, flags);
        }

        /// <summary>
        /// Each value is applied only when its key is present, so absent keys leave the current
        /// property values in place and this can overlay a partial configuration.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration
        )
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            bool interactive;
            if (configuration.TryGetValue("Interactive", out interactive))
            {
                Interactive = interactive;
            }

            bool legacyTemplates;
            if (configuration.TryGetValue("LegacyTemplates", out legacyTemplates))
            {
                LegacyTemplates = legacyTemplates;
            }

            bool forcePreview;
            if (configuration.TryGetValue("ForcePreview", out forcePreview))
            {
                ForcePreview = forcePreview;
            }

            bool forceDocType;
            if (configuration.TryGetValue("ForceDocType", out forceDocType))
            {
                ForceDocType = forceDocType;
            }

            bool inheritKeywords;
            if (configuration.TryGetValue("InheritKeywords", out inheritKeywords))
            {
                InheritKeywords = inheritKeywords;
            }

            bool disableImportDlg;
            if (configuration.TryGetValue("DisableImportDlg", out disableImportDlg))
            {
                DisableImportDlg = disableImportDlg;
            }

            bool overrideTemplate;
            if (configuration.TryGetValue("OverrideTemplate", out overrideTemplate))
            {
                OverrideTemplate = overrideTemplate;
            }

            bool synchronous;
            if (configuration.TryGetValue("Synchronous", out synchronous))
            {
                Synchronous = synchronous;
            }

            // TemplateSource is updated before the switch below, so the switch looks up the ID key
            // that matches the new source.
            long templateSource;
            if (configuration.TryGetValue("TemplateSource", out templateSource))
            {
                TemplateSource = (DocumentCompositionTemplateSource)templateSource;
            }

            // Only the ID for the chosen source is read. An unknown or User source reads none and
            // keeps the existing IDs.
            switch (TemplateSource)
            {
                case DocumentCompositionTemplateSource.DocumentTemplate:
                    {
                        IItemID documentTemplateID;
                        if (configuration.TryGetValue("DocumentTemplateID", out documentTemplateID))
                        {
                            DocumentTemplateID = documentTemplateID.ID;
                        }
                        break;
                    }
                case DocumentCompositionTemplateSource.KeywordTable:
                    {
                        IItemID keywordTypeID;
                        if (configuration.TryGetValue("KeywordTypeID", out keywordTypeID))
                        {
                            KeywordTypeID = keywordTypeID.ID;
                        }
                        break;
                    }
                case DocumentCompositionTemplateSource.Property:
                    {
                        string templatePropName;
                        if (configuration.TryGetValue("TemplatePropName", out templatePropName))
                        {
                            TemplatePropName = templatePropName ?? string.Empty;
                        }
                        break;
                    }
            }

            IItemID documentTypeIDValue;
            // An ID marked None is skipped, so the None written for a zero document type by
            // ConvertToStudioTaskConfigurationOverride never overwrites DocumentTypeID.
            if (configuration.TryGetValue("DocumentTypeID", out documentTypeIDValue) && !documentTypeIDValue.IsNone)
            {
                DocumentTypeID = documentTypeIDValue.ID;
            }

            bool isImage;
            if (configuration.TryGetValue("IsImage", out isImage))
            {
                IsImage = isImage;
            }

            bool viewAfterArchiving;
            if (configuration.TryGetValue("ViewAfterArchiving", out viewAfterArchiving))
            {
                ViewAfterArchiving = viewAfterArchiving;
            }

            long meetingDocumentType;
            if (configuration.TryGetValue("MeetingDocumentType", out meetingDocumentType))
            {
                MeetingDocumentType = (DocGenType)meetingDocumentType;
            }
        }

        /// <summary>
        /// Unlike the other overrides, this one also needs ctx, because IDs are wrapped as typed
        /// item IDs through ctx.ItemID.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration
        )
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set("Interactive", Interactive);
            configuration.Set("LegacyTemplates", LegacyTemplates);
            configuration.Set("ForcePreview", ForcePreview);
            configuration.Set("ForceDocType", ForceDocType);
            configuration.Set("InheritKeywords", InheritKeywords);
            configuration.Set("DisableImportDlg", DisableImportDlg);
            configuration.Set("OverrideTemplate", OverrideTemplate);
            configuration.Set("Synchronous", Synchronous);

            // The source is stored as a long, matching how
            // ConvertFromStudioTaskConfigurationOverride reads it back and casts it.
            configuration.Set("TemplateSource", (long)TemplateSource);

            // Only the ID of the active source is exported; for User or any other value no
            // template key is set.
            switch (TemplateSource)
            {
                case DocumentCompositionTemplateSource.DocumentTemplate:
                    configuration.Set("DocumentTemplateID", ctx.ItemID.Create(IDType.DC_Template, DocumentTemplateID));
                    break;
                case DocumentCompositionTemplateSource.KeywordTable:
                    configuration.Set("KeywordTypeID", ctx.ItemID.Create(IDType.Keyword, KeywordTypeID));
                    break;
                case DocumentCompositionTemplateSource.Property:
                    // A null property name is passed through here as is, while
                    // ConvertFromStudioTaskConfigurationOverride turns a null back into an empty
                    // string.
                    configuration.Set("TemplatePropName", TemplatePropName);
                    break;
            }

            // The document type is exported only when ForceDocType is on. A zero ID becomes
            // ItemID.None, so the key is still present but carries no type.
            if (ForceDocType)
            {
                configuration.Set(
                    "DocumentTypeID",
                    DocumentTypeID != 0L ? ctx.ItemID.Create(IDType.DocumentType, DocumentTypeID) : ctx.ItemID.None
                );
            }

            configuration.Set("IsImage", IsImage);
            configuration.Set("ViewAfterArchiving", ViewAfterArchiving);

            // Written in every case, including None, unlike WriteOverride, which writes this value
            // only when it differs from None.
            configuration.Set("MeetingDocumentType", (long)MeetingDocumentType);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing fields for the properties above, written only through SetField in the property
        /// setters.
        /// </summary>
        private bool _interactive;
        private bool _legacyTemplates;
        private bool _forcePreview;
        private bool _forceDocType;
        private bool _inheritKeywords;
        private bool _disableImportDlg;
        private bool _overrideTemplate;
        private bool _synchronous;
        private DocumentCompositionTemplateSource _templateSource;
        private long _documentTemplateId;
        private long _keywordTypeId;
        private string _templatePropName;
        private long _documentTypeId;
        private bool _isImage;
        private bool _viewAfterArchiving;
        private DocGenType _meetingDocumentType;

        #endregion
    }
}
