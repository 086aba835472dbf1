/*
 * Holds the settings of a task that produces a PDF or TIFF file and moves them between two stored
 * forms. ReadOverride and WriteOverride keep the options in one bit field under the key "Flags".
 * Beside it they keep a DPI value, a break-on-failure value, a document-type column and a
 * keyword-type list. The studio conversions instead use the keys in TaskConfigurationConstants,
 * with the bit field under "FlagsProperty" and the document and keyword types passed as item IDs.
 * Both pairs decode the same CreatePdfTiffFileFlags bits into the properties, and every setter
 * goes through SetField of the base class.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Convert = System.Convert;
using FenteLor;
using System;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile
{
    /// <summary>
    ///     Represents the configuration of the Create PDF/TIFF File task.
    /// </summary>
    public class TaskConfiguration
        : TaskConfigurationBase
    {
        #region Fields
        /// <summary>
        /// Its default of zero is RG_PDF, so a new configuration targets PDF until a read or
        /// conversion sets TIFF.
        /// </summary>
        private PdfTiffGenerationTargetFileType _targetFileType;
        private bool _isColorKept;
        private int _dpi;
        private bool _isSavedAsNewDocument;
        private long _docTypeID;
        private bool _areKeywordInherited;
        private bool _areOnlySelectedKeywordsInherited;
        /// <summary>
        /// Keyword type IDs. Reads fill this only when keywords are inherited, so it can stay null;
        /// WriteOverride then writes it as an empty sequence.
        /// </summary>
        private IEnumerable<long> _inheritSelectedKeywordTypes;
        private bool _areNotesInherited;
        private bool _isWorkflowInitiated;
        private bool _breakProcessingOnFailure;
        #endregion // Fields

        #region Property keys
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string FlagPropertyKey = TaskConfigurationConstants.FlagsProperty;
        public const string DPIPropertyKey = TaskConfigurationConstants.DPI;
        public const string DocumentTypePropertyKey = TaskConfigurationConstants.DocumentType;
        public const string InheritSelectedKeywordTypesPropertyKey = TaskConfigurationConstants.InheritSelectedKeywordTypes;
        public const string BreakProcessingOnFailurePropertyKey = TaskConfigurationConstants.BreakProcessingOnFailure;
        #endregion // Property keys

        #region Constructor

        public TaskConfiguration()
        {}

        #endregion

        #region Properties

        /// <summary>
        /// ReadOverride and the studio conversion choose TIFF only from the CreateTiffFile bit. Any
        /// value without that bit, zero included, becomes RG_PDF.
        /// </summary>
        public PdfTiffGenerationTargetFileType TargetFileType
        {
            get
            {
                return _targetFileType;
            }
            set
                => SetField(ref _targetFileType, value);
        }

        public bool IsColorKept
        {
            get
            {
                return _isColorKept;
            }
            set
                => SetField(ref _isColorKept, value);
        }

        /// <summary>
        /// Zero counts as unset: ReadOverride and WriteOverride both use 300 in its place.
        /// </summary>
        public int DPI
        {
            get
            {
                return _dpi;
            }
            set
                => SetField(ref _dpi, value);
        }

        public bool IsSavedAsNewDocument
        {
            get
            {
                return _isSavedAsNewDocument;
            }
            set
                => SetField(ref _isSavedAsNewDocument, value);
        }

        /// <summary>
        /// Read and written only for output saved as a new document, and only when above zero.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return _docTypeID;
            }
            set
                => SetField(ref _docTypeID, value);
        }

        public bool AreKeywordsInherited
        {
            get
            {
                return _areKeywordInherited;
            }
            set
                => SetField(ref _areKeywordInherited, value);
        }

        /// <summary>
        /// The studio conversions read and write this only when AreKeywordsInherited is true.
        /// </summary>
        public bool AreOnlySelectedKeywordsInherited
        {
            get
            {
                return _areOnlySelectedKeywordsInherited;
            }
            set
                => SetField(ref _areOnlySelectedKeywordsInherited, value);
        }

        public IEnumerable<long> InheritSelectedKeywordTypes
        {
            get
            {
                return _inheritSelectedKeywordTypes;
            }
            set
                => SetField(ref _inheritSelectedKeywordTypes, value);
        }

        public bool AreNotesInherited
        {
            get
            {
                return _areNotesInherited;
            }
            set
                => SetField(ref _areNotesInherited, value);
        }

        public bool IsWorkflowInitiated
        {
            get
            {
                return _isWorkflowInitiated;
            }
            set
                => SetField(ref _isWorkflowInitiated, value);
        }

        public bool BreakProcessingOnFailure
        {
            get
            {
                return _breakProcessingOnFailure;
            }
            set
                => SetField(ref _breakProcessingOnFailure, value);

        }
        #endregion // Properties

        #region ConfigurationBase Implementation
        /// <summary>
        /// When the "Flags" value exists, each flag property is taken from its bit; when it is
        /// missing, those properties keep their current values. DPI always gets a value. The
        /// document type and keyword types come from the internal reader only for output saved as a
        /// new document.
        /// </summary>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // The internal reader gives the column and keyword-type access that the new-document
            // branch below needs.
            ITaskTypeConfigurationInternalReader internalReader =
                GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            long flagsPropertyVal;
            if (reader.TryGetValue("Flags", out flagsPropertyVal))
            {
                // The CreatePdfFile bit is not consulted. For example, 0x4000002 gives RG_TIFF
                // with color kept, while 0x01 and 0 both give RG_PDF.
                if (FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.CreateTiffFile))
                {
                    TargetFileType =
                        PdfTiffGenerationTargetFileType.RG_TIFF;
                }
                else
                {
                    TargetFileType =
                        PdfTiffGenerationTargetFileType.RG_PDF;
                }

                IsColorKept =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.KeepColor);

                IsSavedAsNewDocument =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.SaveAsNewDoc);

                AreKeywordsInherited =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InheritKeys);

                AreOnlySelectedKeywordsInherited =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InheritSelectedKeys);

                AreNotesInherited =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InheritNotes);

                IsWorkflowInitiated =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InitWF);
            }

            long dpiVal;
            // A missing value and a stored zero both give 300, while a stored 600 gives 600. The
            // long is narrowed to int with a plain cast.
            if (reader.TryGetValue(TaskConfigurationConstants.DPI, out dpiVal)
                && (dpiVal != 0))
            {
                this.DPI = (int)dpiVal;
            }
            else
            {
                this.DPI = 300;
            }

            bool isBreakProcessingOnFailure;
            // Without this value, BreakProcessingOnFailure keeps what it held before the read.
            if (reader.TryGetValue(TaskConfigurationConstants.BreakProcessingOnFailure, out isBreakProcessingOnFailure))
            {
                this.BreakProcessingOnFailure = isBreakProcessingOnFailure;
            }

            // This step must come after the flag block, because it tests IsSavedAsNewDocument and
            // AreKeywordsInherited as just decoded, or as they stood if "Flags" was missing.
            if (IsSavedAsNewDocument)
            {
                long docTypeID =
                    internalReader.ReadColumn<long>(Schema.action.Columns.ITEMTYPENUM);
                // A column value of zero or below leaves DocumentTypeID unchanged.
                if (docTypeID > 0)
                {
                    DocumentTypeID = docTypeID; ;
                }

                if (AreKeywordsInherited)
                {
                    // ToArray copies the returned sequence into an array, so the property holds a
                    // fixed snapshot and not a deferred query over the reader.
                    InheritSelectedKeywordTypes =
                        internalReader.GetTaskxKeywordTypes(true).ToArray();
                }
            }
        }

        /// <summary>
        /// Builds the bit field from zero, then writes it with DPI and the break-on-failure value.
        /// For new-document output it also writes the document-type column and the keyword-type
        /// list. Example: TIFF, color kept, saved as a new document and keywords inherited, with
        /// every other option off, gives 0x02 | 0x4000000 | 0x200 | 0x10000 = 0x4010202.
        /// </summary>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            long flagsVal = 0;
            // The PDF and TIFF bits each follow an equality test on TargetFileType, so only the
            // bit of the chosen target is asked for.
            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.CreatePdfFile,
                this.TargetFileType ==
                    PdfTiffGenerationTargetFileType.RG_PDF);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.CreateTiffFile,
                this.TargetFileType ==
                    PdfTiffGenerationTargetFileType.RG_TIFF);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.KeepColor,
                this.IsColorKept);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.SaveAsNewDoc,
                this.IsSavedAsNewDocument);

            // Written from the negation of IsSavedAsNewDocument, so the field records a rendition
            // whenever no new document is made.
            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.SaveAsRendition,
                !this.IsSavedAsNewDocument);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.InheritKeys,
                this.AreKeywordsInherited);

            // Written even when AreKeywordsInherited is false, just as ReadOverride reads it
            // without that condition.
            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.InheritSelectedKeys,
                this.AreOnlySelectedKeywordsInherited);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.InheritNotes,
                this.AreNotesInherited);

            flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.InitWF,
                this.IsWorkflowInitiated);

            // Stored under the literal key "Flags", the key ReadOverride reads, and not under the
            // "FlagsProperty" key the studio conversions use.
            writer.Set("Flags", flagsVal);

            // A DPI of zero is stored as 300, matching the fallback in ReadOverride. Any other
            // value, negative ones included, is stored unchanged.
            writer.Set(TaskConfigurationConstants.DPI, this.DPI == 0 ? 300L : this.DPI);

            writer.Set(TaskConfigurationConstants.BreakProcessingOnFailure, this.BreakProcessingOnFailure);

            // Write the document target type
            if (IsSavedAsNewDocument)
            {
                // An ID of zero or below writes no column, so the stored document type stays as it
                // was.
                if (DocumentTypeID > 0)
                {
                    internalWriter.WriteColumn(
                        Schema.action.Columns.ITEMTYPENUM, DocumentTypeID);
                }

                // Write whether to inherit keywords
                flagsVal = FlagUtility.SetFlag(
                flagsVal,
                CreatePdfTiffFileFlags.InheritSelectedKeys,
                this.AreKeywordsInherited);

                // A null keyword list is passed as an empty sequence.
                if (AreKeywordsInherited)
                {
                    internalWriter.SetTaskxKeywordTypes(
                        InheritSelectedKeywordTypes ?? Enumerable.Empty<long>(), true);
                }
            }
        }

        /// <summary>
        /// Reads the bit field and DPI without checking whether their keys exist, so each takes
        /// whatever TryGetValue leaves in its out variable. The document type and the selected
        /// keyword types are applied only when present and non-null.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long flagsPropertyVal;
            configuration.TryGetValue(
                TaskConfigurationConstants.FlagsProperty,
                out flagsPropertyVal);

            if (FlagUtility.IsFlagSet(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.CreateTiffFile))
            {
                TargetFileType =
                    PdfTiffGenerationTargetFileType.RG_TIFF;
            }
            else
            {
                TargetFileType =
                    PdfTiffGenerationTargetFileType.RG_PDF;
            }

            IsColorKept =
                FlagUtility.IsFlagSet(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.KeepColor);

            long dpiVal;
            configuration.TryGetValue(
                TaskConfigurationConstants.DPI,
                out dpiVal);

            // Convert.ToInt32 throws an OverflowException for a value outside the int range. No
            // 300 fallback is applied here, so a zero stays zero.
            DPI = Convert.ToInt32(dpiVal);

            IsSavedAsNewDocument =
                FlagUtility.IsFlagSet(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.SaveAsNewDoc);

            IItemID docType;
            if (configuration.TryGetValue(
                    TaskConfigurationConstants.DocumentType,
                    out docType)
                && (docType != null))
            {
                // The item ID is stored as its numeric ID. A missing or null document type keeps
                // the earlier DocumentTypeID.
                DocumentTypeID = docType.ID;
            }

            AreKeywordsInherited =                FlagUtility.IsFlagSet(              flagsPropertyVal,
                CreatePdfTiffFileFlags.InheritKeys);
            // When keywords are not inherited, AreOnlySelectedKeywordsInherited and
            // InheritSelectedKeywordTypes keep the values they had.
            if (AreKeywordsInherited)
            {
                AreOnlySelectedKeywordsInherited =
                    FlagUtility.IsFlagSet(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InheritSelectedKeys);

                IItemID[] inheritSelectedKeywordTypes;
                if (AreOnlySelectedKeywordsInherited &&
                    configuration.TryGetValue(
                        TaskConfigurationConstants.InheritSelectedKeywordTypes,
                        out inheritSelectedKeywordTypes)
                     && (inheritSelectedKeywordTypes != null))
                {
                    // Each item ID is reduced to its numeric ID, and the results are copied into
                    // an array.
                    InheritSelectedKeywordTypes = inheritSelectedKeywordTypes.Select(o => o.ID).ToArray();
                }
            }

            AreNotesInherited =
                FlagUtility.IsFlagSet(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.InheritNotes);

            IsWorkflowInitiated =
                FlagUtility.IsFlagSet(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.InitWF);

            bool defaultVal = true;
            configuration.TryGetValue(TaskConfigurationConstants.BreakProcessingOnFailure,out defaultVal);
            this.BreakProcessingOnFailure = defaultVal;   
        }

        /// <summary>
        /// Builds the studio bit field from zero and sets DPI, document type, keyword types and
        /// break-on-failure as separate keys. The bit field is written last, once every bit is in.
        /// Unlike WriteOverride, it marks inheriting all keywords with InheritAllKeys. For example,
        /// a PDF saved as a rendition that inherits all keywords gives 0x01 | 0x100 | 0x10000 |
        /// 0x1000000 = 0x1010101.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long flagsPropertyVal = 0;

            // Any target other than RG_TIFF sets the PDF bit.
            if (TargetFileType ==
                PdfTiffGenerationTargetFileType.RG_TIFF)
            {
                flagsPropertyVal = FlagUtility.SetFlag(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.CreateTiffFile,
                    true);
            }
            else
            {
                flagsPropertyVal = FlagUtility.SetFlag(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.CreatePdfFile,
                    true);
            }

            flagsPropertyVal = FlagUtility.SetFlag(
                flagsPropertyVal,
                CreatePdfTiffFileFlags.KeepColor,
                IsColorKept);

            // DPI is written as a long, without the zero-to-300 substitution that WriteOverride
            // applies.
            configuration.Set(
                TaskConfigurationConstants.DPI,
                (long)DPI);

            if (IsSavedAsNewDocument)
            {
                flagsPropertyVal = FlagUtility.SetFlag(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.SaveAsNewDoc,
                    true);

                // The document type is wrapped as a DocumentType item ID through the context's
                // factory, which is why ctx is checked above.
                configuration.Set(
                    TaskConfigurationConstants.DocumentType,
                    ctx.ItemID.Create(IDType.DocumentType, DocumentTypeID));
            }
            else // Save as a rendition
            {
                flagsPropertyVal = FlagUtility.SetFlag(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.SaveAsRendition,
                    true);
            }

            flagsPropertyVal = FlagUtility.SetFlag(
                flagsPropertyVal,
                CreatePdfTiffFileFlags.InheritKeys,
                AreKeywordsInherited);

            // When keywords are inherited, either the selected keyword types are published under
            // their own key or InheritAllKeys is set.
            if (AreKeywordsInherited)
            {
                flagsPropertyVal = FlagUtility.SetFlag(
                    flagsPropertyVal,
                    CreatePdfTiffFileFlags.InheritSelectedKeys,
                    AreOnlySelectedKeywordsInherited);

               if (AreOnlySelectedKeywordsInherited)
               {
                    configuration.Set(
                        TaskConfigurationConstants.InheritSelectedKeywordTypes,
                        ctx.ItemID.Create(IDType.KeywordType, InheritSelectedKeywordTypes));
                }
                else
                {
                    flagsPropertyVal = FlagUtility.SetFlag(
                        flagsPropertyVal,
                        CreatePdfTiffFileFlags.InheritAllKeys,
                        true);
                }
            }

            flagsPropertyVal = FlagUtility.SetFlag(
                flagsPropertyVal,
                CreatePdfTiffFileFlags.InheritNotes,
                AreNotesInherited);

            flagsPropertyVal = FlagUtility.SetFlag(
                flagsPropertyVal,
                CreatePdfTiffFileFlags.InitWF,
                IsWorkflowInitiated);

            configuration.Set(TaskConfigurationConstants.BreakProcessingOnFailure,BreakProcessingOnFailure);

            configuration.Set(
                TaskConfigurationConstants.FlagsProperty,
                flagsPropertyVal);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Bit values of the stored flag field. The later names are aliases with the same values as
        /// the earlier ones, so each pair names one bit; for example, InitiateWorkflow and InitWF
        /// are both 0x40000.
        /// </summary>
        [Flags]
        public enum CreatePdfTiffFileFlags
            : long
        {
            CreatePdfFile = 0x01,
            CreateTiffFile = 0x02,
            SaveAsRendition = 0x100,
            SaveAsNewDoc = 0x200,
            InheritKeys = 0x10000,
            InheritNotes = 0x20000,
            InitWF = 0x40000,
            InheritAllKeys = 0x1000000,
            InheritSelectedKeys = 0x2000000,
            KeepColor = 0x4000000,
            CreateTiffAsRenditionOfActiveDocument = SaveAsRendition,
            CreateTiffAsNewDocument = SaveAsNewDoc,
            InheritAllKeywords = InheritAllKeys,
            InheritSelectedKeywords = InheritSelectedKeys,
            InitiateWorkflow = InitWF,
            Color = KeepColor,
        }

        /// <summary>
        /// GeneratePDF shares RG_PDF's value of zero, so the two names compare equal.
        /// </summary>
        public enum PdfTiffGenerationTargetFileType
        {
            RG_PDF = 0,
            RG_TIFF = 1,
            // The execution's name of the PDF target.
            GeneratePDF = RG_PDF
        }

        /// <summary>
        /// The string keys of the studio configuration, copied by the public key constants above.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string FlagsProperty = "FlagsProperty";

            public const string DPI = "DPI";

            public const string DocumentType = "DocumentType";

            public const string InheritSelectedKeywordTypes = "InheritSelectedKeywordTypes";
            public const string BreakProcessingOnFailure = "BreakProcessingOnFailure";
        }
        #endregion
    }
}
