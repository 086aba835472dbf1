/*
 * Exposes per-document-type settings (keysets, date label, print and page layout, icons,
 * retention, stylesheets), read from extension data that DocumentTypeExtensionHandler supplies for
 * a data source. Instances come only from the two static factories, which capture the type ID, the
 * revision ID, the data source and, for a document, its institution. Every property then queries
 * the handler with those values. Most properties query again on every access and use the first
 * matching entry, while IconID, BitmapID and the three page-layout values are loaded once into
 * nullable fields and reused. The fallback document-date label is cached per culture in a static
 * dictionary shared by all instances.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Meldanix;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public class DocumentTypeProperties : IDocumentTypeProperties
    {
        /// <summary>
        /// Fallback print title that PrintTitle returns when the first DoctypeExt entry is missing
        /// or its PrintAutoName is null or empty.
        /// </summary>
        private const string DEFAULT_DOCTYPE_PRINTTITLE = "%N - %D2";
        /// <summary>
        /// Type and revision IDs passed to every extension lookup; the factories set them, and the
        /// Document overload replaces the revision with the document's own.
        /// </summary>
        private long _documentTypeID;
        private long _documentTypeRevisionID;
        /// <summary>
        /// Institution of the document; it stays 0 when the object is built from a type alone, and
        /// only initRevisionProperties uses it, since getExtensionData always passes 0.
        /// </summary>
        private long _docInstitution;
        private bool _autoDisplayOverlayFirst;
        /// <summary>
        /// Lazy caches where null means not loaded yet; the icon and bitmap getters fill their own
        /// fields, while initRevisionProperties fills the last three together.
        /// </summary>
        private long? _bitmapnum;
        private long? _iconnum;
        private long? _charactersPerLine;
        private long? _linesPerPage;
        private long? _fontID;

        /// <summary>Retrieves the DocumentTypeProperties for the document</summary>
        /// <param name="document">The document for which to retrieve the DocumentTypeProperties.</param>
        /// <returns>Document Type properties for a given Document.</returns>
        public static DocumentTypeProperties GetDocumentTypeProperties(Document document)
        {
            // Builds from the document's type first, then overwrites the revision ID taken from
            // the type with the document's own and records its institution, so revision-specific
            // lookups follow the document rather than the type.
            Guard.VerifyArgumentNotNull(document, "document");
            DocumentTypeProperties properties = GetDocumentTypeProperties(document.DocumentType);
            properties._documentTypeRevisionID = document.DocumentTypeRevisionID;
            properties._docInstitution = document.Institution;
            return properties;
        }

        /// <summary>Retrieves the DocumentTypeProperties for the Document Type </summary>
        /// <param name="documentType">The document type for which to retrieve the DocumentTypeProperties.</param>
        /// <returns>Document Type properties for a given Document Type.</returns>
        public static DocumentTypeProperties GetDocumentTypeProperties(IDocumentType documentType)
        {
            // Because of the cast, a null argument and any IDocumentType that is not a
            // DocumentType both fail the same guard.
            DocumentType docType = documentType as DocumentType;
            Guard.VerifyArgumentNotNull(docType, "documentType");

            // Only the ID, revision, data source name and two option flags are captured here;
            // every other value is fetched from extension data when asked for.
            return new DocumentTypeProperties()
            {
                _documentTypeID = docType.ID,
                UseFormFeedsForPageCalculation = docType.Options.UseFormFeedsForPageCalculation,
                _documentTypeRevisionID = docType.RevisionID,
                _datasource = docType.DataSourceName,
                AutoDisplayOverlayFirst = docType.Options.AutoDisplayOverlayOnFirstPageOnly
            };
        }

        /// <summary>
        /// Data source name used to obtain the extension handler for every lookup; empty until a
        /// factory sets it.
        /// </summary>
        private string _datasource = string.Empty;

        /// <summary>
        /// Private, so instances come only from the factories, which set the key fields that the
        /// lookups depend on.
        /// </summary>
        private DocumentTypeProperties() { }

        public bool AutoDisplayOverlayFirst
        {
            get { return _autoDisplayOverlayFirst; }
            set { _autoDisplayOverlayFirst = value; }
        }

        /// <summary>The Keyset ID for the current Document Type.</summary>
        public long KeysetID
        {
            get
            {
                // Returns the table ID of the first keyset entry whose IsKeytypeGroup converts to
                // false, or 0 when there is none; KeyGroupID below runs the same scan with the
                // test inverted.
                foreach (DocumentTypeExtensionHandler.DoctypeKeyset keyset in getExtensionData<DocumentTypeExtensionHandler.DoctypeKeyset>())
                {
                    if (!Convert.ToBoolean(keyset.IsKeytypeGroup))
                        return keyset.KeysetTableID;
                }
                return 0;
            }
        }
        /// <summary>The Keygroup ID for the current Document Type.</summary>
        public long KeyGroupID
        {
            get
            {
                foreach (DocumentTypeExtensionHandler.DoctypeKeyset keyset in getExtensionData<DocumentTypeExtensionHandler.DoctypeKeyset>())
                {
                    if (Convert.ToBoolean(keyset.IsKeytypeGroup))
                        return keyset.KeysetTableID;
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns the default document-date label for a culture and computes it once per culture
        /// name; the dictionary's comparer makes names match regardless of case.
        /// </summary>
        private static string getDefaultDocumentDateDisplayName(CultureInfo info)
        {
            string result = String.Empty;
            // The lookup and the add are done under one lock, since reading the dictionary while
            // another thread adds to it is not safe, and two threads must not both add the same
            // key, which would make Add throw.
            lock (_documentDateLabelDict)
            {
                if (!_documentDateLabelDict.TryGetValue(info.Name, out result))
                {
                    // The culture only supplies the cache key; the label itself comes from the
                    // string resource lookup.
                    result = Localization.Strings.GetString("STR_RC_DOCUMENTDATE");
                    _documentDateLabelDict.Add(info.Name, result);
                }
            }
            return result;
        }

        /// <summary> The Document Date Display Name </summary>
        public string DocumentDateDisplayName
        {
            get
            {
                string displayName = string.Empty;
                // Resolution order is the first DoctypeExt's ItemDataName, then its translation
                // when one exists, else the culture's default label; for example, ItemDataName
                // "Received" with no translation yields "Received", and an empty name skips the
                // translation lookup.
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();

                if (list.Count > 0)
                {
                    DocumentTypeExtensionHandler.DoctypeExt ext = list[0];
                    if (ext.ItemDataName != null)
                    {
                        displayName = Convert.ToString(ext.ItemDataName);
                    }

                    if (displayName.IsNotNullOrEmpty())
                    {
                        // The translation is looked up by data source, configuration item kind and
                        // type ID, and only a non-empty translated value replaces the stored name.
                        LocalizedConfigItem localizedInfo = LocalizedConfigItem.GetLocalizedExtraInfo2(_datasource, ConfigurationItemType.DocumentType, _documentTypeID);
                        if (localizedInfo != null && localizedInfo.TranslatedValue.IsNotNullOrEmpty())
                        {
                            displayName = localizedInfo.TranslatedValue;
                        }
                    }
                }

                // Reached when there is no extension entry, or when both the stored name and its
                // translation are empty.
                if (displayName.Length == 0)
                {
                    displayName = getDefaultDocumentDateDisplayName(Thread.CurrentThread.CurrentUICulture);
                }

                return displayName;
            }

        }

        /// <summary>The default print format for the current Document Type.</summary>
        public long DefaultPrintFormatID
        {
            get
            {
                long defaultPrintFormatID = 0;
                // Uses the first revision entry from getExtensionData, which passes institution 0;
                // the result is 0 when there is no entry.
                List<DocumentTypeExtensionHandler.DoctypeRevision> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeRevision>();
                if (list.Count > 0)
                    defaultPrintFormatID = list[0].PrintFormatNum;
                return defaultPrintFormatID;
            }
        }

        /// <summary>The autofill keyset ID for the current Document Type.</summary>
        public long AutofillKeysetID
        {
            get
            {
                // Same first-non-group-keyset rule as KeysetID, written with an explicit break; 0
                // when no entry matches.
                List<DocumentTypeExtensionHandler.DoctypeKeyset> keysets = getExtensionData<DocumentTypeExtensionHandler.DoctypeKeyset>();
                long keysetid = 0;

                foreach (DocumentTypeExtensionHandler.DoctypeKeyset keyset in keysets)
                {
                    if (!Convert.ToBoolean(keyset.IsKeytypeGroup))
                    {
                        keysetid = keyset.KeysetTableID;
                        break;
                    }
                }

                return keysetid;
            }
        }

        /// <summary>Gets the report model ID associated with the current Document Type.</summary>
        public long ReportModelFile
        {
            get
            {
                List<DocumentTypeExtensionHandler.DTDataMining> list = getExtensionData<DocumentTypeExtensionHandler.DTDataMining>();
                long reportModelFile = 0;
                // The first entry's value is converted with Convert.ToInt64; with no entry the
                // result stays 0.
                if (list.Count > 0)
                    reportModelFile = Convert.ToInt64(list[0].ReportModelFile);
                return reportModelFile;
            }
        }

        /// <summary> The Print title for the current Document Type.</summary>
        public string PrintTitle
        {
            get
            {
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                string printTitle = String.Empty;
                if (list.Count > 0)
                    printTitle = list[0].PrintAutoName;
                // Covers both a missing extension entry and an entry whose PrintAutoName is null
                // or empty.
                if (string.IsNullOrEmpty(printTitle))
                    printTitle = DEFAULT_DOCTYPE_PRINTTITLE;
                return printTitle;
            }
        }

        /// <summary> The icon ID for the current Document Type.</summary>
        public long IconID
        {
            get
            {
                // Loaded once per instance; the field is set to 0 before the lookup, so a type
                // with no extension entry also caches 0 and later calls skip the query.
                if (!_iconnum.HasValue)
                {
                    _iconnum = 0;
                    List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                    if (list.Count > 0)
                    {
                        DocumentTypeExtensionHandler.DoctypeExt ext = list[0];
                        _iconnum = ext.IconNum;
                    }
                }
                return _iconnum.Value;
            }
        }

        /// <summary> The bitmap ID for the current Document Type.</summary>
        public long BitmapID
        {
            get
            {
                // Same one-time caching as IconID, using the first entry's BitmapNum.
                if (!_bitmapnum.HasValue)
                {
                    _bitmapnum = 0;
                    List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                    if (list.Count > 0)
                    {
                        DocumentTypeExtensionHandler.DoctypeExt ext = list[0];
                        _bitmapnum = ext.BitmapNum;
                    }
                }
                return _bitmapnum.Value;
            }
        }

        /// <summary> The retention period for the current Document Type.</summary>
        public long RetentionPeriod
        {
            get
            {
                // Retention values are read from the first DoctypeExt entry on every access and
                // never cached; 0 when there is no entry.
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                long retentionPeriod = 0;
                if (list.Count > 0)
                    retentionPeriod = list[0].DelAfter;
                return retentionPeriod;
            }
            internal set
            {
                // The setter changes only the first entry of the list the handler returns, and
                // does nothing when that list is empty.
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                if (list.Count > 0)
                    list[0].DelAfter = value;
            }
        }

        /// <summary> The retention date key type ID for the current Document Type.</summary>
        public long RetentionDateKeyTypeNum
        {
            get
            {
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                long retentionDateKeyTypeNum = 0;
                if (list.Count > 0)
                    retentionDateKeyTypeNum = list[0].DelKeytypeNum;
                return retentionDateKeyTypeNum;
            }
            internal set
            {
                // Same rule as the RetentionPeriod setter: only the first entry changes, and an
                // empty list leaves everything as it was.
                List<DocumentTypeExtensionHandler.DoctypeExt> list = getExtensionData<DocumentTypeExtensionHandler.DoctypeExt>();
                if (list.Count > 0)
                    list[0].DelKeytypeNum = value;
            }
        }

        /// <summary> Property indexing entries for the current Document Type </summary>
        public List<Element> PropertyIndexing
        {
            get
            {
                // Builds a new list on every access, with one Element per ItemtypeXProp entry in
                // handler order, so callers can change it without touching this instance.
                List<DocumentTypeExtensionHandler.ItemtypeXProp> list = getExtensionData<DocumentTypeExtensionHandler.ItemtypeXProp>();
                List<Element> slist = new List<Element>();
                ElementBuilder<DocumentTypeExtensionHandler.ItemtypeXProp> itemtypeXProp = ElementBuilderFactory.GetElementBuilder<DocumentTypeExtensionHandler.ItemtypeXProp>();
                foreach (DocumentTypeExtensionHandler.ItemtypeXProp obj in list)
                {
                    slist.Add(itemtypeXProp.CreateElement(obj));
                }
                return slist;
            }
        }

        /// <summary> Gets the text characters per line for the current Document Type. </summary>
        public long CharactersPerLine
        {
            get
            {
                // The first read of any of the three layout getters calls initRevisionProperties,
                // which fills all three at once; later reads use the cached values.
                if (!_charactersPerLine.HasValue)
                    initRevisionProperties();
                return _charactersPerLine.Value;
            }
        }

        /// <summary>  Whether the current Document Type uses form feeds for page calculation. </summary>
        public bool UseFormFeedsForPageCalculation { get; private set; }

        /// <summary> The number of lines per page for the current Document Type. </summary>
        public long LinesPerPage
        {
            get
            {
                if (!_linesPerPage.HasValue)
                    initRevisionProperties();
                return _linesPerPage.Value;
            }
        }

        /// <summary> The font ID for the current Document Type. </summary>
        public long FontID
        {
            get
            {
                if (!_fontID.HasValue)
                    initRevisionProperties();
                return _fontID.Value;
            }
        }

        internal XmlStyleSheetList GetXMLStyleSheets(bool keywordBasedXML)
        {
            XmlStyleSheetList list = new XmlStyleSheetList();
            // Type ID 85 gets a single stylesheet entry with LicenseCertificate set, and no
            // extension data is read for it.
            if (_documentTypeID == 85)
            {
                XmlStyleSheet stylesheetItem = new XmlStyleSheet();
                stylesheetItem.LicenseCertificate = true;
                list.Add(stylesheetItem);

            }
            else
            {
                List<Element> elements = new List<Element>();
                // keywordBasedXML chooses which extension table supplies the stylesheets; both
                // kinds are first turned into generic Elements so that one XmlStyleSheet builder
                // can convert them.
                if (keywordBasedXML)
                {
                    List<DocumentTypeExtensionHandler.DoctypeKeywordXml> xmlStyleSheets = getExtensionData<DocumentTypeExtensionHandler.DoctypeKeywordXml>();
                    ElementBuilder<DocumentTypeExtensionHandler.DoctypeKeywordXml> doctypeXMLStyle = ElementBuilderFactory.GetElementBuilder<DocumentTypeExtensionHandler.DoctypeKeywordXml>();
                    foreach (DocumentTypeExtensionHandler.DoctypeKeywordXml xmlStyle in xmlStyleSheets)
                    {
                        elements.Add(doctypeXMLStyle.CreateElement(xmlStyle));
                    }
                }
                else
                {
                    List<DocumentTypeExtensionHandler.DoctypeXmlStyle> xmlStyleSheets = getExtensionData<DocumentTypeExtensionHandler.DoctypeXmlStyle>();
                    ElementBuilder<DocumentTypeExtensionHandler.DoctypeXmlStyle> doctypeXMLStyle = ElementBuilderFactory.GetElementBuilder<DocumentTypeExtensionHandler.DoctypeXmlStyle>();
                    foreach (DocumentTypeExtensionHandler.DoctypeXmlStyle xmlStyle in xmlStyleSheets)
                    {
                        elements.Add(doctypeXMLStyle.CreateElement(xmlStyle));
                    }
                }
                // Second pass: each Element becomes an XmlStyleSheet, keeping the order of the
                // extension entries.
                ElementBuilder<XmlStyleSheet> xmlStyleSheetBuilder = ElementBuilderFactory.GetElementBuilder<XmlStyleSheet>();
                foreach (Element element in elements)
                {
                    list.Add(xmlStyleSheetBuilder.CreateFromElement(element));
                }
            }
            return list;
        }
        private void initRevisionProperties()
        {
            // Unlike getExtensionData, this lookup passes the institution captured by the Document
            // factory instead of 0.
            DocumentTypeExtensionHandler revisionHandler = DocumentTypeExtensionHandler.GetDocumentTypeExtensionHandler(_datasource);
            List<DocumentTypeExtensionHandler.DoctypeRevision> list = revisionHandler.GetExtensionInfo<DocumentTypeExtensionHandler.DoctypeRevision>(_documentTypeID, _documentTypeRevisionID, _docInstitution);
            // Needs at least one revision entry; an empty list makes list[0] throw
            // ArgumentOutOfRangeException before any field is set, so the nullable fields stay
            // null.
            DocumentTypeExtensionHandler.DoctypeRevision revision = list[0];
            // A type ID of 0 forces CharactersPerLine to -1 whatever the revision holds; lines per
            // page and font still come from the revision.
            if (_documentTypeID == 0)
                _charactersPerLine = -1;
            else
                _charactersPerLine = revision.CharsPerLine;
            _linesPerPage = revision.LinesPerPage;
            _fontID = revision.FontNum;
        }

        private List<T> getExtensionData<T>()
            where T : class, DocumentTypeExtensionHandler.IDocumentTypeExtension, new()
        {
            // Shared lookup behind most properties; each call goes to the handler for the data
            // source with institution 0, and nothing is cached here.
            return DocumentTypeExtensionHandler.GetDocumentTypeExtensionHandler(_datasource).GetExtensionInfo<T>(_documentTypeID, _documentTypeRevisionID, 0);
        }

        /// <summary>
        /// Static and shared by all instances, keyed by culture name with a case-insensitive
        /// comparer; every access happens under the lock in getDefaultDocumentDateDisplayName.
        /// </summary>
        private static Dictionary<string, string> _documentDateLabelDict = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

    }
}
