namespace Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation
{
    /// <summary>
    /// Class containing deserialization, serialization, and
    /// the task configuration settings for this type
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region ForAutomaticCodeAnalysis

        private bool _includeDocument;
        private bool _useIndexFile;
        private bool _specifyNetworkLocation;
        private string _defaultDirectory;
        private string _directoryPropertyName;
        private bool _compressContents;
        private string _defaultCompressedFileName;
        private bool _breakProcessingOnFailure;
        private bool _useDocHandle;
        private string _docNameProperty;
        private TaskConfiguration.ExportedFileFormat _fileFormat;
        private bool _extensionUseConstantValue;
        private string _extensionConstantValue;
        private string _extensionPropertyName;
        private bool _specifyPageRange;
        private string _pageRange;
        private bool _exportNoteIcon;
        private bool _exportNoteText;
        private bool _specifyIndexFileName;
        private string _defaultFileName;
        private string _indexFileNameProperty;
        private TaskConfiguration.IndexFileModes _indexFileMode;
        private bool _indexFileCreateOrAppend;
        private long[] _fieldOrder;
        private long[] _fieldOrderTypes;
        private string[] _fieldOrderValues;
        private TaskConfiguration.FieldDelimiterTypes _delimiter;
        private TaskConfiguration.SeparatorTypes _separator;
        private TaskConfiguration.SeparatorTypes _secondarySeparator;
        private string _customSeparator;
        private string _customSecondarySeparator;
        private bool _exportNoteToPDF;

        /// <summary>
        /// Enum indicating possible types of exported files
        /// </summary>
        public enum ExportedFileFormat : long
        {
            Native = 0,
            Tiff = 1,
            Text = 2,
            Custom = 3,
            Pdf = 4,
            OtherFormat = Custom,
            // The export task's names; a property format takes its extension from a property or a
            // constant (the custom format).
            TIFF = Tiff,
            PDF = Pdf,
            Property = Custom
        }

        /// <summary>
        /// Enum indicating possible delimiter types
        /// </summary>
        public enum FieldDelimiterTypes : long
        {
            None = 0,
            SingleQuote = 1,
            DoubleQuote = 2,
            // The export task's names for them.
            Tilde = SingleQuote,
            Quote = DoubleQuote
        }

        /// <summary>
        /// Enum indicating possible index file modes
        /// </summary>
        public enum IndexFileModes : long
        {
            Create = 0,
            Append = 1,
            CreateNew = 2,
            AppendToExisting = Append,
            // The export task's names: appending (creating the index when missing) and writing a
            // new index over an existing one.
            CreateOrAppend = Append,
            Overwrite = Create,
        }

        /// <summary>
        /// Enum indicating possible separator types
        /// </summary>
        public enum SeparatorTypes : long
        {
            Newline = 0,
            Tab = 1,
            Custom = 2,
            None = 3,
            NewLine = Newline,
            // The export task's comma separator; no caller or data gives its number.
            Comma = 4,
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// Export To Network Location task will include the document
        /// to be exported
        /// </summary>
        public bool IncludeDocument
        {
            get => _includeDocument;
            set => SetField(ref _includeDocument, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// Export To Network Location task will include an
        /// index file
        /// </summary>
        public bool UseIndexFile
        {
            get => _useIndexFile;
            set => SetField(ref _useIndexFile, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// Export To Network Location task will export
        /// the document to the location specified by
        /// the <see cref="DefaultDirectory"/>
        /// </summary>
        public bool SpecifyNetworkLocation
        {
            get => _specifyNetworkLocation;
            set => SetField(ref _specifyNetworkLocation, value);
        }

        /// <summary>
        /// Gets or sets the default directory for the
        /// Export To Network Location task
        /// </summary>
        public string DefaultDirectory
        {
            get => _defaultDirectory;
            set => SetField(ref _defaultDirectory, value);
        }

        /// <summary>
        /// Gets or sets the directory property name for the
        /// Export To Network Location task
        /// </summary>
        public string DirectoryPropertyName
        {
            get => _directoryPropertyName;
            set => SetField(ref _directoryPropertyName, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether document
        /// exports should be saved as a zip file
        /// </summary>
        public bool CompressContents
        {
            get => _compressContents;
            set => SetField(ref _compressContents, value);
        }

        /// <summary>
        /// Gets or sets the default compressed file name
        /// </summary>
        public string DefaultCompressedFileName
        {
            get => _defaultCompressedFileName;
            set => SetField(ref _defaultCompressedFileName, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the process
        /// should be halted upon failing to export
        /// </summary>
        public bool BreakProcessingOnFailure
        {
            get => _breakProcessingOnFailure;
            set => SetField(ref _breakProcessingOnFailure, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// output file name should be derived from the dochandle
        /// </summary>
        public bool UseDocHandle
        {
            get => _useDocHandle;
            set => SetField(ref _useDocHandle, value);
        }

        /// <summary>
        /// Gets or sets a property name for the
        /// export file name
        /// </summary>
        public string DocNameProperty
        {
            get => _docNameProperty;
            set => SetField(ref _docNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the file format for exported
        /// documents
        /// </summary>
        public ExportedFileFormat FileFormat
        {
            get => _fileFormat;
            set => SetField(ref _fileFormat, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// the document extension should be determined
        /// by the constant value specified by the
        /// <see cref="ExtensionConstantValue"/>
        /// </summary>
        public bool ExtensionUseConstantValue
        {
            get => _extensionUseConstantValue;
            set => SetField(ref _extensionUseConstantValue, value);
        }

        /// <summary>
        /// Gets or sets the extension which will be appended to
        /// each exported document
        /// </summary>
        public string ExtensionConstantValue
        {
            get => _extensionConstantValue;
            set => SetField(ref _extensionConstantValue, value);
        }

        /// <summary>
        /// Gets or sets the property name indicating the extension
        /// which will be appended to each exported document
        /// </summary>
        public string ExtensionPropertyName
        {
            get => _extensionPropertyName;
            set => SetField(ref _extensionPropertyName, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a page
        /// range should be exported
        /// </summary>
        public bool SpecifyPageRange
        {
            get => _specifyPageRange;
            set => SetField(ref _specifyPageRange, value);
        }

        /// <summary>
        /// Gets or sets the page range which should be exported
        /// </summary>
        public string PageRange
        {
            get => _pageRange;
            set => SetField(ref _pageRange, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether note icons
        /// should be exported
        /// </summary>
        public bool ExportNoteIcon
        {
            get => _exportNoteIcon;
            set => SetField(ref _exportNoteIcon, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// note text should be exported
        /// </summary>
        public bool ExportNoteText
        {
            get => _exportNoteText;
            set => SetField(ref _exportNoteText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// notes should be exported to PDF
        /// </summary>
        public bool ExportNoteToPDF
        {
            get => _exportNoteToPDF;
            set => SetField(ref _exportNoteToPDF, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// index file name should be set by the
        /// <see cref="DefaultFileName"/>
        /// </summary>
        public bool SpecifyIndexFileName
        {
            get => _specifyIndexFileName;
            set => SetField(ref _specifyIndexFileName, value);
        }

        /// <summary>
        /// Gets or sets the default file name of the index file
        /// </summary>
        public string DefaultFileName
        {
            get => _defaultFileName;
            set => SetField(ref _defaultFileName, value);
        }

        /// <summary>
        /// Gets or sets the property name indicating the
        /// name of the index file
        /// </summary>
        public string IndexFileNameProperty
        {
            get => _indexFileNameProperty;
            set => SetField(ref _indexFileNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the index file mode
        /// </summary>
        public IndexFileModes IndexFileMode
        {
            get => _indexFileMode;
            set => SetField(ref _indexFileMode, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a new
        /// index file should be created or if the index
        /// data should be appended to an existing file
        /// </summary>
        public bool IndexFileCreateOrAppend
        {
            get => _indexFileCreateOrAppend;
            set => SetField(ref _indexFileCreateOrAppend, value);
        }

        /// <summary>
        /// Gets or sets the field order
        /// </summary>
        public long[] FieldOrder
        {
            get => _fieldOrder;
            set => SetField(ref _fieldOrder, value);
        }

        /// <summary>
        /// Gets or sets the field order types
        /// </summary>
        public long[] FieldOrderTypes
        {
            get => _fieldOrderTypes;
            set => SetField(ref _fieldOrderTypes, value);
        }

        /// <summary>
        /// Gets or sets an array of values assigned to the
        /// <see cref="FieldOrder"/>
        /// </summary>
        public string[] FieldOrderValues
        {
            get => _fieldOrderValues;
            set => SetField(ref _fieldOrderValues, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="FieldDelimiterTypes"/>
        /// </summary>
        public FieldDelimiterTypes Delimiter
        {
            get => _delimiter;
            set => SetField(ref _delimiter, value);
        }

        /// <summary>
        /// Gets or sets the separator <see cref="SeparatorTypes"/>
        /// </summary>
        public SeparatorTypes Separator
        {
            get => _separator;
            set => SetField(ref _separator, value);
        }

        /// <summary>
        /// Gets or sets the secondary separator <see cref="SeparatorTypes"/>
        /// </summary>
        public SeparatorTypes SecondarySeparator
        {
            get => _secondarySeparator;
            set => SetField(ref _secondarySeparator, value);
        }

        /// <summary>
        /// Gets or sets the custom separator
        /// </summary>
        public string CustomSeparator
        {
            get => _customSeparator;
            set => SetField(ref _customSeparator, value);
        }

        /// <summary>
        /// Gets or sets the custom secondary separator
        /// </summary>
        public string CustomSecondarySeparator
        {
            get => _customSecondarySeparator;
            set => SetField(ref _customSecondarySeparator, value);
        }

        #endregion
        #region Reading

        /// <summary>
        /// Key names under which each setting is stored; the read and write methods share these
        /// strings, so a rename here changes the stored format for both directions.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IncludeDocument = "IncludeDocument";
            public const string UseIndexFile = "UseIndexFile";
            public const string SpecifyNetworkLocation = "SpecifyNetworkLocation";
            public const string DefaultDirectory = "DefaultDirectory";
            public const string DirectoryPropertyName = "DirectoryPropertyName";
            public const string CompressContents = "CompressContents";
            public const string DefaultCompressedFileName = "DefaultCompressedFileName";
            public const string BreakProcessingOnFailure = "BreakProcessingOnFailure";
            public const string UseDocHandle = "UseDocHandle";
            public const string DocNameProperty = "DocNameProperty";
            public const string FileFormat = "FileFormat";
            public const string ExtensionUseConstantValue = "ExtensionUseConstantValue";
            public const string ExtensionPropertyName = "ExtensionPropertyName";
            public const string ExtensionConstantValue = "ExtensionConstantValue";
            public const string SpecifyPageRange = "SpecifyPageRange";
            public const string PageRange = "PageRange";
            public const string ExportNoteIcon = "ExportNoteIcon";
            public const string ExportNoteText = "ExportNoteText";
            public const string SpecifyIndexFileName = "SpecifyIndexFileName";
            public const string DefaultFileName = "DefaultFileName";
            public const string IndexFileNameProperty = "IndexFileNameProperty";
            public const string IndexFileMode = "IndexFileMode";
            public const string IndexFileCreateOrAppend = "IndexFileCreateOrAppend";
            public const string FieldOrder = "FieldOrder";
            public const string FieldOrderTypes = "FieldOrderTypes";
            public const string FieldOrderValues = "FieldOrderValues";
            /// <summary>
            /// The stored keys "Seperator" and "CustomSeperator" are spelled differently from the
            /// property names; changing these strings would stop existing configurations from
            /// loading their separator settings.
            /// </summary>
            public const string Delimiter = "Delimiter";
            public const string Separator = "Seperator";
            public const string CustomSeparator = "CustomSeperator";
            public const string SecondarySeparator = "SecondarySeparator";
            public const string CustomSecondarySeparator = "CustomSecondarySeparator";
            public const string ExportNoteToPdf = "ExportNoteToPdf";
        }

        /// <summary>
        /// Method to deserialize a Studio XML configuration into a task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // A missing key leaves the property at its current value, except where an else branch
            // below supplies a default for older configurations.
            if (reader.TryGetValue(TaskConfigurationConstants.IncludeDocument, out bool includeDocument))
            {
                IncludeDocument = includeDocument;
            }
            if (reader.TryGetValue(TaskConfigurationConstants.UseIndexFile, out bool useIndexFile))
            {
                UseIndexFile = useIndexFile;
            }
            if (reader.TryGetValue(TaskConfigurationConstants.SpecifyNetworkLocation, out bool specifyNetworkLocation))
            {
                SpecifyNetworkLocation = specifyNetworkLocation;
            }
            else
            {
                // for old versions, the default was true
                SpecifyNetworkLocation = true;
            }
            // Only one of the two directory settings is read, chosen by SpecifyNetworkLocation,
            // matching the write side which stores only the active one.
            if (SpecifyNetworkLocation)
            {
                if (reader.TryGetValue(TaskConfigurationConstants.DefaultDirectory, out string defaultDirectory))
                {
                    DefaultDirectory = defaultDirectory;
                }
            }
            else
            {
                if (reader.TryGetValue(TaskConfigurationConstants.DirectoryPropertyName, out string directoryPropertyName))
                {
                    DirectoryPropertyName = directoryPropertyName;
                }
            }
            if (reader.TryGetValue(TaskConfigurationConstants.CompressContents, out bool compressContents))
            {
                CompressContents = compressContents;
            }
            // The local compressContents is false when the key is absent, so the file name is only
            // read when compression was explicitly stored as true.
            if (compressContents && reader.TryGetValue(TaskConfigurationConstants.DefaultCompressedFileName, out string defaultCompressedFileName))
            {
                DefaultCompressedFileName = defaultCompressedFileName;
            }
            if (reader.TryGetValue(TaskConfigurationConstants.BreakProcessingOnFailure, out bool breakProcessingOnFailure))
            {
                BreakProcessingOnFailure = breakProcessingOnFailure;
            }

            // This tests the local includeDocument, not the property, so an absent IncludeDocument
            // key skips every document setting even if the property was already true.
            if (includeDocument)
            {
                if (reader.TryGetValue(TaskConfigurationConstants.UseDocHandle, out bool useDocHandle))
                {
                    UseDocHandle = useDocHandle;
                }
                else
                {
                    // for old versions the default was true
                    UseDocHandle = true;
                }
                // The property is tested here, so when UseDocHandle defaulted to true the document
                // name property is never read.
                if (!UseDocHandle && reader.TryGetValue(TaskConfigurationConstants.DocNameProperty, out string docNameProperty))
                {
                    DocNameProperty = docNameProperty;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.FileFormat, out long fileFormat))
                {
                    // The stored long is cast without a range check, so an unknown number becomes
                    // an enum value with no named member.
                    FileFormat = (ExportedFileFormat)fileFormat;
                }
                else
                {
                    // for old versions the default was native
                    FileFormat = ExportedFileFormat.Native;
                }
                if (FileFormat == ExportedFileFormat.Custom)
                {
                    if (reader.TryGetValue(TaskConfigurationConstants.ExtensionUseConstantValue, out bool extensionUseConstantValue))
                    {
                        ExtensionUseConstantValue = extensionUseConstantValue;
                    }
                    // The local is false when the key is missing, so the property-name branch is
                    // taken by default.
                    if (extensionUseConstantValue)
                    {
                        if (reader.TryGetValue(TaskConfigurationConstants.ExtensionConstantValue, out string extensionConstantValue))
                        {
                            ExtensionConstantValue = extensionConstantValue;
                        }
                    }
                    else
                    {
                        if (reader.TryGetValue(TaskConfigurationConstants.ExtensionPropertyName, out string extensionPropertyName))
                        {
                            ExtensionPropertyName = extensionPropertyName;
                        }
                    }
                }
                if (reader.TryGetValue(TaskConfigurationConstants.SpecifyPageRange, out bool specifyPageRange))
                {
                    SpecifyPageRange = specifyPageRange;
                }
                if (specifyPageRange && reader.TryGetValue(TaskConfigurationConstants.PageRange, out string pageRange))
                {
                    PageRange = pageRange;
                }

                bool exportNoteIcon = false;
                if (reader.TryGetValue(TaskConfigurationConstants.ExportNoteIcon, out exportNoteIcon))
                {
                    ExportNoteIcon = exportNoteIcon;
                }
                bool exportNoteText = false;
                if (reader.TryGetValue(TaskConfigurationConstants.ExportNoteText, out exportNoteText))
                {
                    ExportNoteText = exportNoteText;
                }

                bool exportNoteAsPDF = false;
                if (reader.TryGetValue(TaskConfigurationConstants.ExportNoteToPdf, out exportNoteAsPDF))
                {
                    ExportNoteToPDF = exportNoteAsPDF;
                }
            }

            if (useIndexFile)
            {
                // The initial true is overwritten by TryGetValue, so the else branch is what
                // supplies the true default when the key is absent.
                bool specifyIndexFileName = true;
                if (reader.TryGetValue(TaskConfigurationConstants.SpecifyIndexFileName, out specifyIndexFileName))
                {
                    SpecifyIndexFileName = specifyIndexFileName;
                }
                else
                {
                    SpecifyIndexFileName = true;
                }
                if (SpecifyIndexFileName)
                {
                    if (reader.TryGetValue(TaskConfigurationConstants.DefaultFileName, out string defaultFileName))
                    {
                        DefaultFileName = defaultFileName;
                    }
                }
                else
                {
                    if (reader.TryGetValue(TaskConfigurationConstants.IndexFileNameProperty, out string indexFileNameProperty))
                    {
                        IndexFileNameProperty = indexFileNameProperty;
                    }
                }
                if (reader.TryGetValue(TaskConfigurationConstants.IndexFileMode, out long indexFileMode))
                {
                    IndexFileMode = (IndexFileModes)indexFileMode;
                }
                else
                {
                    // for old versions the default is create
                    IndexFileMode = IndexFileModes.Create;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.IndexFileCreateOrAppend, out bool indexFileCreateOrAppend))
                {
                    IndexFileCreateOrAppend = indexFileCreateOrAppend;
                }
                else
                {
                    // An absent key resets this to false rather than keeping the current value.
                    IndexFileCreateOrAppend = false;
                }
                // The three field order arrays are read independently, so their lengths are not
                // checked against each other here.
                if (reader.TryGetValue(TaskConfigurationConstants.FieldOrderTypes, out long[] fieldOrderTypes))
                {
                    FieldOrderTypes = fieldOrderTypes;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.FieldOrderValues, out string[] fieldOrderValues))
                {
                    FieldOrderValues = fieldOrderValues;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.FieldOrder, out long[] fieldOrder))
                {
                    FieldOrder = fieldOrder;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.Delimiter, out long delimiter))
                {
                    Delimiter = (FieldDelimiterTypes)delimiter;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.Separator, out long separator))
                {
                    Separator = (SeparatorTypes)separator;
                }
                else
                {
                    // for old versions the default is newline
                    Separator = SeparatorTypes.Newline;
                }
                // The local separator is zero, which is Newline, when the key is absent, so the
                // custom text is skipped in that case.
                if (separator == (long)SeparatorTypes.Custom && reader.TryGetValue(TaskConfigurationConstants.CustomSeparator, out string customSeparator))
                {
                    CustomSeparator = customSeparator;
                }
                if (reader.TryGetValue(TaskConfigurationConstants.SecondarySeparator, out long secondarySeparator))
                {
                    SecondarySeparator = (SeparatorTypes)secondarySeparator;
                }
                else
                {
                    // for old versions the default is none
                    SecondarySeparator = SeparatorTypes.None;
                }
                // As with the primary separator, an absent key leaves the local at zero, so the
                // custom secondary text is skipped.
                if (secondarySeparator == (long)SeparatorTypes.Custom && reader.TryGetValue(TaskConfigurationConstants.CustomSecondarySeparator, out string customSecondarySeparator))
                {
                    CustomSecondarySeparator = customSecondarySeparator;
                }
            }
        }

        #endregion
        #region Writing

        /// <summary>
        /// Method to serialize the task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="writer">The writer</param>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            // Every flag that selects a branch is always written, while text values are written
            // only when not null or whitespace, so reading a blank value back leaves the property
            // as it was.
            Shared.Guard.VerifyArgumentNotNull(writer, "writer");

            writer.Set(TaskConfigurationConstants.IncludeDocument, IncludeDocument);
            writer.Set(TaskConfigurationConstants.UseIndexFile, UseIndexFile);
            writer.Set(TaskConfigurationConstants.SpecifyNetworkLocation, SpecifyNetworkLocation);
            if (SpecifyNetworkLocation)
            {
                if (!string.IsNullOrWhiteSpace(DefaultDirectory))
                {
                    writer.Set(TaskConfigurationConstants.DefaultDirectory, DefaultDirectory);
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DirectoryPropertyName))
                {
                    writer.Set(TaskConfigurationConstants.DirectoryPropertyName, DirectoryPropertyName);
                }
            }
            writer.Set(TaskConfigurationConstants.CompressContents, CompressContents);
            if (CompressContents && !string.IsNullOrWhiteSpace(DefaultCompressedFileName))
            {
                writer.Set(TaskConfigurationConstants.DefaultCompressedFileName, DefaultCompressedFileName);
            }
            writer.Set(TaskConfigurationConstants.BreakProcessingOnFailure, BreakProcessingOnFailure);

            // Document settings are written only when IncludeDocument is true, mirroring the read
            // side so unused settings are not stored.
            if (IncludeDocument)
            {
                writer.Set(TaskConfigurationConstants.UseDocHandle, UseDocHandle);
                if (!UseDocHandle && !string.IsNullOrWhiteSpace(DocNameProperty))
                {
                    writer.Set(TaskConfigurationConstants.DocNameProperty, DocNameProperty);
                }
                writer.Set(TaskConfigurationConstants.FileFormat, (long)FileFormat);
                if (FileFormat == ExportedFileFormat.Custom)
                {
                    writer.Set(TaskConfigurationConstants.ExtensionUseConstantValue, ExtensionUseConstantValue);
                    if (ExtensionUseConstantValue)
                    {
                        if (!string.IsNullOrWhiteSpace(ExtensionConstantValue))
                        {
                            writer.Set(TaskConfigurationConstants.ExtensionConstantValue, ExtensionConstantValue);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(ExtensionPropertyName))
                        {
                            writer.Set(TaskConfigurationConstants.ExtensionPropertyName, ExtensionPropertyName);
                        }
                    }
                }
                writer.Set(TaskConfigurationConstants.SpecifyPageRange, SpecifyPageRange);
                if (SpecifyPageRange && !string.IsNullOrWhiteSpace(PageRange))
                {
                    writer.Set(TaskConfigurationConstants.PageRange, PageRange);
                }

                writer.Set(TaskConfigurationConstants.ExportNoteIcon, ExportNoteIcon);
                writer.Set(TaskConfigurationConstants.ExportNoteText, ExportNoteText);
                writer.Set(TaskConfigurationConstants.ExportNoteToPdf, ExportNoteToPDF);

            }

            if (UseIndexFile)
            {
                writer.Set(TaskConfigurationConstants.SpecifyIndexFileName, SpecifyIndexFileName);
                if (SpecifyIndexFileName)
                {
                    if (!string.IsNullOrWhiteSpace(DefaultFileName))
                    {
                        writer.Set(TaskConfigurationConstants.DefaultFileName, DefaultFileName);
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(IndexFileNameProperty))
                    {
                        writer.Set(TaskConfigurationConstants.IndexFileNameProperty, IndexFileNameProperty);
                    }
                }
                writer.Set(TaskConfigurationConstants.IndexFileMode, (long)IndexFileMode);
                writer.Set(TaskConfigurationConstants.IndexFileCreateOrAppend, IndexFileCreateOrAppend);
                // Null arrays are written as empty arrays so the index file keys are always
                // present when UseIndexFile is true.
                writer.Set(TaskConfigurationConstants.FieldOrderTypes, FieldOrderTypes ?? new long[0]);
                writer.Set(TaskConfigurationConstants.FieldOrderValues, FieldOrderValues ?? new string[0]);
                writer.Set(TaskConfigurationConstants.FieldOrder, FieldOrder ?? new long[0]);
                writer.Set(TaskConfigurationConstants.Delimiter, (long)Delimiter);
                writer.Set(TaskConfigurationConstants.Separator, (long)Separator);
                if (Separator == SeparatorTypes.Custom && !string.IsNullOrWhiteSpace(CustomSeparator))
                {
                    writer.Set(TaskConfigurationConstants.CustomSeparator, CustomSeparator);
                }
                writer.Set(TaskConfigurationConstants.SecondarySeparator, (long)SecondarySeparator);
                if (SecondarySeparator == SeparatorTypes.Custom && !string.IsNullOrWhiteSpace(CustomSecondarySeparator))
                {
                    writer.Set(TaskConfigurationConstants.CustomSecondarySeparator, CustomSecondarySeparator);
                }
            }
        }

        #endregion
    }
}
