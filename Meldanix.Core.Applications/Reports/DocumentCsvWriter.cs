using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Applications.Web.Security;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core.Applications.Reports
{
    /// <summary>
    ///   Helper class for writing document keyword data to a CSV file.  When used with
    ///   something like a stream writer using Global.Schema.StreamWriter, write the header
    ///   and each line to separate documents.
    /// </summary>
    public class DocumentCsvWriter
    {
        /// <summary>
        /// All column switches are read from the options element on each access rather than cached.
        /// </summary>
        private readonly Options _options;

        private readonly KeywordTypeList _normalKeywords;
        private readonly Dictionary<KeywordRecordType, KeywordTypeList> _sikgKeywordMap;
        private readonly Dictionary<KeywordRecordType, KeywordTypeList> _mikgKeywordMap;

        /// <summary>
        ///   Constructs the DocumentCsvWriter
        /// </summary>
        public DocumentCsvWriter(Session session, Element optionsElem, List<long> docTypeIds)
        {
            _options = new Options(session, optionsElem);

            _normalKeywords = new KeywordTypeList();
            _sikgKeywordMap = new Dictionary<KeywordRecordType, KeywordTypeList>();
            _mikgKeywordMap = new Dictionary<KeywordRecordType, KeywordTypeList>();

            //Initialize the keyword types that will be displayed
            InitializeKeywordsToDisplay(docTypeIds);
        }

        /// <summary>
        /// Gets whether or not the mikg will be skipped
        /// </summary>
        public bool SkipMikgs => _options.SkipMikgs;

        /// <summary>
        /// Gets whether or not any of the to-be-displayed keywords is a multiple instance keyword
        /// </summary>
        public bool ContainsMikg
        {
            // True only when some multiple instance group kept at least one keyword type; an empty
            // group list counts as none.
            get { return this._mikgKeywordMap.SelectMany(m => (IEnumerable<KeywordType>)m.Value).HasItems(); }
        }

        /// <summary>
        /// Gets whether or not any of the to-be-displayed keywords is a single instance keyword
        /// </summary>
        public bool ContainsSikg
        {
            get { return this._sikgKeywordMap.SelectMany(m => (IEnumerable<KeywordType>)m.Value).HasItems(); }
        }

        /// <summary>
        /// Gets whether or not any of the to-be-displayed keywords is a normal keyword
        /// </summary>
        public bool ContainsNormalKeywords
        {
            get { return ((IEnumerable<KeywordType>)this._normalKeywords).HasItems(); }
        }

        /// <summary>
        ///   Writes the csv header
        /// </summary>
        public void WriteHeader(StreamWriter sw)
        {
            var headerBuilder = new StringBuilder();

            // Header columns must be appended in the same order as the cells in WriteLine, or
            // values land under the wrong heading.
            WriteHeaderDocName(headerBuilder);

            WriteHeaderDocHandle(headerBuilder);

            WriteHeaderDocPopUrl(headerBuilder);

            WriteHeaderDocType(headerBuilder);

            WriteHeaderDocDate(headerBuilder);

            WriteHeaderDocDateStored(headerBuilder);

            WriteHeaderDocTimeStored(headerBuilder);

            WriteHeaderNormalKws(headerBuilder);

            WriteHeaderSikgKw(headerBuilder);

            WriteHeaderMikgKw(headerBuilder);

            // Every column, including the last, ends with a comma, so each header and data line
            // carries one trailing empty field.
            sw.WriteLine(headerBuilder.ToString());
        }

        /// <summary>
        /// Writes the header column for the Doc Name
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocName(StringBuilder sb)
        {
            if (this._options.IncludeDocName)
            {
                sb.Append(Strings.GetString("STR_RC_DOCUMENTNAME"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Doc Handle
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocHandle(StringBuilder sb)
        {
            if (this._options.IncludeDocHandle)
            {
                sb.Append(Strings.GetString("STR_RC_DOCUMENTHANDLE"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Pop Url
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocPopUrl(StringBuilder sb)
        {
            if (this._options.IncludeDocPopUrl)
            {
                sb.Append("URL");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Doc Type
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocType(StringBuilder sb)
        {
            if (this._options.IncludeDocType)
            {
                sb.Append(Strings.GetString("STR_RC_DOCUMENTTYPE"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Doc Date
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocDate(StringBuilder sb)
        {
            if (this._options.IncludeDocDate)
            {
                sb.Append(Strings.GetString("STR_RC_DOCUMENTDATE"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Doc Date Stored
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocDateStored(StringBuilder sb)
        {
            if (this._options.IncludeDocDateStored)
            {
                sb.Append(Strings.GetString("STR_RC_DATESTORED"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the header column for the Doc Time Stored
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderDocTimeStored(StringBuilder sb)
        {
            if (this._options.IncludeDocTimeStored)
            {
                sb.Append(Strings.GetString("STR_RC_TIMESTORED"));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the Normal Keyword columns
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderNormalKws(StringBuilder sb)
        {
            foreach (KeywordType kwType in this._normalKeywords)
            {
                sb.Append(kwType.NameLocalized);
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the SIKG column
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderSikgKw(StringBuilder sb)
        {
            foreach (KeywordType kwType in this._sikgKeywordMap.SelectMany(s => (IEnumerable<KeywordType>)s.Value))
            {
                sb.Append(kwType.NameLocalized);
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the MIKG column
        /// </summary>
        /// <param name="sb">The output to write</param>
        private void WriteHeaderMikgKw(StringBuilder sb)
        {
            // Must mirror the skip check in WriteCellMikgKws so header and data lines keep the
            // same column count.
            if (this.SkipMikgs)
            {
                return;
            }

            foreach (KeywordType kwType in this._mikgKeywordMap.SelectMany(m => (IEnumerable<KeywordType>)m.Value))
            {
                sb.Append(kwType.NameLocalized);
                sb.Append(",");
            }
        }

        private static string EscapeCSVString(string value, bool sanitizeData)
        {
            // Doubling embedded quotes keeps a value inside its surrounding quotes; the sanitizing
            // step then handles formula-leading text when sanitizeData is set.
            return value.Replace("\"", "\"\"").SanitizeCsvString('\'', sanitizeData);
        }

        /// <summary>
        ///   Writes the csv data for the specified document.
        /// </summary>
        /// <param name="sw">The stream writer to write to to</param>
        /// <param name="document">Document to get the keywords. Must already have the keywords populated fetched from DB.</param>
        public void WriteLine(StreamWriter sw, Document document)
        {
            // Sanitizing is on unless the data source's system properties disable it, and it is
            // looked up once per line.
            var sanitize = !SystemProperties.GetSystemProperties(this._options.Session.DataSourceName).DisableCSVSanitization;

            var line = new StringBuilder();

            // Cells follow the header order exactly; the handle and date cells are not sanitized
            // because they are numbers and formatted dates.
            WriteCellDocName(document, line, sanitize);

            WriteCellDocHandle(document, line);

            WriteCellDocPopUrl(document, line, sanitize);

            WriteCellDocType(document, line, sanitize);

            WriteCellDocDate(document, line);

            WriteCellDocDateStored(document, line);

            WriteCellDocTimeStord(document, line);

            WriteCellNormalKws(document, line, sanitize);

            WriteCellsSikgKws(document, line, sanitize);

            // Throws when any multiple instance keyword would be written and skipMikgs is not set,
            // so such a configuration fails on the first line.
            WriteCellMikgKws(document, line);

            sw.WriteLine(line.ToString());
        }

        /// <summary>
        /// Writes the column for the Doc Name
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        /// <param name="sanitizeData">The indicator if the CSV data should be sanitized of formula injection elements</param>
        private void WriteCellDocName(Document document, StringBuilder sb, bool sanitizeData)
        {
            if(this._options.IncludeDocName)
            {
                // The value is wrapped in quotes after escaping, so commas and line breaks inside
                // a name stay in one cell.
                sb.Append(@"""" + EscapeCSVString(document.NameLocalized, sanitizeData) + @"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Handle
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        private void WriteCellDocHandle(Document document, StringBuilder sb)
        {
            if (this._options.IncludeDocHandle)
            {
                sb.Append(string.Format(@"""{0}""", document.ID));
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Pop Url
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        /// <param name="sanitizeData">The indicator if the CSV data should be sanitized of formula injection elements</param>
        private void WriteCellDocPopUrl(
            Document document, StringBuilder sb, bool sanitizeData)
        {
            if (this._options.IncludeDocPopUrl)
            {
                // The URL template is filled with the document ID at index 0; the opening quote is
                // appended here, and the closing one after the optional checksum.
                sb.Append(@"""" + string.Format(this._options.DocPopUrl, document.ID).SanitizeCsvString('\'', sanitizeData));

                // The checksum is appended after sanitizing and assumes the template already
                // contains a query string, since it starts with an ampersand.
                if (this._options.EnableDocPopChecksum)
                {
                    // Reading DocPopChecksumKey throws a ConfigurationErrorsException if the key
                    // is not configured, so a missing key stops the export.
                    var checksumCreator = new ChecksumCreator(document.ID, this._options.DocPopChecksumKey);
                    sb.Append("&chksum=");
                    sb.Append(checksumCreator.CreateChecksum());
                }

                sb.Append(@"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Type
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        /// <param name="sanitizeData">The indicator if the CSV data should be sanitized of formula injection elements</param>
        private void WriteCellDocType(Document document, StringBuilder sb, bool sanitizeData)
        {
            if(this._options.IncludeDocType)
            {
                sb.Append(@"""" + EscapeCSVString(document.DocumentType.NameLocalized, sanitizeData) + @"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Date
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        private void WriteCellDocDate(Document document, StringBuilder sb)
        {
            if(this._options.IncludeDocDate)
            {
                // ToShortDateString uses the current thread culture, so the date format varies
                // with the server locale.
                sb.Append(@"""" + document.DocumentDate.ToShortDateString() + @"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Date Stored
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        private void WriteCellDocDateStored(Document document, StringBuilder sb)
        {
            if(this._options.IncludeDocDateStored)
            {
                sb.Append(@"""" + document.DateStored.ToShortDateString() + @"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the column for the Doc Time Stored
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        private void WriteCellDocTimeStord(Document document, StringBuilder sb)
        {
            if(this._options.IncludeDocTimeStored)
            {
                // This shows only the time part of DateStored, formatted in the current culture.
                sb.Append(@"""" + document.DateStored.ToLongTimeString() + @"""");
                sb.Append(",");
            }
        }

        /// <summary>
        /// Writes the columns for the Normal Keywords
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        /// <param name="sanitizeData">The indicator if the CSV data should be sanitized of formula injection elements</param>
        private void WriteCellNormalKws(Document document, StringBuilder sb, bool sanitizeData)
        {
            if (this.ContainsNormalKeywords)
            {
                OutputKeywords(ref sb, this._options.Session, document, this._normalKeywords,
                               KeywordRecordType.StandaloneKeywordRecordType, sanitizeData);
            }
        }

        /// <summary>
        /// Writes the columns for the SIKGs
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        /// <param name="sanitizeData">The indicator if the CSV data should be sanitized of formula injection elements</param>
        private void WriteCellsSikgKws(Document document, StringBuilder sb, bool sanitizeData)
        {
            if (this.ContainsSikg)
            {
                // Each single instance group writes its own columns, in the same dictionary order
                // the header used.
                foreach (KeyValuePair<KeywordRecordType, KeywordTypeList> kv in this._sikgKeywordMap)
                {
                    OutputKeywords(ref sb, this._options.Session, document, kv.Value, kv.Key, sanitizeData);
                }
            }
        }

        /// <summary>
        /// Writes the columns for the MIKGs
        /// Multiple instance keyword groups are not supported
        /// </summary>
        /// <param name="document">The Meldanix Document to write</param>
        /// <param name="sb">The output to write</param>
        private void WriteCellMikgKws(Document document, StringBuilder sb)
        {
            if (this.SkipMikgs)
            {
                return;
            }

            if (this.ContainsMikg)
            {
                throw new NotSupportedException("Multiple instance keyword groups are not supported.");
            }
        }

        #region Private Methods

        /// <summary>
        ///   Iterates through docTypeIds to call the helper to initialize the parts
        /// </summary>
        private void InitializeKeywordsToDisplay(List<long> docTypeIds)
        {
            // The first document type that exists and passes the privilege check seeds the lists;
            // later types then add to them or narrow them.
            bool isFirstDocType = true;

            // If neither keyword option is set, no keyword columns are built and only the
            // document-level columns appear.
            if (this._options.IncludeCommonKeywords || this._options.IncludeAllKeywords)
            {
                for (int i = 0; i < docTypeIds.Count; i++)
                {
                    // If the user specifically requested information for a Do type then, based on the
                    // OverrideDocTypeSecurity setting use the session security or override the security and
                    // retrieve the DocType information
                    // If the user does not exist at this point or does not have the correct privileges,
                    // we should not try to process this DT. 
                    var docType = this._options.OverrideDocTypeSecurity ? DocumentType.FromID(this._options.Session.DataSourceName, docTypeIds[i]) : DocumentType.FromID(this._options.Session, docTypeIds[i]);
                    // With the override, only the archive privilege is checked; otherwise the
                    // report view privilege is checked per document type.
                    var hasPrivs = this._options.OverrideDocTypeSecurity
                            ? User.AccessPermissionsWithOverrides(this._options.Session, ClientPrivilege.ArchivePathsArchivePrivilege)
                            : User.GetDocumentTypePrivileges(this._options.Session,
                                            DocumentPrivilege.DisplayViewInDocumentTypeReports, docTypeIds[i]);
                    // Types that do not resolve or fail the privilege check are skipped without
                    // affecting which type counts as first.
                    if (docType != null && hasPrivs)
                    {
                        InitializeKeywordsToDisplay(docType, isFirstDocType);
                        if (isFirstDocType)
                        {
                            isFirstDocType = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Determines the keywords to display on the csv file
        /// </summary>
        /// <param name="docType">all of the keywords pertinent to this doc type, won't be null</param>
        /// <param name="isFirstDocType">Whether this is the first document type processed</param>
        private void InitializeKeywordsToDisplay(DocumentType docType, bool isFirstDocType)
        {
            IEnumerable<KeywordRecordType> krtListForDisplay = KeywordDisplayUtility.GetDisplayKeywords(docType);

            foreach (KeywordRecordType krt in krtListForDisplay)
            {
                KeywordStorageType kwType = krt.Type;
                switch (kwType)
                {
                    case KeywordStorageType.StandaloneKeywordType:
                        AddToKeywordTypesToList(this._options, docType, isFirstDocType, krt, this._normalKeywords);
                        break;
                    case KeywordStorageType.SingleInstance:
                        KeywordTypeList sikgList;
                        // Groups not met on the first type are ignored in common-keyword mode,
                        // because a group missing from the first type can't be common to all.
                        if (!this._sikgKeywordMap.TryGetValue(krt, out sikgList))
                        {
                            // If this is the first doc type or we are including all keywords add
                            // to the collection of single instance keywords.  
                            if (isFirstDocType || this._options.IncludeAllKeywords)
                            {
                                sikgList = new KeywordTypeList();
                                this._sikgKeywordMap.Add(krt, sikgList);
                            }
                        }

                        // A null list means the group was not created, so its keywords are left
                        // out.
                        if (sikgList != null)
                        {
                            AddToKeywordTypesToList(this._options, docType, isFirstDocType, krt, sikgList);
                        }
                        break;
                    case KeywordStorageType.MultipleInstance:
                        KeywordTypeList mikgList;
                        if (!this._mikgKeywordMap.TryGetValue(krt, out mikgList))
                        {
                            // If this is the first doc type or we are including all keywords add
                            // to the collection of multiple instance keywords.  
                            if (isFirstDocType || this._options.IncludeAllKeywords)
                            {
                                mikgList = new KeywordTypeList();
                                this._mikgKeywordMap.Add(krt, mikgList);
                            }                        
                        }
                        
                        if (mikgList != null)
                        {
                            AddToKeywordTypesToList(this._options, docType, isFirstDocType, krt, mikgList);
                        }
                        break;
                }
            }
        }

        private static void AddToKeywordTypesToList(Options options, DocumentType docType, bool isFirstDocType,
                                                    KeywordRecordType kwRecord, KeywordTypeList outList)
        {
            // Hidden keyword types are skipped, and duplicate IDs are added only once.
            Action<KeywordRecordType, KeywordTypeList> doAdd = delegate(KeywordRecordType kwr, KeywordTypeList destList)
                                                            {
                                                                foreach (KeywordType kw in kwr.KeywordTypes)
                                                                {
                                                                    // If the keyword type is not hidden for this user and the 
                                                                    // destList doesn't already contain it
                                                                    if (!docType.IsKeywordTypeHiddenForSession(options.Session, kw) &&
                                                                        destList.Find(kw.ID) == null)
                                                                    {
                                                                        destList.Add(kw);
                                                                    }
                                                                }
                                                            };

            Action<KeywordTypeList, KeywordTypeList> doMatchIntersection
                = delegate(KeywordTypeList referenceList, KeywordTypeList commonList)
                  {
                      // Iterating backwards lets RemoveAt run without skipping the element that
                      // moves into the freed slot.
                      for (int i = commonList.Count - 1; i >= 0; i--)
                      {
                          KeywordType kt = commonList[i];
                          if (referenceList.Find(kt.ID) == null)
                          {
                              commonList.RemoveAt(i);
                          }
                      }
                  };

            // In all-keywords mode every type adds to the union; otherwise the first type alone
            // sets the starting list.
            if (isFirstDocType || options.IncludeAllKeywords)
            {
                doAdd(kwRecord, outList);
                return;
            }

            // Keeps only keyword types also present for this type. Example: first type {A,B,C},
            // this type {B,C,D} leaves {B,C}.
            if (options.IncludeCommonKeywords)
            {
                var tmpList = new KeywordTypeList();
                doAdd(kwRecord, tmpList);
                doMatchIntersection(tmpList, outList);
            }
        }

        /// <summary>
        ///   Writes the keywords to the provided sb 
        /// </summary>
        private static void OutputKeywords(ref StringBuilder sb, Session session, Document doc,
                                           KeywordTypeList filterKwTypes, KeywordRecordType kwRecordType, bool sanitizeData, long kwRecordTypeInstanceId = 0)
        {
            Func<string, string> sanitize = (value) =>
            {
                return value.Replace("\"", "\"\"").SanitizeCsvString('\'', sanitizeData);
            };

            KeywordRecord kwRecord = null;
            // For multiple instance records the instance ID, which defaults to 0, picks the
            // record; other records take the first whose type ID matches.
            if (kwRecordType.Type == KeywordStorageType.MultipleInstance)
            {
                doc.TryGetKeywordRecord(kwRecordType, kwRecordTypeInstanceId, out kwRecord);
            }
            else
            {
                foreach (KeywordRecord krt in doc.KeywordRecords)
                {
                    if (krt.KeywordRecordTypeID == kwRecordType.ID)
                    {
                        kwRecord = krt;
                        break;
                    }
                }
            }

            Keyword kw = default(Keyword);

            foreach (KeywordType kwType in filterKwTypes)
            {
                // The value is taken from the document's first keyword of this type, not from the
                // record found above.
                if (doc.TryGetFirstKeyword(kwType, out kw))
                {
                    if (kwType.Masked)
                    {
                        // Masked keywords are written in their masked form, never as the raw
                        // normalized value.
                        MaskedString maskValue = kwType.MaskedString;

                        maskValue.SetValue(kw.GetNormalizedString(), MaskedString.Format.Mask);

                        string output = maskValue.GetString(MaskedString.Format.Mask);

                        output = sanitize(output);

                        sb.Append(@"""" + output + @"""");
                    }
                    else
                    {
                        string unconverted = kw.GetNormalizedString();

                        string output = sanitize(unconverted);

                        sb.Append(@"""" + output + @"""");
                    }
                }

                // The comma is appended even when the document has no such keyword, so an empty
                // cell keeps the columns aligned.
                sb.Append(",");
            }
        }
        #endregion


        private class Options
        {
            private readonly Element _elem;

            public Options(Session session, Element elem)
            {
                this._elem = elem;
                this.Session = session;
            }

            public Session Session { get; private set; }

            public bool IncludeDocName
            {
                get
                {
                    return this._elem.ContainsProperty("name");
                }
            }

            public bool IncludeDocHandle
            {
                get
                {
                    return this._elem.ContainsProperty("handle");
                }
            }

            public bool IncludeDocPopUrl
            {
                get
                {
                    return this._elem.ContainsProperty("docpopurl");
                }
            }

            public bool EnableDocPopChecksum
            {
                get
                {
                    // The key must be present and hold a value Convert.ToBoolean accepts; for
                    // example, "true" enables the checksum, and a value it can't parse throws.
                    return this._elem.ContainsProperty("enableDocPopChecksum")
                           && Convert.ToBoolean(this._elem["enableDocPopChecksum"]);
                }
            }

            public bool IncludeDocType
            {
                get
                {
                    return this._elem.ContainsProperty("doctype");
                }
            }

            public bool IncludeDocDate
            {
                get
                {
                    return this._elem.ContainsProperty("docdate");
                }
            }

            public bool IncludeDocDateStored
            {
                get
                {
                    return this._elem.ContainsProperty("docdatestored");
                }
            }

            public bool IncludeDocTimeStored
            {
                get
                {
                    return this._elem.ContainsProperty("doctimestored");
                }
            }

            public bool IncludeAllKeywords
            {
                get
                {
                    return this._elem.ContainsProperty("allkeywords");
                }
            }

            public bool IncludeCommonKeywords
            {
                get
                {
                    return this._elem.ContainsProperty("commonkeywords");
                }
            }

            public string DocPopUrl
            {
                get
                {
                    return Convert.ToString(this._elem["docpopurl"]);
                }
            }

            public string DocPopChecksumKey
            {
                get
                {
                    // When the checksum is disabled the key stays empty, so this getter always
                    // throws; callers read it only after checking EnableDocPopChecksum.
                    var key = string.Empty;
                    if (EnableDocPopChecksum)
                    {
                        key = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value;
                    }

                    if (string.IsNullOrWhiteSpace(key))
                    {
                        throw new
                            ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
                    }

                    return key;
                }
            }

            /// <summary>
            /// Presence of the property alone turns the option on; its value is not read.
            /// </summary>
            public bool SkipMikgs => this._elem.ContainsProperty("skipMikgs");


            public bool OverrideDocTypeSecurity => this._elem.ContainsProperty("docTypeSecurityOverride");
        }
    }
}
