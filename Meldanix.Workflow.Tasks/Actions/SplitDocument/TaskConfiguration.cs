using System;
using System.Collections.Generic;
using System.Linq;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.SplitDocument
{
    /// <summary>
    /// Serialization manager for the task configuration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Data
        private Boolean _splitPDF;
        private DocumentSplittingStyle _splittingStyle;
        private Boolean _allowModifyKeywords;
        private Boolean _deletingCopiedPagesFromSourceByDefault;
        private Boolean _inheritKeywords;
        private Boolean _inheritOnlySelectedKeywords;
        private IEnumerable<Int64> _inheritSelectedKeywordTypes;
        private Boolean _fillDocumentHandle;
        private Boolean _inheritNotes;
        private Boolean _initWorkflow;

        /// <summary>
        /// Flags used to determine how to split the document.
        /// </summary>
        public enum DocumentSplittingStyle : long
        {
            /// <summary>
            /// Create a new document from the selected pages.
            /// </summary>
            CreateDocFromSelectedPages = 0,

            /// <summary>
            /// Break the document on each page.
            /// </summary>
            BreakDocOnEachPage = 1,

            // The execution's names: a manual split lets the user pick the pages; an automatic one
            // breaks the document on each page.
            Manual = CreateDocFromSelectedPages,
            Automatic = BreakDocOnEachPage
        }


        /// <summary>
        /// The constants to use when writing out the document splitting style.
        /// </summary>
        [Flags]
        public enum SplitDocFlags : long

        {
            /// <summary>
            /// Create a new document from the selected pages.
            /// </summary>
            CreateDocFromSelectedPages = 1,

            /// <summary>
            /// Break the document on each page.
            /// </summary>
            BreakDocOnEachPage = 2,

            /// <summary>
            /// The mask for the document splitting bits.
            /// </summary>
            SplittingStyleMask = (CreateDocFromSelectedPages | BreakDocOnEachPage),

            /// <summary>
            /// Indicates that the new document should inherit all keywords from the original document.
            /// </summary>
            InheritAllKeywords = 256,

            /// <summary>
            /// Indicates that the new document should inherit the selected keywords from the original document.
            /// </summary>
            InheritSelectedKeywords = 512,

            /// <summary>
            /// The mask for the keyword inheritting bits.
            /// </summary>
            KeyInherittingStyleMask = (InheritAllKeywords | InheritSelectedKeywords),

            /// <summary>
            /// Indicates that we should inherit the original's document notes.
            /// </summary>
            InheritNotes = 65536,

            /// <summary>
            /// Indicates that we should initiate workflow.
            /// </summary>
            InitWorkflow = 131072,

            /// <summary>
            /// Indicates that we should show the indexing task so that the user can update keywords.
            /// </summary>
            AllowModifyKeywords = 262144,

            /// <summary>
            /// Indicates that we should inherit the keywords.
            /// </summary>
            InheritKeywords = 524288,

            /// <summary>
            /// Indicates that we should fill the document handle.
            /// </summary>
            FillDocumentHandle = 1048576,

            /// <summary>
            /// Should the copied pages be deleted from the source by default.
            /// </summary>
            DeleteCopiedPageByDefault = 2097152,

            /// <summary>
            /// We should split a PDF into its native pages.
            /// </summary>
            SplitPDF = 16777216,

            /// <summary>
            /// Mask for the SplitPDF bits
            /// </summary>
            SplitRenditionMask = 16777216
        }

        private static class TaskConfigurationConstants
        {
            public const string FlagsProperty = "FlagsProperty";

            public const string InheritSelectedKeywordTypes = "InheritSelectedKeywordTypes";
        }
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

        #region Accessors
        /// <summary>
        /// Whether to split a PDF into its native pages.
        /// </summary>
        public Boolean SplitPDF
        {
            get
            {
                return _splitPDF;
            }
            set
            {
                SetField(ref _splitPDF, value);
            }
        }

        /// <summary>
        /// The document splitting style.
        /// </summary>
        public DocumentSplittingStyle SplittingStyle
        {
            get
            {
                return _splittingStyle;
            }
            set
            {
                SetField(ref _splittingStyle, value);
            }
        }

        /// <summary>
        /// Makes the keywords modifiable upon splitting.
        /// </summary>
        public Boolean AllowModifyKeywords
        {
            get
            {
                return _allowModifyKeywords;
            }
            set
            {
                SetField(ref _allowModifyKeywords, value);
            }
        }

        /// <summary>
        /// Should the copied pages be deleted from the source by default.
        /// </summary>
        public Boolean DeleteCopiedPagesFromSourceByDefault
        {
            get
            {
                return _deletingCopiedPagesFromSourceByDefault;
            }
            set
            {
                SetField(ref _deletingCopiedPagesFromSourceByDefault, value);
            }
        }

        /// <summary>
        /// Keyword inheritance of the original.
        /// </summary>
        public Boolean InheritKeywords
        {
            get
            {
                return _inheritKeywords;
            }
            set
            {
                SetField(ref _inheritKeywords, value);
            }
        }

        /// <summary>
        /// Inherits keywords from the original.
        /// </summary>
        public Boolean InheritOnlySelectedKeywords
        {
            get
            {
                return _inheritOnlySelectedKeywords;
            }
            set
            {
                SetField(ref _inheritOnlySelectedKeywords, value);
            }
        }

        /// <summary>
        /// The list of keywords that should be inherited from the original document.
        /// </summary>
        public IEnumerable<Int64> InheritSelectedKeywordTypes
        {
            get
            {
                return _inheritSelectedKeywordTypes;
            }
            set
            {
                SetField(ref _inheritSelectedKeywordTypes, value);
            }
        }

        /// <summary>
        /// Fill the document handle.
        /// </summary>
        public Boolean FillDocumentHandle
        {
            get
            {
                return _fillDocumentHandle;
            }
            set
            {
                SetField(ref _fillDocumentHandle, value);
            }
        }


        /// <summary>
        /// Inherits the notes from the original.
        /// </summary>
        public Boolean InheritNotes
        {
            get
            {
                return _inheritNotes;
            }
            set
            {
                SetField(ref _inheritNotes, value);
            }
        }

        /// <summary>
        /// Initiates Workflow.
        /// </summary>
        public Boolean InitiateWorkflow
        {
            get
            {
                return _initWorkflow;
            }
            set
            {
                SetField(ref _initWorkflow, value);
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

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The legacy format keeps every option as bits of one "Flags" value; a missing value
            // reads as 0, which turns every option off and selects CreateDocFromSelectedPages.
            Int64 flags = reader.Get("Flags", 0L);

            this.SplitPDF = flags.IsFlagSet(SplitDocFlags.SplitPDF);
            // Only the BreakDocOnEachPage bit decides the style; without it the style is
            // CreateDocFromSelectedPages whether or not that bit is set.
            this.SplittingStyle = (flags.IsFlagSet(SplitDocFlags.BreakDocOnEachPage) ? DocumentSplittingStyle.BreakDocOnEachPage : DocumentSplittingStyle.CreateDocFromSelectedPages);
            this.AllowModifyKeywords = flags.IsFlagSet(SplitDocFlags.AllowModifyKeywords);
            this.DeleteCopiedPagesFromSourceByDefault = flags.IsFlagSet(SplitDocFlags.DeleteCopiedPageByDefault);
            this.InheritKeywords = flags.IsFlagSet(SplitDocFlags.InheritKeywords);
            this.FillDocumentHandle = flags.IsFlagSet(SplitDocFlags.FillDocumentHandle);
            this.InheritNotes = flags.IsFlagSet(SplitDocFlags.InheritNotes);
            this.InitiateWorkflow = flags.IsFlagSet(SplitDocFlags.InitWorkflow);

            // Read without regard to InheritKeywords or the splitting style, so it can be true
            // even when the selection list below is not loaded.
            this.InheritOnlySelectedKeywords = flags.IsFlagSet(SplitDocFlags.InheritSelectedKeywords);

            // The keyword type list is loaded only for this combination; otherwise
            // InheritSelectedKeywordTypes keeps its earlier value, which may be null.
            if ((this.SplittingStyle == DocumentSplittingStyle.BreakDocOnEachPage) && (this.InheritKeywords) && (this.InheritOnlySelectedKeywords))
            {
                this.InheritSelectedKeywordTypes = internalReader.GetTaskxKeywordTypes(true);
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

            // Starts from zero so every bit below is derived from the current properties.
            Int64 flags = 0;

            flags = flags.SetFlag(SplitDocFlags.SplitPDF, this.SplitPDF);
            // Exactly one of the two style bits is set for a defined style, since both compare
            // against the same property.
            flags = flags.SetFlag(SplitDocFlags.BreakDocOnEachPage, this.SplittingStyle == DocumentSplittingStyle.BreakDocOnEachPage);
            flags = flags.SetFlag(SplitDocFlags.CreateDocFromSelectedPages, this.SplittingStyle == DocumentSplittingStyle.CreateDocFromSelectedPages);
            flags = flags.SetFlag(SplitDocFlags.AllowModifyKeywords, this.AllowModifyKeywords);
            flags = flags.SetFlag(SplitDocFlags.DeleteCopiedPageByDefault, this.DeleteCopiedPagesFromSourceByDefault);
            flags = flags.SetFlag(SplitDocFlags.InheritKeywords, this.InheritKeywords);
            flags = flags.SetFlag(SplitDocFlags.FillDocumentHandle, this.FillDocumentHandle);
            flags = flags.SetFlag(SplitDocFlags.InheritNotes, this.InheritNotes);
            flags = flags.SetFlag(SplitDocFlags.InitWorkflow, this.InitiateWorkflow);

            // The inherit style bits are written only while inheriting; otherwise neither
            // InheritAllKeywords nor InheritSelectedKeywords is set.
            if (this.InheritKeywords)
            {
                flags = flags.SetFlag(SplitDocFlags.InheritAllKeywords, !this.InheritOnlySelectedKeywords);
                flags = flags.SetFlag(SplitDocFlags.InheritSelectedKeywords, this.InheritOnlySelectedKeywords);
            }

            // Order matters: this clean-up runs after all bits above are set, so it overrides them
            // for the selected-pages style.
            if ((flags & (Int64)SplitDocFlags.CreateDocFromSelectedPages) != 0)
            {
                // For selected-pages splitting the InheritKeywords flag and both inherit style
                // bits are cleared regardless of the properties.
                flags &= ~(Int64)(SplitDocFlags.InheritKeywords | SplitDocFlags.KeyInherittingStyleMask);
                // Bit 8 is 256, the same value as InheritAllKeywords, so the selected-pages style
                // always stores that bit.
                flags |= (Int64)1 << 8;
            }
            else
            {
                // Bit 18 is 262144, the same value as AllowModifyKeywords, so breaking on each
                // page never stores that option.
                flags &= ~((Int64)1 << 18);
            }

            // Same condition as the read, so the keyword type list is written exactly when the
            // reader will load it back.
            if ((this.SplittingStyle == DocumentSplittingStyle.BreakDocOnEachPage) && this.InheritKeywords && this.InheritOnlySelectedKeywords)
            {
                internalWriter.SetTaskxKeywordTypes(this.InheritSelectedKeywordTypes, true);
            }

            // Written after the list so the flags reflect the final clean-up above.
            writer.Set("Flags", flags);
        }

        /// <summary>
        /// Converts a Studio Task Configuration to our Task configuration.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="configuration">The configuration object to convert information from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The return value is ignored; when FlagsProperty is missing the out value is 0 and
            // every option is cleared.
            Int64 flags;
            configuration.TryGetValue(TaskConfigurationConstants.FlagsProperty, out flags);

            this.SplitPDF = flags.IsFlagSet(SplitDocFlags.SplitPDF);
            this.SplittingStyle = (flags.IsFlagSet(SplitDocFlags.BreakDocOnEachPage) ? DocumentSplittingStyle.BreakDocOnEachPage : DocumentSplittingStyle.CreateDocFromSelectedPages);
            this.AllowModifyKeywords = flags.IsFlagSet(SplitDocFlags.AllowModifyKeywords);
            this.DeleteCopiedPagesFromSourceByDefault = flags.IsFlagSet(SplitDocFlags.DeleteCopiedPageByDefault);

            // Always assigned below, so after this call InheritSelectedKeywordTypes is never null,
            // an empty list when nothing is selected.
            List<Int64> selectedKeywords = new List<Int64>();
            this.InheritKeywords = flags.IsFlagSet(SplitDocFlags.InheritKeywords);
            if (this.InheritKeywords)
            {
                // Left unchanged when InheritKeywords is off, unlike the legacy read which always
                // sets it.
                this.InheritOnlySelectedKeywords = flags.IsFlagSet(SplitDocFlags.InheritSelectedKeywords);
                if (this.InheritOnlySelectedKeywords)
                {
                    IItemID[] tmpArray;
                    // A missing or null array gives an empty selection rather than failing.
                    if ((configuration.TryGetValue(TaskConfigurationConstants.InheritSelectedKeywordTypes, out tmpArray)) && (tmpArray != null))
                    {
                        foreach (IItemID encodedSelectedKeyword in tmpArray)
                        {
                            selectedKeywords.Add(encodedSelectedKeyword.ID);
                        }
                    }
                }
            }

            this.InheritSelectedKeywordTypes = selectedKeywords;

            this.FillDocumentHandle = flags.IsFlagSet(SplitDocFlags.FillDocumentHandle);
            this.InheritNotes = flags.IsFlagSet(SplitDocFlags.InheritNotes);
            this.InitiateWorkflow = flags.IsFlagSet(SplitDocFlags.InitWorkflow);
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

            // Unlike the legacy write, no selected-pages clean-up is applied here, so the studio
            // flags keep the inherit and modify options as set.
            Int64 flags = 0;

            flags = flags.SetFlag(SplitDocFlags.SplitPDF, this.SplitPDF);

            // An undefined style value sets neither style bit, which reads back as
            // CreateDocFromSelectedPages.
            if (this.SplittingStyle == DocumentSplittingStyle.BreakDocOnEachPage)
            {
                flags = flags.SetFlag(SplitDocFlags.BreakDocOnEachPage, true);
            }
            else if (this.SplittingStyle == DocumentSplittingStyle.CreateDocFromSelectedPages)
            {
                flags = flags.SetFlag(SplitDocFlags.CreateDocFromSelectedPages, true);
            }

            flags = flags.SetFlag(SplitDocFlags.AllowModifyKeywords, this.AllowModifyKeywords);

            flags = flags.SetFlag(SplitDocFlags.DeleteCopiedPageByDefault, this.DeleteCopiedPagesFromSourceByDefault);


            flags = flags.SetFlag(SplitDocFlags.InheritKeywords, this.InheritKeywords);
            if (this.InheritKeywords)
            {
                flags = flags.SetFlag(SplitDocFlags.InheritSelectedKeywords, this.InheritOnlySelectedKeywords);
                if (this.InheritOnlySelectedKeywords)
                {
                    // The selected keyword types are stored as item IDs only when selected
                    // inheritance is on; otherwise the key is not written.
                    configuration.Set(TaskConfigurationConstants.InheritSelectedKeywordTypes, ctx.ItemID.Create(IDType.KeywordType, this.InheritSelectedKeywordTypes));
                }
                else
                {
                    flags = flags.SetFlag(SplitDocFlags.InheritAllKeywords, true);
                }
            }

            flags = flags.SetFlag(SplitDocFlags.FillDocumentHandle, this.FillDocumentHandle);
            flags = flags.SetFlag(SplitDocFlags.InheritNotes, this.InheritNotes);
            flags = flags.SetFlag(SplitDocFlags.InitWorkflow, this.InitiateWorkflow);

            configuration.Set(TaskConfigurationConstants.FlagsProperty, flags);
        }
        #endregion
    }
}
