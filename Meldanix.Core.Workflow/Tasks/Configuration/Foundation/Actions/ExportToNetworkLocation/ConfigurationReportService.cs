/*
 * Turns a stored export task configuration into the ordered list of report entries shown for it.
 * Each setting is read by key from args.Configuration, and each label is localized through
 * Strings.GetString. GetSettingItems first yields top-level entries for the export mode, the
 * network location, compression and failure handling. It then yields an optional document section
 * and an optional index-file section, each built up fully before it is yielded. The
 * IncludeDocument and UseIndexFile flags read at the start gate both sections further down.
 * Because the method uses yield return, the configuration is read only as the caller enumerates
 * the result.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
    /// <summary>
    /// ConfigurationReportService for Export To Network Location Task
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// These are the FileFormat values the report distinguishes. Every branch below compares
        /// against them exactly, so a stored value outside these four gets an empty format label,
        /// no extension rows and the no-notes row.
        /// </summary>
        private const long NativeFileFormat = 0L;
        private const long UniversalConversionFileFormat = 1L;
        private const long CustomExtensionFileFormat = 3L;
        private const long PdfFileFormat = 4L;

        /// <summary>
        /// Constructs a new Configuration Report Service with the provided ConfigurationModule
        /// </summary>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module,taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // Both flags feed two decisions: the export-mode label here and, later, whether the
            // document and index-file sections are produced. For example, IncludeDocument true
            // with UseIndexFile false reports document only and yields just the document section.
            args.Configuration.TryGetValue("IncludeDocument", out bool includeDoc);
            args.Configuration.TryGetValue("UseIndexFile", out bool useIndexFile);
            // The index flag is tested before the document flag is consulted on its own, so
            // index-only is chosen whenever the document flag is off and the index flag is on.
            // Every other combination falls to the document-only label.
            if (includeDoc && useIndexFile)
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_EXPORT"), Strings.GetString("STR_DOCUMENT_AND_INDEX_FILE"));
            else if (useIndexFile)
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_EXPORT"), Strings.GetString("STR_INDEX_FILE_ONLY"));
            else
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_EXPORT"), Strings.GetString("STR_DOCUMENT_ONLY"));

            // Unlike the plain flags, a missing SpecifyNetworkLocation key counts as true. A
            // configuration without it therefore shows the fixed DefaultDirectory rather than the
            // property-based location.
            if (!args.Configuration.TryGetValue("SpecifyNetworkLocation", out bool showNetwork))
                showNetwork = true;

            if (showNetwork)
            {
                args.Configuration.TryGetValue("DefaultDirectory", out string network);
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_SPECIFY_NETWORK_LOCATION"), network);
            }
            else
            {
                args.Configuration.TryGetValue("DirectoryPropertyName", out string networkprop);
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_NETWORK_LOCATION_FROM_PROPERTY"), networkprop);
            }

            // Compression is always reported as a checkbox, and the file name row follows only
            // when compression is on.
            args.Configuration.TryGetValue("CompressContents", out bool compressContents);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_COMPRESS_CONTENTS"), compressContents);
            if (compressContents)
            {
                args.Configuration.TryGetValue("DefaultCompressedFileName", out string compressedFileName);
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_COMPRESSED_FILE_NAME"), compressedFileName);
            }
            args.Configuration.TryGetValue("BreakProcessingOnFailure", out bool breakProcessingOnFailure);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"), breakProcessingOnFailure);

            // Document rows are collected into one section and yielded as a unit at the end of
            // this block, so their order within the section follows the statements below.
            if (includeDoc)
            {
                ConfigReportSettingSection docSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_DOCUMENT"));

                // A missing UseDocHandle key defaults to true, which reports the document handle
                // as the name source instead of DocNameProperty.
                if (!args.Configuration.TryGetValue("UseDocHandle", out bool useDocHandle))
                    useDocHandle = true;

                if (useDocHandle)
                    docSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_DOCUMENT_NAME"), Strings.GetString("STR_USE_DOCUMENT_HANDLE")));
                else
                {
                    args.Configuration.TryGetValue("DocNameProperty", out string docNameProperty);
                    docSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_DOCUMENT_NAME_FROM_PROPERTY"), docNameProperty));
                }

                // Only the universal-conversion and PDF formats set outputPdf. It later decides
                // whether the three note checkboxes or a single no-notes row is shown.
                bool outputPdf = false;
                // An absent FileFormat is treated as native, which yields the native label, no
                // extension rows and the no-notes row.
                if (!args.Configuration.TryGetValue("FileFormat", out long fileFormat))
                    { fileFormat = NativeFileFormat; }

                string fileFormatText = string.Empty;
                if (fileFormat == NativeFileFormat)
                {
                    fileFormatText = Strings.GetString("STR_UC_NATIVEFORMAT");
                }
                else if (fileFormat == UniversalConversionFileFormat)
                {
                    outputPdf = true;
                    fileFormatText = Strings.GetString("STR_UC_DEFAULTFORMAT");
                }
                else if (fileFormat == PdfFileFormat)
                {
                    outputPdf = true;
                    fileFormatText = Strings.GetString("STR_PDF");
                }
                else if (fileFormat == CustomExtensionFileFormat)
                {
                    fileFormatText = Strings.GetString("STR_OS_CUSTOM_EXTENSION");
                }
                docSection.Items.Add(
                    new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILEFORMAT"), fileFormatText));

                if (fileFormat == CustomExtensionFileFormat)
                {
                    string extensionValue = string.Empty;
                    // The property-name row is shown only when ExtensionUseConstantValue exists
                    // and is false. A missing key, like a true one, reports the constant value, so
                    // a configuration holding only ExtensionConstantValue shows that constant.
                    if (args.Configuration.TryGetValue("ExtensionUseConstantValue", out bool useConstValue) && !useConstValue)
                    {
                        args.Configuration.TryGetValue("ExtensionPropertyName", out extensionValue);
                        docSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), extensionValue));
                    }
                    else
                    {
                        args.Configuration.TryGetValue("ExtensionConstantValue", out extensionValue);
                        docSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CONST_VALUE"), extensionValue));
                    }
                }

                // A page range is listed only when SpecifyPageRange is present and true.
                // Otherwise, including when the key is missing, the all-pages label is shown. A
                // missing PageRange under a true flag is reported as an empty string rather than
                // null.
                if (args.Configuration.TryGetValue("SpecifyPageRange", out bool useRange) && useRange)
                {
                    if (!args.Configuration.TryGetValue("PageRange", out string pageRange))
                        { pageRange = string.Empty; }
                    docSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_UC_SIGNATUREPAGEOPTIONS"), pageRange));
                }
                else
                {
                    docSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_UC_SIGNATUREPAGEOPTIONS"), Strings.GetString("STR_RC_ALLPAGES")));
                }

                if (outputPdf)
                {
                    // The three note settings are reported as independent checkboxes in this fixed
                    // order.
                    args.Configuration.TryGetValue("ExportNoteIcon", out bool exportNotesOnDoc);
                    docSection.Items.Add(
                        new ConfigReportSettingCheckBox(Strings.GetString("STR_UC_ANNOTS_OR_NOTES_ON_DOC"), exportNotesOnDoc));
                    args.Configuration.TryGetValue("ExportNoteText", out bool exportNotesAsText);
                    docSection.Items.Add(
                        new ConfigReportSettingCheckBox(Strings.GetString("STR_UC_NOTETEXT_ON_DOC"), exportNotesAsText));
                    args.Configuration.TryGetValue("ExportNoteToPdf", out bool exportNotes);
                    docSection.Items.Add(
                        new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_EXPORTNOTESWITHDOCUMENT"), exportNotes));
                }
                else
                {
                    docSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NOTEOPTIONS"), Strings.GetString("STR_RC_NONE")));
                }
                yield return docSection;
            }

            // Index rows are gathered into their own section, which is yielded after the document
            // section when both are enabled.
            if (useIndexFile)
            {
                ConfigReportSettingSection indexSection = new ConfigReportSettingSection(Strings.GetString("STR_INDEX_FILE"));
                // A missing SpecifyIndexFileName key defaults to true, which reports
                // DefaultFileName rather than the name property.
                if (!args.Configuration.TryGetValue("SpecifyIndexFileName", out bool specifyName))
                    { specifyName = true; }

                if (specifyName)
                {
                    args.Configuration.TryGetValue("DefaultFileName", out string name);
                    indexSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_SPECIFY_INDEX_FILE_NAME"), name));
                }
                else
                {
                    args.Configuration.TryGetValue("IndexFileNameProperty", out string nameFromProp);
                    indexSection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_INDEX_FILE_NAME_FROM_PROPERTY"), nameFromProp));
                }

                // The stored long is cast to IndexFileModes, and a value matching neither case
                // adds no mode row. The create-if-nonexistent checkbox is reported only under
                // append mode.
                args.Configuration.TryGetValue("IndexFileMode", out long tempData);
                var CheckBoxValue = ((TaskConfiguration.IndexFileModes)tempData);
                switch (CheckBoxValue)
                {
                    case TaskConfiguration.IndexFileModes.CreateNew:
                        indexSection.Items.Add(
                            new ConfigReportSettingCheckBox(Strings.GetString("STR_CREATE_NEW_INDEX_FILE"),true));
                        break;

                    case TaskConfiguration.IndexFileModes.AppendToExisting:
                        indexSection.Items.Add(
                            new ConfigReportSettingCheckBox(Strings.GetString("STR_APPEND_TO_EXISTING_INDEX_FILE"), true));
                        args.Configuration.TryGetValue("IndexFileCreateOrAppend", out bool createIfNonexistant);
                        indexSection.Items.Add(
                            new ConfigReportSettingCheckBox(Strings.GetString("STR_CREATE_NEW_INDEX_FILE_IF_NONEXISTANT"), createIfNonexistant));
                        break;
                }

                // The table has order, field and value columns. It is added to the section even
                // when no field rows exist.
                ConfigReportSettingTable valuesList = new ConfigReportSettingTable(Strings.GetString("STR_FIELD_CONFIGURATION"), new string[] { Strings.GetString("STR_FIELD_CONFIGURATION_ORDER"), Strings.GetString("STR_FIELD_CONFIGURATION_FIELD"), Strings.GetString("STR_FIELD_CONFIGURATION_VALUE") });

                // Rows are read only when all three parallel arrays are present, and the loop
                // stops at the shortest one. For example, three types, two values and three orders
                // produce two rows, each built from the same index in every array.
                if (args.Configuration.TryGetValue("FieldOrderTypes", out long[] typeArray) &&
                    args.Configuration.TryGetValue("FieldOrderValues", out string[] valueArray) &&
                    args.Configuration.TryGetValue("FieldOrder", out long[] orderArray))
                {
                    for (int i = 0; i < typeArray.Length && i < valueArray.Length && i < orderArray.Length; i++)
                    {
                        // FieldOrderInfo resolves each entry against args.Repository, and its
                        // Order, MappingTypeAsString and Value fill the three columns in that
                        // order.
                        FieldOrderInfo info = new FieldOrderInfo(args.Repository, orderArray[i],(Meldanix.Workflow.FieldType)typeArray[i], valueArray[i]);

                        valuesList.AddRow(new string[] { info.Order.ToString(), info.MappingTypeAsString, info.Value });
                    }
                }
                indexSection.Items.Add(valuesList);

                // Delimiter is cast to FieldDelimiterTypes. Only None, SingleQuote and DoubleQuote
                // add a row, so any other value leaves the delimiter unreported.
                args.Configuration.TryGetValue("Delimiter", out long temp);
                var enumTemp = ((TaskConfiguration.FieldDelimiterTypes)temp);
                switch (enumTemp)
                {
                    case TaskConfiguration.FieldDelimiterTypes.None:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIELD_DELIMITERS"), Strings.GetString("STR_FIELD_DELIMITER_NONE")));
                        break;

                    case TaskConfiguration.FieldDelimiterTypes.SingleQuote:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIELD_DELIMITERS"), Strings.GetString("STR_FIELD_DELIMITER_SINGLE_QUOTE")));
                        break;

                    case TaskConfiguration.FieldDelimiterTypes.DoubleQuote:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIELD_DELIMITERS"), Strings.GetString("STR_FIELD_DELIMITER_DOUBLE_QUOTE")));
                        break;
                }

                // For the primary separator, Custom adds two rows: the custom label, then the
                // CustomSeperator text. NewLine, Tab and None each add one row, and unmatched
                // values add nothing.
                args.Configuration.TryGetValue("Seperator", out long seperator);
                var enumSepA = ((TaskConfiguration.SeparatorTypes)seperator);
                switch (enumSepA)
                {
                    case TaskConfiguration.SeparatorTypes.NewLine:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PRIMARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_NEWLINE")));
                        break;
                    case TaskConfiguration.SeparatorTypes.Tab:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PRIMARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_TAB")));
                        break;
                    case TaskConfiguration.SeparatorTypes.Custom:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_PRIMARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_CUSTOM")));
                        args.Configuration.TryGetValue("CustomSeperator", out string customSep);
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_SEPERATOR_CUSTOM_SEPERATOR"), customSep));
                        break;
                    case TaskConfiguration.SeparatorTypes.None:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PRIMARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPARATOR_NONE")));
                        break;
                }

                // The secondary separator reuses the same variables and mirrors the primary
                // switch, reading CustomSecondarySeparator for its custom text.
                args.Configuration.TryGetValue("SecondarySeparator", out seperator);
                enumSepA = ((TaskConfiguration.SeparatorTypes)seperator);
                switch (enumSepA)
                {
                    case TaskConfiguration.SeparatorTypes.NewLine:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SECONDARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_NEWLINE")));
                        break;
                    case TaskConfiguration.SeparatorTypes.Tab:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SECONDARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_TAB")));
                        break;
                    case TaskConfiguration.SeparatorTypes.Custom:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_SECONDARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPERATOR_CUSTOM")));
                        args.Configuration.TryGetValue("CustomSecondarySeparator", out string customSec);
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_SEPERATOR_CUSTOM_SEPERATOR"), customSec));
                        break;
                    case TaskConfiguration.SeparatorTypes.None:
                        indexSection.Items.Add(
                            new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SECONDARY_FIELD_SEPARATOR"), Strings.GetString("STR_SEPARATOR_NONE")));
                        break;
                }
                yield return indexSection;
            }
        }
    }
}
