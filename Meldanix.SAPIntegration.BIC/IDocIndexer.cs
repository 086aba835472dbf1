using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Data;
using Microsoft.Extensions.Logging;
using Meldanix.Logging; using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.SAPIntegration.BIC
{
    /// <summary>
    /// Core logic for recognizing and processing IDocs sent by the BIC.
    /// All methods and members of this class are thread-safe.
    /// </summary>
    public class IDocIndexer
    {
        /// <summary>
        /// Each thread keeps its own log item, which keeps concurrent ProcessData calls apart. The
        /// item is replaced at the start of every ProcessData call and stays set until
        /// ClearCurrentLogItem runs on the same thread.
        /// </summary>
        [ThreadStatic]
        static BicLogInfo m_CurrentLogItem;
        
        #region privatemethods

        /// <summary>
        /// Core constructor. Thread-static class and should not be instantiated.
        /// </summary>
        private IDocIndexer() { }

        /// <summary>
        /// Fires when the IDocIndexer Processes a message. 
        /// Informative UI only. Not guaranteed to fire.
        /// </summary>
        public static event EventHandler ProcessMessage;

        #endregion
        #region internalmethods

        /// <summary>
        /// Get the transaction log item for the current thread.
        /// </summary>
        /// <returns>The log item at the time of the call.</returns>
        internal static BicLogInfo GetCurrentLogItem()
        {
            return m_CurrentLogItem;
        }
        
        /// <summary>
        /// Clears the current log item.
        /// </summary>
        internal static void ClearCurrentLogItem()
        {
            m_CurrentLogItem = null;
        }
        
        /// <summary>
        /// Parses and applies the data received from the BIC.
        /// </summary>
        /// <param name="session">Instance of an OnBase session authenticated as a valid user.</param>
        /// <param name="data">Raw data from a service.</param>
        /// <param name="idocType">Type of the IDoc.</param>
        /// <param name="currentTransactionId">Transaction ID of the request.</param>
        /// <param name="currentQueueID">QueueID of current item being processed.</param>
        /// <returns>Result of calling this method with the given data. Status is Complete or Error.</returns>
        internal static IDocResult ProcessData(
            Session session, byte[] data, BicItemInfo.IDocType idocType, long currentTransactionId, long currentQueueID)
        {
            // The log item must exist before parsing, because ProcessIDoc later writes the GUID
            // and document ID onto it.
            m_CurrentLogItem = new BicLogInfo(currentTransactionId, BicLogInfo.ActionType.UNKNOWN, currentQueueID);
            IDoc doc = ParseIDoc(data, idocType);
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Finding configuration for sent IDoc with ID: " + doc.IdString);
            // The configuration is matched on both the IDoc ID string and the message type; when
            // neither matches, processing stops before any SAP or document work is done.
            IDocInfo info = Config.GetIDocInformation().FindWithMessageType(doc.IdString, doc.MessageType);
            if (info == null)
            {
                throw new Exception("No IDoc Configuration found for this IDoc type");
            }
            return ProcessIDoc(session, doc, info, currentTransactionId);
        }

        /// <summary>
        /// Parses the binary data from the BIC to the data model
        /// used by BIC Indexing and Load tasks.
        /// </summary>
        /// <param name="data">Raw data from the BIC.</param>
        /// <param name="idocType">Expected type of IDoc being parsed.</param>
        /// <returns>Data model of the data.</returns>
        internal static IDoc ParseIDoc(byte[] data, BicItemInfo.IDocType idocType)
        {
            IDoc doc = null;

            switch (idocType)
            {
                // The stream is disposed once the reader returns, so the readers must not keep it
                // beyond the call.
                case BicItemInfo.IDocType.MELDANIX:
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Parsing Meldanix IDoc.");

                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        doc = ReadMeldanixIDoc(stream);
                    }

                    break;

                case BicItemInfo.IDocType.XML:
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Parsing XML IDoc.");

                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        doc = ReadXmlIDoc(stream);
                    }

                    break;

                default:
                    throw new Exception("Unrecognized idoc format.");
            }

            return doc;
        }

        /// <summary>
        /// Read XML data as retrieved from the BIC.
        /// </summary>
        /// <returns>The IDoc the XML represents.</returns>
        private static IDoc ReadXmlIDoc(Stream stream)
        {
            IDoc doc = null;
            try
            {
                // Setting XmlResolver to null stops the reader from resolving external resources
                // while it loads the IDoc.
                using (XmlReader xr = XmlReader.Create(stream, new XmlReaderSettings() { XmlResolver = null }))
                {
                    doc = new IDoc(new XPathDocument(xr));

                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "IDocument update packet loaded.");
                }
            }
            catch(Exception ex) 
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "IDocument update packet not loaded .");

                ErrorViewerWriter.Write(
                    ex, //exception
                    true, //Log critical
                    null, // No Stack Trace
                    LogLevel.Error);

                if (ex.InnerException != null)
                {
                   
                    Logger.ILogger.LogTraceProfile(LogLevel.Error, "Inner stack trace: " + ex.InnerException.StackTrace);
                  
                }
                 
            }

            return doc;
            
        }
        
        /// <summary>
        /// Selects a single value of an XPath.
        /// </summary>
        /// <param name="Nav">Instance of `XPathNavigator` to read from.</param>
        /// <param name="strXPath">XPath of data to retrieve.</param>
        /// <param name="strVal">Out parameter. Resulting value.</param>
        /// <returns>True if success. False otherwise.</returns>
        internal static bool SelectSingleValue(XPathNavigator Nav, string strXPath, ref string strVal)
        {
            bool blnRet = false;

            XPathNodeIterator iter = Nav.Select(strXPath);

            // An XPath with no match sets the value to an empty string and returns false; callers
            // still format and apply that empty value.
            if (iter.Count == 0)
            {
                strVal = "";
            }
            else
            {
                // When several nodes match, only the first node's string value is used.
                iter.MoveNext();
                strVal = iter.Current.Value;
                blnRet = true;
            }

            return blnRet;
        }

        /// <summary>
        /// Selects a list of nodes from XML.
        /// </summary>
        /// <param name="Nav">Instance of `XPathNavigator` to read from.</param>
        /// <param name="strRelativeXPath">XPath of node to retrieve.</param>
        /// <returns>An ArrayList of values.</returns>
        internal static ArrayList SelectValues(XPathNavigator Nav, string strRelativeXPath)
        {
            XPathNodeIterator iter = Nav.Select(strRelativeXPath);
            ArrayList list = new ArrayList();

            while (iter.MoveNext())
            {
                list.Add(iter.Current.Value);
            }

            return list;
        }

        /// <summary>
        /// Queries the destination with the given OnBase ID.
        /// </summary>
        /// <param name="dest">SAP Destinaiton being queried.</param>
        /// <param name="strTableName">Link Table to query.</param>
        /// <param name="strDocID">SAP ID of document discovered, if found.</param>
        /// <param name="possibleGUIDs">List of OnBase IDs to query.</param>
        /// <param name="resultset">Out parameter. [ID][GUID] pairs.</param>
        /// <returns>True if the destination "satisfies" the query. False otherwise (used to indicate "tried and failed" rather than "tried and succeeded coincidentally").</returns>
        public static bool QueryForGUID(SAPDestination dest, string strTableName, ref string strDocID, ArrayList possibleGUIDs, ref ResultSet resultset)
        {
            bool qualified = false;
            int i = 0;
            string response = "";
            string arcDocId = "";
            SAPTableReader reader = DataServiceFactory.NewTableReaderService(dest);
            reader.QueryTable = strTableName;
            reader.RowSkip = 0;
            // Rows are read in a single page of up to 1024 starting at the first row.
            reader.RowCount = 1024;
            reader.NoData = false;

            ResultSet currentResult = new ResultSet();
            resultset = new ResultSet();

            // The loop stops at the first candidate ID whose query returns rows, so at most one
            // ID's rows are copied into the result set; later IDs are never queried.
            while ((i < possibleGUIDs.Count) && (currentResult.RowCount <= 0))
            {
                arcDocId = (string)possibleGUIDs[i];
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Querying SAP for ID: " + arcDocId);
                reader.AddQueryField("ARC_DOC_ID");
                // Single quotes in the ID are doubled so the value stays inside the quoted literal
                // of the where clause.
                reader.AddWhereClause("OBJECT_ID EQ '" + (arcDocId == null ? arcDocId : arcDocId.Replace("'", "''")) + "'");

                response = reader.Read(out currentResult);
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "SAP Response Message: " + response);

                // Check for legititimate SAP error
                if ((response == null) &&
                (!qualified))
                {
                    // This destination can respond 
                    qualified = true;
                }

                if (currentResult.RowCount > 0)
                {
                    for (int j = 0; j < currentResult.RowCount; j++)
                    {
                        resultset.AddRow(currentResult.GetRow(j));
                    }

                    strDocID = arcDocId;
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Found Business object for ID: " + strDocID);

                    // The reader and the buffer are cleared on both branches so that fields and
                    // where clauses from the previous ID do not pile up on the next query.
                    currentResult.Clear();
                    reader.Clear();

                    i++;
                    break;
                }
                else
                {
                    currentResult.Clear();
                    reader.Clear();
                    i++;
                }
            }

            return qualified;
               
        }
     
        /// <summary>
        /// Reads XML data following the Meldanix format. This format is no longer supported.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>Always null.</returns>
        private static IDoc ReadMeldanixIDoc(Stream stream)
        {
            return null;
        }

        /// <summary>
        /// Gets a link table for a sender of an specific IDoc.
        /// </summary>
        /// <param name="info">IDoc to look up.</param>
        /// <param name="strSender">Sender to use.</param>
        /// <returns>The link table that should be queried by the BIC.</returns>
        private static string GetLinkTable(IDocInfo info, string strSender)
        {
            // A sender-specific table takes precedence; when the sender has no override entry, the
            // default link table is used.
            string strRet = info.LinkTableOverrides[strSender];
            if (strRet == null)
            {
                // If the table hasn't been overridden (no mapping for the sender), return the default.
                strRet = info.LinkTable;
            }

            return strRet;
        }

        /// <summary>
        /// Processes the IDoc received by the BIC.
        /// </summary>
        /// <param name="session">Session to use for OnBase transactions.</param>
        /// <param name="idoc">The decoded IDoc.</param>
        /// <param name="info">IDoc information needed to decode the IDoc.</param>
        /// <param name="currentTransactionId">Current transaction ID.</param>
        /// <returns>IDoc Result of the attempt to process.</returns>
        private static IDocResult ProcessIDoc(Session session, IDoc idoc, IDocInfo info, long currentTransactionId)
        {
            IDocResult ret = new IDocResult(IDocResultStatus.Incomplete);
            DataAccess da = new DataAccess(session);

            SAPDestination dest = da.GetDestinations().FindBySenderID(idoc.Sender);

            if (dest == null)
            {
                throw new Exception("Sender does not exist. Unable to contact SAP.");
            }

            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Destination found for sender: " + idoc.Sender);

            string strLinkTable = GetLinkTable(info, idoc.Sender);
          
            string strDocID = "";
            string Id = "";
            ResultSet Results = null;

            // The IDoc number list is handed over as the candidate object IDs. Id receives
            // whichever candidate matched and is used later as the business object number on
            // history and records.
            if (QueryForGUID(dest, strLinkTable, ref Id, idoc.DocNum,ref Results) == true) //this is our IDOC Num
            {
                for (int i = 0; i < Results.RowCount; i++)
                {                    
                    // The ARC_DOC_ID values coming back from SAP may be padded, so they are
                    // trimmed before the document lookup.
                    strDocID = ((string)(Results.GetRow(i))["ARC_DOC_ID"]).Trim();
                    m_CurrentLogItem.OnBaseGUID = strDocID;
                    // Find corresponding GUID...
                    
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Querying for document: " + strDocID);

                    SAPDocumentInfo DocInfo = da.GetDocument(strDocID);

                    if (DocInfo == null)
                    {
                        throw new Exception("Server configuration Error. GUID does not have a document on queried system: " + strDocID);
                    }

                    // Process each document component
                    foreach (DocumentComponentInfo componentInfo in DocInfo.Components.GetDocumentComponentInfoList())
                    {
                        Document doc = Document.FromID(session, componentInfo.OnBaseDocId);
                        m_CurrentLogItem.DocID = componentInfo.OnBaseDocId;
                        BicHistoryInfo History = new BicHistoryInfo(currentTransactionId, Id, strDocID, componentInfo.OnBaseDocId);
                        
                        ProcessDocument(session, doc, idoc, info, History, Id);
                    }
                }

                // Set return
                ret.Status = IDocResultStatus.Complete; 
            }

            return ret;
        }

        /// <summary>
        /// Processes a document according to the IDoc.
        /// </summary>
        /// <param name="session">Current session with OnBase using valid credentials.</param>
        /// <param name="doc">OnBase document to update.</param>
        /// <param name="idoc">IDoc containing updates.</param>
        /// <param name="info">Information about how to apply data from `idoc` to `doc`.</param>
        /// <param name="History">Current transaction information to index.</param>
        /// <param name="strDocNum">ID of sender sent in IDoc.</param>
        private static void ProcessDocument(Session session, Document doc, IDoc idoc, IDocInfo info, BicHistoryInfo History, string strDocNum)
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Processing component with OnBase ID: " + Convert.ToString(doc.ID));

            XPathNavigator Nav = idoc.UpdatePacket.CreateNavigator();
            KeywordList NewKeys = null;
            KeywordType KeywordType = null;

            KeywordRecordType RecordType = null;
            KeywordRecord Record = null;
            KeywordType SAPCustomerKeywordType = null;
            Hashtable KeywordLists = new Hashtable();


            try
            {
                bool blnUpdateRecord = false;
                string strVal = "";

                foreach (IDocInfo.Mapping item in info.Mappings)
                {
                    // Item is MultiInstance if the type of storage is a record
                    Meldanix.Keywords.KeywordStorageType StorageType = 0;
                    bool blnTypeFound = LocateKeyGroupType(
                        session,
                        doc.DocumentType,
                        item.KeyTypeName,
                        ref StorageType,
                        ref RecordType);

                    strVal = "";

                    if (StorageType == Meldanix.Keywords.KeywordStorageType.MultiValue)
                    {
                        // Locate or create targetted instance
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Map Item is for a multi-instance keyword group.");
                        string strXPath = item.SapField;

                        // One record instance is shared by all multi-instance mappings of this
                        // document, so it is located or created only for the first such mapping.
                        // Later mappings write into the same record.
                        if (Record == null)
                        {
                            // When no existing record matches the business object number, a new
                            // record is returned and filled, then attached after the mapping loop.
                            blnUpdateRecord = LocateRecordInstanceForBusinessObjectID(session, doc, RecordType, strDocNum, ref Record);

                            if (!blnUpdateRecord)
                            {
                                // Not a legit update. Set the keyword to the indexed doc num.
                                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "IDoc is for a new business object. Creating new record.");
                                Record.SetKeywordLocalized(KeywordType.GetKeywordTypes(session.DataSourceName).Find(75), strDocNum);
                            }

                        }

                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Locating data at mapping: " + strXPath);
                        SelectSingleValue(Nav, strXPath, ref strVal);
                        strVal = CheckAndFormatDate(strVal, item.KeyTypeName, session);
                        Record.SetKeywordLocalized(KeywordType.GetKeywordTypes(session.DataSourceName).Find(item.KeyTypeName), strVal);
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Updated value: " + strVal);

                        LogKeywordUpdate(History, item.KeyTypeName, strVal);
                    }
                    else if (StorageType == Meldanix.Keywords.KeywordStorageType.SingleValue && blnTypeFound)
                    {
                        // Locate targetted keyword single value instance
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Locating data at mapping: " + item.SapField);
                        SelectSingleValue(Nav, item.SapField, ref strVal);

                        // Locate SAP KEY
                        KeywordRecordList Records = doc.KeywordRecords.GetRecordsForGroup(RecordType.ID);
                        strVal = CheckAndFormatDate(strVal, item.KeyTypeName, session);
                        KeywordType KeywordTypeTmp = KeywordType.GetKeywordTypes(session.DataSourceName).Find(item.KeyTypeName);
                        Keyword KeywordTmp = (Keyword)KeywordType.CreateKeyword(session, KeywordTypeTmp);
                        KeywordTmp.SetLocalizedString(strVal);

                        // The first existing record of the group receives the value; when the
                        // group has no record yet, the keyword is added to the document and stored
                        // at once.
                        if (Records.Count > 0)
                        {
                            // We found the SAP KEY Keyword Group, set the keyword
                             Records[0].SetKeyword(KeywordTmp);
               
                        }
                        else
                        {
                            // We couldn't find the SAP KEY keyword group, add it.
                           doc.AddKeyword(KeywordTmp);
                           doc.StoreKeywords();
                        }

                         Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Updated value: " + strVal);
                        // Log the keyword name and update values
                        LogKeywordUpdate(History, item.KeyTypeName, strVal);

                    }
                    else
                    {
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Map Item is for a floating keyword.");

                        // Floating keywords are gathered per keyword type name across mappings, so
                        // two mappings to the same type build one list rather than overwriting
                        // each other.
                        if (!KeywordLists.ContainsKey(item.KeyTypeName))
                        {
                            NewKeys = new KeywordList();
                        }
                        else
                        {
                            NewKeys = (KeywordList)KeywordLists[item.KeyTypeName];
                        }
                        ApplyKeywordsofType(session, item, Nav, ref doc, ref NewKeys, ref KeywordType, History);
                        KeywordLists[item.KeyTypeName] = NewKeys;
                    }
                }

                // Each collected list is applied as one update for its type, with the type taken
                // from the first keyword. Empty lists are skipped, so a mapping whose XPath found
                // nothing does not clear existing values.
                foreach (string key in KeywordLists.Keys)
                {
                    NewKeys = (KeywordList)KeywordLists[key];
                    if (NewKeys.Count > 0)
                    {
                        SAPCustomerKeywordType = NewKeys[0].KeywordType;
                        DocumentUtility.UpdateKeywordsOfType(session, doc, SAPCustomerKeywordType, NewKeys);
                    }
                }

                // Only a newly created record is added; a located record is already part of the
                // document and is updated in place.
                if (!blnUpdateRecord && Record != null)
                {
                    doc.AddKeywordRecord(Record);
                }

                // AutoName is called regardless of the AutoName setting; this
                // allows documents with "after store" custom naming strategies defined.
                doc.AutoName();

                DocumentStorageProperties dsp = new DocumentStorageProperties();
                // The document is stored to the secondary storage group.
                dsp.DocumentProperties.StorageType = Meldanix.Core.StorageType.SecondaryStorageGroup;
                StorageHandler.StoreDocument(session, doc, dsp);
            }
            finally
            {
                // Keywords are stored even when an earlier step throws, so values already applied
                // are kept before the exception continues upward.
                doc.StoreKeywords();
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "All updates applied for current IDoc.");
            }
        }

        /// <summary>
        /// Formats a date via the BIC standard.
        /// </summary>
        /// <param name="strVal">Value to verify and correct.</param>
        /// <param name="type">Keyword type being set.</param>
        /// <param name="Session">OnBase DMS session.</param>
        /// <returns>Corrected value.</returns>
        internal static string CheckAndFormatDate(string strVal, string type, Session Session)
        {
            KeywordType KeywordType = null;
            KeywordType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(type);
            
            // Only Date and DateTime keyword types are reformatted; every other data type keeps
            // the raw IDoc value.
            if (KeywordType.DataType == Meldanix.Keywords.KeywordDataType.Date)
            {
                if (!String.IsNullOrEmpty(strVal))
                {
                    strVal = ParseDate(strVal, "####/##/##");
                }

            }
            else if (KeywordType.DataType == Meldanix.Keywords.KeywordDataType.DateTime)
            {
                // DateTime keywords accept either an 8-digit date or a 14-digit date and time; any
                // other length is passed through unchanged.
                if (strVal.Length == 8)
                {
                    strVal = ParseDate(strVal, "####/##/##");
                }
                else if (strVal.Length == 14)
                {
                    strVal = ParseDate(strVal, "####/##/## ##:##:##");
                }
            }

            return strVal; 
        }
        
        /// <summary>
        /// Parses the stripped  date string.
        /// </summary>
        /// <param name="value">The value. Should be valid date portion without punctuation.</param>
        /// <param name="format">The numeric format used to insert the date punctuation.</param>
        /// <returns>Converted date format.</returns>
        public static string ParseDate(string value, string format)
        {                                  

            // The value is first parsed as a long, and the digits are then laid out through the
            // custom numeric format, so "20240131" becomes "2024/01/31" before DateTime.Parse
            // reads it back. A non-numeric input throws FormatException here, and leading zeros
            // are lost in the long, so the digit count going into the format must match the
            // pattern.
            DateTime dte = DateTime.Parse(long.Parse(value).ToString(format));
            // The result is written in the current thread's culture, because the keyword setters
            // called afterwards take localized strings.
            return dte.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Logs the update of a keyword.
        /// </summary>
        /// <param name="History">Current transaction ensure for the BIC.</param>
        /// <param name="keywordname">Name of the keyword being updated.</param>
        /// <param name="keywordval">New value of the keyword.</param>
        internal static void LogKeywordUpdate(BicHistoryInfo History, string keywordname, string keywordval)
        {
            // History rows are written only when bicTrackHistory is exactly "1". The same History
            // object is mutated and inserted once per keyword.
            if (DataAccess.ConfigInfo["bicTrackHistory"] == "1")
            {
                // A separate DataAccess is opened on the configured data source for each logged
                // update, instead of using the caller's session.
                DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
                History.SAPKeyTypeName = keywordname;
                History.SAPKeyValue = keywordval;
                da.InsertBicHistory(History);
            }
        }
       
        /// <summary>
        /// Internal constants. Do not use.
        /// </summary>
        internal enum BICDateLength : long
        {
            Date =8,
            DateTime = 14,
            
        }
        /// <summary>
        /// Locates Keyword Record Structure for identified Keyword
        /// </summary>
        /// <param name="DocumentType">Document Type to search in</param>
        /// <param name="KeywordTypeName">Keyword Type Name to locate</param>
        /// <param name="Type">Type of search results - MultiValue, Keywords, or Findable keywords</param>
        /// <param name="recordType">Record Type of located Keyword Group</param>
        /// <returns>Whether keyword was located as part of a keyword group</returns>
        private static bool LocateKeyGroupType(Session session, DocumentType DocumentType, string KeywordTypeName, ref Meldanix.Keywords.KeywordStorageType Type, ref KeywordRecordType recordType)
        {
            KeywordRecordTypeList KeywordRecordTypes = DocumentType.KeywordRecordTypes;
            bool Located = false;

            // The first record type of the document type that contains the keyword type wins. If
            // none contains it, recordType is left as the last type examined and Type keeps its
            // incoming value.
            for (int i = 0; i < KeywordRecordTypes.Count; i++)
            {
                recordType = KeywordRecordTypes[i];

                // Lookups that throw for a record type are ignored, and the search moves on to the
                // next type.
                try
                {
                    if (recordType.KeywordTypes.Find(KeywordTypeName) != null)
                    {
                        Type = recordType.Type;
                        Located = true;
                        break;
                    }

                }
                catch
                {
                }
            }

            return Located;
        }

        /// <summary>
        /// Locates Record Instance In Document w/ matching OnBase ID
        /// </summary>
        /// <param name="Document">Document to search</param>
        /// <param name="RecordType">Record Type to attempt to locate</param>
        /// <param name="docnum">Value of the Keyword to locate. Typically a document ID.</param>
        /// <param name="Record">When the method returns, contains the record in Document that has the Value of a Keyword in the record, or a newly created record</param>
        /// <returns>
        /// True if a matching record was found on the document;
        /// 
        /// false otherwise (a new record was created).
        /// </returns>
        private static bool LocateRecordInstanceForBusinessObjectID(Session session, Document doc, KeywordRecordType RecordType, string docnum, ref KeywordRecord Record)
        {
            KeywordRecordList KeywordRecords = doc.KeywordRecords.GetRecordsForGroup(RecordType.ID);
            KeywordRecord KeywordValue = null;
            // A fresh record is created up front and returned whenever no existing record matches.
            Record = RecordType.CreateKeywordRecord(session);
            bool blnLocated = false;

            for (int i = 0; i < KeywordRecords.Count; i++)
            {
                KeywordValue = KeywordRecords[i];

                // The match compares only the first keyword of each record against the number,
                // using an ordinal, case-sensitive comparison.
                if (String.Compare(KeywordValue.Keywords[0].GetLocalizedString(), docnum) == 0) // SAP Doc Num is always first
                {
                    Record = KeywordValue;
                    blnLocated = true;
                    break;
                }
            }

            return blnLocated;
        }

        /// <summary>
        /// Locates Keywords of Specified Type From IDoc and Applies to Document
        /// </summary>
        /// <param name="session">OnBase session.</param>
        /// <param name="MapItem">Map Item to use</param>
        /// <param name="Nav">XML navigator representing IDoc</param>
        /// <param name="Doc">Doc to Modify</param>
        /// <param name="KeywordList">Keyword list to modify for applying changes</param>
        /// <param name="KeywordType">Keyword Type being processed</param>
        /// <param name="History">Current transaction information to log.</param>
        /// <returns>True if successful.</returns>
        private static bool ApplyKeywordsofType(Session session, IDocInfo.Mapping MapItem, XPathNavigator Nav, ref Document doc, ref KeywordList KeywordList, ref KeywordType KeywordType, BicHistoryInfo History)
        {
            bool blnSuccess = false;
            Keyword Keyword = null;
            string strXPath = MapItem.SapField;
            ArrayList KeywordValues = SelectValues(Nav, strXPath);

            KeywordTypeList KeywordTypes = doc.DocumentType.KeywordTypes;
            KeywordType = KeywordTypes.Find(MapItem.KeyTypeName);

            // A keyword type not found on the document type is skipped and false is returned; the
            // caller ignores that result.
            if (KeywordType != null)
            {
                blnSuccess = true;
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Applying updates for keywords of type: " + MapItem.KeyTypeName);

                // Every node the XPath selects becomes its own keyword, so repeated IDoc segments
                // give multiple values of one type.
                foreach (string keywordValue in KeywordValues)
                {
                    string value = keywordValue;
                    Keyword = (Keyword)KeywordType.CreateKeyword(session, KeywordType);
                    if (KeywordType.DataType == Meldanix.Keywords.KeywordDataType.Date)
                    {
                        value = ParseDate(keywordValue, "####/##/##");
                    }
                    else if (KeywordType.DataType == Meldanix.Keywords.KeywordDataType.DateTime)
                    {
                        if (value.Length == 8)
                        {
                            value = ParseDate(keywordValue, "####/##/##");
                        }
                        else if (keywordValue.Length == 14)
                        {
                            value = ParseDate(keywordValue, "####/##/## ##:##:##");
                        }
                    }

                    Keyword.SetLocalizedString(value);


                    // Values already in the list are skipped and not written to history, so
                    // duplicates from the IDoc are applied and logged once.
                    if (!KeywordList.IsKeywordPresent(Keyword))
                    {
                        KeywordList.Add(Keyword);
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Added keyword with value: " + value);
                        LogKeywordUpdate(History, Keyword.KeywordType.Name, value);
                    }
                    else
                    {
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Keyword value " + value + " is already present in the list of keywords.");
                    }
                }
            }

            return blnSuccess;
        }

        #endregion
        #region privatemethods
        /// <summary>
        /// Internal handler for BIC status updates.
        /// </summary>
        /// <param name="message">String message to send to callers.</param>
        private static void fireProcessMessage(string message)
        {
            // The handler is invoked with no sender; with no subscribers nothing is raised.
            if (ProcessMessage != null)
            {
                ProcessMessage(null, new ProcessEventArgs(message));
            }
        }
        #endregion
    }
}
