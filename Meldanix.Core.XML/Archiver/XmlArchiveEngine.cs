/*
 * Stores incoming XML data in the repository and reports the stored item, revision, document type
 * and file type. What it stores is either the binary document carried in the index data or the XML
 * text itself. ArchiveDocument hands off to Archive, which picks the file type, builds keyword
 * records and asks GetDocumentItemId whether exactly one revisable document already matches the
 * index keywords. If one does, a revision is added through StoreRevision; otherwise StoreDocument
 * creates a new document. Both store helpers catch failures into an ArchiveResults instead of
 * throwing, and Archive and ArchiveXml choose fallbacks from its IsError flag. The only shared
 * state is the session passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Globalization;
using Microsoft.Extensions.Logging;

using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;


namespace Meldanix.Core.XML.Archiver
{
    /// <summary>
    /// Outcome of one StoreDocument or StoreRevision call. On success it carries the item ID,
    /// latest revision ID, document type ID and the file type of the latest revision's default
    /// rendition. On failure IsError is true and Exception holds what was caught; any IDs assigned
    /// before the failure keep their values and the rest stay 0.
    /// </summary>
    public class ArchiveResults
    {
        long _itemID = 0;
        long _docRevID = 0;
        long _docTypeID = 0;
        long _fileTypeID = 0;
        Exception _exception = null;
        bool _isError = false;

        public ArchiveResults()
        {
            _isError = false;
            _exception = null;
        }

        public long ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        
        public long DocRevID
        {
            get { return _docRevID; }
            set { _docRevID = value; }
        }
        
        public long DocTypeID
        {
            get { return _docTypeID; }
            set { _docTypeID = value; }
        }

        public long FileTypeID
        {
            get { return _fileTypeID; }
            set { _fileTypeID = value; }
        }

        public Exception Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; }
        }
    }

    public class XmlArchiveEngine
    {
    // Various Constants used to determine the type of document stored
        const int XMLFILETYPEID = 32;
        const int XMLUNIDENTIFIEDID = (int)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown;
        /// <summary>
        /// The only state the engine keeps: every lookup, store and query below runs through this
        /// session and its data source, and the store helpers use its security object to lift read
        /// checks briefly.
        /// </summary>
        Session _session = null;

        #region Constructors
        public XmlArchiveEngine(Session session)
        {
            _session = session;
        }
        #endregion Constructors
        #region Document Storage
        /// <summary>
        /// Parses raw bytes into a new XmlDocument through SecureXmlDocument.SecureLoad; it is
        /// static, independent of the session, and any parse error propagates to the caller.
        /// </summary>
        public static XmlDocument CreateDocument(byte[] bytes)
        {
            using (System.IO.MemoryStream reader = new System.IO.MemoryStream(bytes))
            {
                XmlDocument document = new XmlDocument();
                SecureXmlDocument.SecureLoad(document, reader);
                return document;
            }
        }

        /// <summary>
        /// Serializes OuterXml with the given encoding. StreamWriter writes the encoding's preamble
        /// first when it has one, so with Encoding.UTF8 the bytes start with a byte order mark. The
        /// declaration text inside OuterXml is written unchanged, which is why ArchiveXml passes
        /// the encoding read from that declaration.
        /// </summary>
        public static byte[] GetBytes(XmlDocument xmlDoc, Encoding encoding)
        {
            using (System.IO.MemoryStream memBuffer = new System.IO.MemoryStream())
            {
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(memBuffer, encoding))
                {
                    writer.Write(xmlDoc.OuterXml);
                    // Flush moves the writer's buffered characters into memBuffer; without it
                    // ToArray would miss whatever is still buffered, possibly all of it.
                    writer.Flush();
                    return memBuffer.ToArray();
                }
                   
            }
        }

        /// <summary>
        /// Chooses the encoding for re-serializing: the one named in a leading XML declaration,
        /// otherwise UTF-8. A declaration with encoding="utf-16" yields
        /// Encoding.GetEncoding("utf-16"), while a document whose first node is an element yields
        /// UTF-8. An unrecognised encoding name makes Encoding.GetEncoding throw.
        /// </summary>
        public static Encoding GetEncoding(XmlDocument doc)
        {
            Encoding encoding = Encoding.UTF8;
            // Determine the root encoding.
            if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                XmlDeclaration decl = (XmlDeclaration)doc.FirstChild;
                string encName = decl.Encoding;
                // XmlDeclaration.Encoding is an empty string when the declaration has no encoding
                // attribute, which keeps the UTF-8 default.
                if (encName.Length > 0)
                {
                    encoding = Encoding.GetEncoding(encName);
                }
            }
            return encoding;
        }

        /// <summary>
        /// Public entry point for archiving; xmlDoc is stored only when the index data carries no
        /// binary document or when storing that binary document fails.
        /// </summary>
        public Meldanix.Core.XML.FormatProvider.XmlDocument ArchiveDocument(XmlDocument xmlDoc, Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            return Archive(xmlDoc, indexData);
        }

        /// <summary>
        /// Builds the same keyword record list that archiving attaches, from the index data's
        /// keyword groups and standalone keywords, without storing anything.
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordRecordList GetKeywords(XmlDocument xmlDoc, Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            return GetKeywordRecordList(indexData.KeyGroups, indexData.Keywords);
        }
        #endregion Document Storage
        #region Helpers
        /// <summary>
        /// Creates a new document from the page data and fills the results from it. The revision
        /// and rendition reads run under temporary privilege overrides, so reading the IDs back
        /// does not depend on the session's read privileges for that document type. Exceptions are
        /// caught, written to ErrorViewerWriter and returned in the results with IsError set.
        /// </summary>
        private ArchiveResults StoreDocument(DocumentStorageProperties properties, PageData data)
        {
            ArchiveResults results = new ArchiveResults();
            try
            {
                StorageProvider storage = new StorageProvider(_session);
                Meldanix.Core.Document document = storage.StoreNewDocument(data, properties);
                results.ItemID = document.ID;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CanReadDocument))
                {
                    results.DocRevID = document.LatestRevision.ID;
                }
                results.DocTypeID = document.DocumentTypeID;

                // Reading the default rendition's file type needs rendition access as well as
                // document access, so both privileges are overridden for this read.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege>
                {DocumentPrivilege.CanReadDocument, DocumentPrivilege.CanReadRendition}))
                {
                    results.FileTypeID = document.DefaultRenditionOfLatestRevision.FileType.ID;
                }
                return results;
            }
            catch (Exception ex)
            {
                results.Exception = ex;
                results.IsError = true;
                ErrorViewerWriter.Write(ex);
                return results;
            }
        }

        /// <summary>
        /// Adds a revision to the existing document held in properties.DocumentProperties.Document.
        /// Its keywords are merged into that document and stored first, then the revision is stored
        /// without keyword records. The ID reads and the error handling match StoreDocument.
        /// </summary>
        private ArchiveResults StoreRevision(DocumentStorageProperties properties, PageData data)
        {
            ArchiveResults results = new ArchiveResults();
            try
            {
                StorageProvider sProvider = new StorageProvider(_session);
                Meldanix.Core.Document baseDocument = properties.DocumentProperties.Document;

                // The merge has to happen before AutoName and StoreKeywords so that both act on
                // the updated keyword values.
                KeywordRecordUtility.MergeAndReplaceKeywordRecordsOnContainerSetStandAloneKeywordsOnContainerToBlankIfPresentInRecordList(baseDocument, properties.KeywordProperties.KeywordRecords);
                baseDocument.AutoName();
                baseDocument.StoreKeywords();

                // Clearing the records after they are stored on the document keeps StoreRevision
                // from receiving them a second time; this changes the caller's properties object
                // as well.
                properties.KeywordProperties.KeywordRecords = null;
                sProvider.StoreRevision(new PageDataList(data), properties);

                results.ItemID = baseDocument.ID;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CanReadDocument))
                {
                    results.DocRevID = baseDocument.LatestRevision.ID;
                }
                results.DocTypeID = baseDocument.DocumentTypeID;
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege>
                {DocumentPrivilege.CanReadDocument, DocumentPrivilege.CanReadRendition}))
                {
                    results.FileTypeID = baseDocument.DefaultRenditionOfLatestRevision.FileType.ID;
                }
                return results;
            }
            catch (Exception ex)
            {
                results.Exception = ex;
                results.IsError = true;
                ErrorViewerWriter.Write(ex);
                return results;
            }

        }
        /// <summary>
        /// Stores the binary document from indexData when it has a value, and otherwise the XML
        /// itself through ArchiveXml. A failed binary store is retried through ArchiveXml as XML
        /// under the unknown format. Errors raised before the store call, such as from
        /// ConvertToDateTime, are not caught here and reach the caller.
        /// </summary>
        private Meldanix.Core.XML.FormatProvider.XmlDocument Archive(XmlDocument xmlDoc, Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            Meldanix.Core.XML.FormatProvider.XmlDocument archivedDoc;
            DocumentStorageProperties properties = new DocumentStorageProperties();

            if (indexData.Document != null && indexData.Document.Value != null)
            {
                properties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(_session).Find(indexData.Format.ItemTypeID);
                properties.SystemProperties.DiskgroupID = indexData.DiskGroupID;
                properties.SystemProperties.DocumentDate = ConvertToDateTime(indexData.Date, indexData.DateFormat);
                long fileTypeId;
                // A non-zero Document.ID is taken as the file type ID; 0 falls back to the
                // document type's default file type.
                if(indexData.Document.ID != 0)
                {
                    fileTypeId = indexData.Document.ID;
                }
                else
                {
                    fileTypeId = Meldanix.Core.XML.FormatProvider.XmlFormatProvider.GetDefaultFileTypeID(_session, properties.DocumentProperties.DocumentType.ID);   
                }

                
                properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(fileTypeId);

                properties.KeywordProperties.KeywordRecords = GetKeywordRecordList(indexData.KeyGroups, indexData.Keywords);

                // Document.Value must hold a byte array; any other type makes this cast throw, and
                // that exception leaves Archive. The chosen file type's extension is passed along
                // with the bytes.
                PageData data = PageData.CreatePageDataOnBytes((byte[])indexData.Document.Value, properties.SystemProperties.FileType.Extension);

                Meldanix.Core.Document document = null;
                long documentItemId = GetDocumentItemId(indexData);             
                // GetDocumentItemId returns -1 when there is no single revisable match, so only a
                // positive ID leads to a lookup.
                if (documentItemId > 0)
                {
                    document = Meldanix.Core.Document.FromID(_session, documentItemId);
                }

                ArchiveResults results = null;
                // A found document gets a new revision; when no ID was found, or FromID yields
                // null, a new document is created instead.
                if (document != null)
                {
                    // Only file type, disk group and keyword records are carried into the revision
                    // properties; the document type and document date set on properties are not
                    // copied.
                    DocumentStorageProperties subProperties = new DocumentStorageProperties();
                    subProperties.DocumentProperties.Document = document;
                    subProperties.SystemProperties.FileType = properties.SystemProperties.FileType;
                    subProperties.SystemProperties.DiskgroupID = properties.SystemProperties.DiskgroupID;
                    subProperties.KeywordProperties.KeywordRecords = properties.KeywordProperties.KeywordRecords;
                    results = StoreRevision(subProperties, data);
                }
                else
                {
                    results = StoreDocument(properties, data);
                }

                // On failure the XML itself is archived instead, under the unknown format and the
                // index data's unidentified document type. Keywords, date and date format are not
                // copied into newIndexData. Setting Document.ID to XMLFILETYPEID makes ArchiveXml
                // choose that file type.
                if (results.IsError)
                {
                    // try to store as xml.
                    Meldanix.Core.XML.FormatProvider.XmlIndexData newIndexData = new Meldanix.Core.XML.FormatProvider.XmlIndexData();  
                    newIndexData.Format = new Meldanix.Core.XML.FormatProvider.XmlFormat((int)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown, indexData.UnidentifiedDt);
                    newIndexData.DiskGroupID = indexData.DiskGroupID;
                    newIndexData.UnidentifiedDt = indexData.UnidentifiedDt;
                    newIndexData.Document = new Meldanix.Core.XML.FormatProvider.XmlIndexValue();
                    newIndexData.Document.ID = XMLFILETYPEID;
                    newIndexData.Document.Value = XMLFILETYPEID;
                    archivedDoc = ArchiveXml(xmlDoc, newIndexData);
                }
                else
                {
                    // On success the caller's format ID is kept together with the stored IDs.
                    archivedDoc = new Meldanix.Core.XML.FormatProvider.XmlDocument();
                    archivedDoc.XmlFormatID = indexData.Format.ID;
                    archivedDoc.DocRevID = results.DocRevID;
                    archivedDoc.DocTypeID = results.DocTypeID;
                    archivedDoc.FileTypeID = results.FileTypeID;
                    archivedDoc.ItemID = results.ItemID;
                }
            }
            else
            {
                // Without a binary document value, the XML text is what gets stored.
                archivedDoc = ArchiveXml(xmlDoc, indexData);
            }
            return archivedDoc;
        }

        /// <summary>
        /// Parses with Convert.ToDateTime under the current culture and turns any exception into
        /// null. A null string does not throw there: Convert.ToDateTime returns DateTime.MinValue
        /// for it.
        /// </summary>
        private DateTime? TryConvertToDateTime(string value)
        {
            try
            {
                return Convert.ToDateTime(value);
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Turns the index date into the DocumentDate value. A null date index value or an empty
        /// value gives null. With a non-empty format the value is parsed exactly against the
        /// pattern from DateTimeFormatUtility.GetDateFormatString under the current culture,
        /// falling back to general parsing; without a format only general parsing is used. When
        /// parsing fails, an InvalidOperationException is logged and thrown, so archiving stops
        /// before anything is stored.
        /// </summary>
        private DateTime? ConvertToDateTime(Meldanix.Core.XML.FormatProvider.XmlIndexValue date,
            Meldanix.Core.XML.FormatProvider.XmlIndexValue format)
        {
            
            if (date == null || string.IsNullOrEmpty(date.Value.ToString()))
            {
                return null;
            }
            else if (format != null && !string.IsNullOrEmpty(format.Value.ToString()))
            {
                try
                {
                    return DateTime.ParseExact(date.Value as string, Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(format.Value as string), CultureInfo.CurrentCulture);
                }
                catch (Exception ex)
                {
                    // Exact parsing failed; a value that general parsing still understands is
                    // accepted anyway, and only when both fail is the format reported as invalid.
                    var fallbackConverisonResult = TryConvertToDateTime(date.Value as string);
                    if (!fallbackConverisonResult.HasValue)
                    {
                        InvalidOperationException exception = new InvalidOperationException(
                            string.Format("The date format specified '{0}' is invalid.", format.Value as string), ex);
                        ErrorViewerWriter.Write(exception);
                        throw exception;
                    }
                    else
                    {
                        return fallbackConverisonResult;
                    }
                }
            }
            else
            {
                try
                {
                    var conversionResult = TryConvertToDateTime(date.Value as string);
                    if (!conversionResult.HasValue)
                    {
                        // Thrown inside the try so the catch below replaces it with an exception
                        // whose message names the value.
                        throw new InvalidOperationException();
                    }
                    return conversionResult;
                }
                catch (Exception ex)
                {
                    InvalidOperationException exception = new InvalidOperationException(
                        string.Format("Failed to convert '{0}' to date.", date.Value as string), ex);
                    ErrorViewerWriter.Write(exception);
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Stores the XML bytes re-encoded in the document's declared encoding. On failure it
        /// retries once under the unidentified document type; the first exception is thrown only
        /// when the retry fails too, and a successful retry returns its IDs.
        /// </summary>
        private Meldanix.Core.XML.FormatProvider.XmlDocument ArchiveXml(XmlDocument xmlDoc, Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            // Holds the first store's exception; the retry's own exception is discarded.
            Exception outEx = null;
            
            DocumentStorageProperties properties = new DocumentStorageProperties();
            // XMLFormatID records the matched format on the stored document; the retry below
            // overwrites it with the unknown format.
            properties.SystemProperties.XMLFormatID = indexData.Format.ID;
            properties.SystemProperties.DiskgroupID = indexData.DiskGroupID;
            properties.SystemProperties.DocumentDate = ConvertToDateTime(indexData.Date, indexData.DateFormat);
            properties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(_session).Find(indexData.Format.ItemTypeID);
            long fileTypeId;
            // File type priority is an explicit non-zero Document.ID, then XMLFILETYPEID for the
            // unknown format, then the document type's default. Document may be null here, unlike
            // in Archive's binary branch.
            if(indexData.Document != null && indexData.Document.ID != 0)
            {
                fileTypeId = indexData.Document.ID;
            }
            else if(indexData.Format.ID == (long)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown)
            {
                fileTypeId = XMLFILETYPEID;
            }
            else
            {
                fileTypeId = Meldanix.Core.XML.FormatProvider.XmlFormatProvider.GetDefaultFileTypeID(_session, properties.DocumentProperties.DocumentType.ID);                
            }

            properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(fileTypeId);

            Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList = GetKeywordRecordList(indexData.KeyGroups, indexData.Keywords);

            // The bytes are produced in the encoding the document declares, so the stored text
            // matches its own declaration.
            Encoding encoding = GetEncoding(xmlDoc);

            PageData data = PageData.CreatePageDataOnBytes(GetBytes(xmlDoc, encoding), properties.SystemProperties.FileType.Extension);

            ArchiveResults results = null;
            Meldanix.Core.XML.FormatProvider.XmlDocument archivedDoc;
            Meldanix.Core.Document baseDoc;
            // True only when a known format's keywords identify one existing revisable document,
            // in which case the XML becomes a new revision of it; otherwise a new document is
            // stored.
            if (CreateNewXmlDocument(indexData, out archivedDoc, out baseDoc))
            {
                DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                storageProperties.DocumentProperties.Document = baseDoc;
                storageProperties.SystemProperties.FileType = properties.SystemProperties.FileType;
                storageProperties.SystemProperties.DiskgroupID = properties.SystemProperties.DiskgroupID;
                storageProperties.SystemProperties.XMLFormatID = indexData.Format.ID;
                storageProperties.KeywordProperties.KeywordRecords = keywordRecordList;
                results = StoreRevision(storageProperties, data);
            }
            else
            {
                properties.KeywordProperties.KeywordRecords = keywordRecordList;
                results = StoreDocument(properties, data);
            }

            // This section is for native unknown files
            if (results.IsError)
            {
                outEx = results.Exception;
                // Try to store the document again with document type = unknown
                if (properties.DocumentProperties.DocumentType.ID != indexData.UnidentifiedDt)
                {
                    // The retry always creates a new document, even when the first attempt was a
                    // revision, and stores it with the XML file type under the unidentified
                    // document type.
                    properties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(_session).Find(indexData.UnidentifiedDt);
                    properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(XMLFILETYPEID);
                    properties.SystemProperties.XMLFormatID = (long)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown;
                    properties.KeywordProperties.KeywordRecords = keywordRecordList;
                    archivedDoc.XmlFormatID = (long)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown;
                    
                    results = StoreDocument(properties, data);    
                }

                if (results.IsError)
                {
                    throw outEx;
                }
            }

            // A document the retry stored is returned under the unknown format, not reported as a
            // failure.
            archivedDoc.ItemID = results.ItemID;
            archivedDoc.DocRevID = results.DocRevID;
            archivedDoc.DocTypeID = results.DocTypeID;
            archivedDoc.FileTypeID = results.FileTypeID;
            if (results.IsError)
            {
                throw outEx;
            }
            return archivedDoc;
        }

        /// <summary>
        /// Always returns a fresh result object stamped with the format ID. For any format other
        /// than the unknown one it asks GetDocumentItemId for a matching document; when one is
        /// found it outputs that document and returns true. The unknown format never looks one up.
        /// </summary>
        private bool CreateNewXmlDocument(Meldanix.Core.XML.FormatProvider.XmlIndexData indexData, out Meldanix.Core.XML.FormatProvider.XmlDocument resultDocument, out Meldanix.Core.Document baseDocument)
        {
            resultDocument = new Meldanix.Core.XML.FormatProvider.XmlDocument();
            resultDocument.XmlFormatID = indexData.Format.ID;
            if (indexData.Format.ID != (long)Meldanix.Core.XML.FormatProvider.XmlFormatIDs.Unknown)
            {
                long itemID = GetDocumentItemId(indexData);
                if (itemID != -1)
                {
                    baseDocument = Meldanix.Core.Document.FromID(_session, itemID);
                    return true;
                }
            }
            baseDocument = null;
            return false;
        }

        /// <summary>
        /// Builds one record per keyword group, in array order, then appends one standalone record
        /// holding every standalone keyword. The standalone record is added even when keywords is
        /// null or empty. For example, two groups and three keywords give three records, the last
        /// one holding three values.
        /// </summary>
        private Meldanix.Common.Core.Keywords.KeywordRecordList GetKeywordRecordList(
            Meldanix.Core.XML.FormatProvider.XmlKeysetValues[] keyGroups,
            Meldanix.Core.XML.FormatProvider.XmlIndexValue[] keywords)
        {
            Meldanix.Common.Core.Keywords.KeywordRecordList keyRecordList = new Meldanix.Common.Core.Keywords.KeywordRecordList();

            Meldanix.Common.Core.Keywords.KeywordRecord kr = null;
            // create a fragment for each keyset (keygroup)
            if (keyGroups != null && keyGroups.Length > 0)
            {
                for (int index1 = 0; index1 < keyGroups.Length; index1++)
                {
                    Meldanix.Core.XML.FormatProvider.XmlKeysetValues curKeyset = keyGroups[index1];
                    kr = GetKeywordRecord(curKeyset);
                    keyRecordList.Add(kr);
                }
            }
            kr = GetKeywordRecord(keywords);
            keyRecordList.Add(kr);
            return keyRecordList;
        }

        /// <summary>
        /// Creates a standalone-type record and adds each value as a localized string under the
        /// keyword type found by its ID.
        /// </summary>
        private Meldanix.Common.Core.Keywords.KeywordRecord GetKeywordRecord(Meldanix.Core.XML.FormatProvider.XmlIndexValue[] keyList)
        {
            Meldanix.Common.Core.Keywords.KeywordRecord kr = Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session);
            if (keyList != null && keyList.Length > 0)
            {
                for (int index1 = 0; index1 < keyList.Length; index1++)
                {
                    Meldanix.Core.XML.FormatProvider.XmlIndexValue curKey = keyList[index1];
                    kr.AddKeywordLocalized(KeywordType.GetKeywordTypes(_session.DataSourceName).Find(curKey.ID), curKey.Value.ToString());
                }
            }
            return kr;
        }

        /// <summary>
        /// Returns null when the keyset type is not found, and that null is added to the list
        /// unchanged. A keyword group's record holds one value a type, so its values are set;
        /// standalone values are added.
        /// </summary>
        private Meldanix.Common.Core.Keywords.KeywordRecord GetKeywordRecord(Meldanix.Core.XML.FormatProvider.XmlKeysetValues curKeyset)
        {
            Meldanix.Common.Core.Keywords.KeywordRecordType krType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName).Find(curKeyset.KeysetTypeID);
            if (krType == null)
            {
                return null;
            }
            Meldanix.Common.Core.Keywords.KeywordRecord kr = krType.CreateKeywordRecord(_session);

            // Records must not be null for any keyset passed here.
            for (int a = 0, al2 = curKeyset.Records.Length; a < al2; a++)
            {
                Meldanix.Core.XML.FormatProvider.XmlIndexValue curTag = curKeyset.Records[a];
                // Records of any other storage type get no values, since the switch has no default
                // case.
                switch (kr.Type)
                {
                    case (KeywordStorageType.SingleInstance):
                    case (KeywordStorageType.MultiInstance):
                        {
                            kr.SetKeywordLocalized(KeywordType.GetKeywordTypes(_session.DataSourceName).Find(curTag.ID), curTag.Value.ToString());
                        } break;
                    case (KeywordStorageType.StandAlone):
                        {
                            kr.AddKeywordLocalized(KeywordType.GetKeywordTypes(_session.DataSourceName).Find(curTag.ID), curTag.Value.ToString());
                        } break;
                }
            }

            return kr;
        }

        /// <summary>
        /// Flattens standalone keywords first, then every keyword group's records in order. Both
        /// Keywords and KeyGroups must be non-null; otherwise the exception is caught in
        /// GetDocumentItemId, which then returns -1.
        /// </summary>
        private Meldanix.Core.XML.FormatProvider.XmlIndexValue[] GetAllKeywordValues(Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            List<Meldanix.Core.XML.FormatProvider.XmlIndexValue> allKeyValues = new List<Meldanix.Core.XML.FormatProvider.XmlIndexValue>();
            allKeyValues.AddRange(indexData.Keywords);

            // collapse all the keysets into one array to make it easy to query the keyvalues
            for (int idx = 0, al = indexData.KeyGroups.Length; idx < al; idx++)
            {
                Meldanix.Core.XML.FormatProvider.XmlKeysetValues curKeyset = indexData.KeyGroups[idx];
                for (int idy = 0, al2 = curKeyset.Records.Length; idy < al2; idy++)
                {
                    allKeyValues.Add(curKeyset.Records[idy]);
                }
            }
            return allKeyValues.ToArray();
        }

        /// <summary>
        /// Finds the one existing document to revise and returns its ID, or -1. The document type
        /// must exist and be revisable. Each non-empty string value goes to pkList when its keyword
        /// type counts for the unique-document check, and otherwise to npkList while pkList is
        /// still empty. For values A (not counted), B (counted) and C (not counted), A lands in
        /// npkList, B in pkList and C nowhere, so the query uses only B.
        /// </summary>
        private long GetDocumentItemId(Meldanix.Core.XML.FormatProvider.XmlIndexData indexData)
        {
            long returnID = -1;
            try
            {
                List<Meldanix.Core.XML.FormatProvider.XmlIndexValue> pkList = new List<Meldanix.Core.XML.FormatProvider.XmlIndexValue>();
                List<Meldanix.Core.XML.FormatProvider.XmlIndexValue> npkList = new List<Meldanix.Core.XML.FormatProvider.XmlIndexValue>();

                DocumentType targetType = DocumentType.GetDocumentTypes(_session).Find(indexData.Format.ItemTypeID);
                if (targetType == null || !targetType.Options.Revisable)
                {
                    return returnID;
                }

                Meldanix.Common.Core.Keywords.KeywordTypeList allTypes = KeywordType.GetKeywordTypes(_session.DataSourceName);
                
                Meldanix.Core.XML.FormatProvider.XmlIndexValue[] allKeyValues = GetAllKeywordValues(indexData);
                int keyCount = allKeyValues.Length;
                if (allTypes != null)
                {
                    // Filter all the keywords...
                    for (int idx = 0; idx < keyCount; idx++)
                    {
                        KeywordType curType = null;

                        try
                        {
                            // Values that are not strings, or are empty, are ignored for matching.
                            string val = allKeyValues[idx].Value as string;
                            if (val != null && val.Length > 0)
                            {
                                curType = allTypes.Find(allKeyValues[idx].ID);
                                if (curType.ForUniqueDocumentCheck(targetType))
                                {
                                    pkList.Add(allKeyValues[idx]);
                                }
                                else
                                {
                                    if (pkList.Count == 0)
                                    {
                                        npkList.Add(allKeyValues[idx]);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // A failed type lookup or check skips only this value; curType is
                            // still null when the lookup itself failed, so the message then
                            // carries no type name.
                            string msg = "Mapped keyword type not found on Document type ";
                            if (curType != null) msg += curType.Name;
                            ErrorViewerWriter.Write(0, msg);
                        }
                    }
                }
                Meldanix.Core.DocumentQuery query = new Meldanix.Core.DocumentQuery(_session);
                query.AddDocumentType(indexData.Format.ItemTypeID);

                // Keywords counted for uniqueness take precedence, and the others are queried only
                // when none are present. With neither, the query carries only the document type.
                if (pkList.Count > 0)
                {
                    for (int idx = 0, al = pkList.Count; idx < al; idx++)
                    {
                        Meldanix.Core.XML.FormatProvider.XmlIndexValue curKey = pkList[idx];
                        KeywordType curKeyType = allTypes.Find(curKey.ID);
                        Meldanix.Common.Core.Keywords.Keyword tempKey = KeywordType.CreateKeyword(_session, curKeyType);
                        tempKey.SetLocalizedString(curKey.Value.ToString());
                        query.AddKeyword(tempKey);
                    }
                }
                else
                {
                    for (int idx = 0, al = npkList.Count; idx < al; idx++)
                    {
                        Meldanix.Core.XML.FormatProvider.XmlIndexValue curKey = npkList[idx];
                        KeywordType curKeyType = allTypes.Find(curKey.ID);
                        Meldanix.Common.Core.Keywords.Keyword tempKey = KeywordType.CreateKeyword(_session, curKeyType);
                        tempKey.SetLocalizedString(curKey.Value.ToString());
                        query.AddKeyword(tempKey);
                    }
                }

                // Zero or several matches leave -1, so the caller stores a new document rather
                // than choosing one to revise.
                if (query.ExecuteCount() == 1)
                {
                    using (Meldanix.Core.DocumentResults results = query.Execute())
                    {
                        if (results.MoveNext())
                        {
                            if (results.Current != null)
                            {
                                returnID = results.Current.ID;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as -1, which callers treat as no existing
                // document.
                ErrorViewerWriter.Write(ex);
            }
            
            return returnID;
        }

        /// <summary>
        /// True only when DateFormat holds a non-empty string value; a non-string value counts as
        /// no format.
        /// </summary>
        private bool HasDateFormatDefined(ArchiveProperties properties)
        {          
            return properties != null &&
                properties.DateFormat != null &&
                properties.DateFormat.Value != null &&
                !string.IsNullOrEmpty(properties.DateFormat.Value as string);
        }
       
        /// <summary>
        /// Treats a null from Document.FromID as a missing item.
        /// </summary>
        private bool DocItemExists(int targetDoc)
        {
            Meldanix.Core.Document document = Meldanix.Core.Document.FromID(_session, targetDoc);
            return document != null;
        }
        #endregion Helpers
    }
}
