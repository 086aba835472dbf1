using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent.DataContracts;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Fake;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent
{
    /// <summary>
    /// A provider supporting the Perceptive Content document management system
    /// as the source of the documents for WorkView Universal Documents.
    /// </summary>
    public class PerceptiveDocumentProvider : IDocumentSource
    {
        private ILegacyWorkView _legacyWorkView;
        private Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider;
        private IKeywordTypeProvider _keywordTypeProvider;
        private Meldanix.Providers.IDocumentProvider _documentProvider;
        private IProviderAccess _providerAccess;
        /// <summary>
        /// Dates sent in queries use this format, e.g. 2021-03-04 13:05:09.250 for a DateTime
        /// keyword value.
        /// </summary>
        private const string PCDATE_FORMAT = @"yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// Date-only keywords are widened to a whole day, and these two formats give the first and
        /// last millisecond of that day.
        /// </summary>
        private const string PCDATE_STARTOFDAY_FORMAT = @"yyyy-MM-dd 00:00:00.000";
        private const string PCDATE_ENDOFDAY_FORMAT = @"yyyy-MM-dd 23:59:59.999";

        /// <summary>
        /// A list of key/field names supported by Perceptive Content that are not
        /// used to uniquely identify document types within a drawer.
        /// </summary>
        string[] standardPCKeywords = new[]
        {
            "Drawer",
            "Type",
            "creationUser", 
            "creationDate", 
            "modDate", 
            "modUser",
            "Field1",
            "Field2",
            "Field3",
            "Field4",
            "Field5",
            "wfStatus",
            "isInWf",
            "pages"
        };

        /// <summary>
        /// Create an instance of the PerceptiveDocumentProvider
        /// </summary>
        /// <param name="legacyWorkView">A reference to the WorkView Core</param>
        /// <param name="documentTypeProvider">A reference to a provider offering access to Document Types</param>
        /// <param name="keywordTypeProvider">A reference to a provider offering access to Keyword Types</param>
        /// <param name="documentProvider">A reference to a provider offering access to Documents</param>
        /// <param name="providerAccess">A reference to a provider offering access to all WorkView Providers</param>
        public PerceptiveDocumentProvider(ILegacyWorkView legacyWorkView, Meldanix.Providers.IDocumentTypeProvider documentTypeProvider, IKeywordTypeProvider keywordTypeProvider, Meldanix.Providers.IDocumentProvider documentProvider, IProviderAccess providerAccess)
        {
            Guard.VerifyArgumentNotNull(legacyWorkView);
            Guard.VerifyArgumentNotNull(documentTypeProvider);
            Guard.VerifyArgumentNotNull(providerAccess);
            Guard.VerifyArgumentNotNull(keywordTypeProvider);
            Guard.VerifyArgumentNotNull(documentProvider);
            _legacyWorkView = legacyWorkView;
            _documentTypeProvider = documentTypeProvider;
            _providerAccess = providerAccess;
            _keywordTypeProvider = keywordTypeProvider;
            _documentProvider = documentProvider;
        }

        /// <summary>
        /// Identifies the document management system being used for WorkView Universal Documents
        /// </summary>
        public DocumentSourceType DocumentSource { get { return DocumentSourceType.PerceptiveContent; } }

        /// <summary>
        /// Provides access to the WorkView system properties
        /// </summary>
        public Meldanix.WorkView.Providers.ISystemPropertyProvider SystemPropertyProvider { get { return _providerAccess.SystemPropertyProvider; } }

        /// <summary>
        /// Returns the value of a system property for the specified session
        /// </summary>
        /// <param name="session">The session requesting the url</param>
        /// <param name="propertyName">The system property to return</param>
        /// <returns></returns>
        private string getSystemProperty(ISession session, string propertyName)
        {
            return SystemPropertyProvider.GetSystemProperty(session.DataSourceName, propertyName);
        }

        /// <summary>
        /// Returns the optionally configured URL for the Perceptive API for the specified session
        /// </summary>
        /// <param name="session">The session requesting the url</param>
        /// <returns></returns>
        public string GetBaseAPIUrl(ISession session)
        {
            return getSystemProperty(session, @"pcAPIUrl");
        }

        /// <summary>
        /// Falls back to "SysDocumentView" when the pcDefaultViewId property is null or empty.
        /// </summary>
        public string GetDefaultViewId(ISession session)
        {
            string viewID = getSystemProperty(session, @"pcDefaultViewId");
            if (StringUtils.IsNullOrEmpty(viewID))
            {
                viewID = "SysDocumentView"; //default
            }
            return viewID;
        }

        public string GetAPIUser(ISession session)
        {
            return getSystemProperty(session, @"pcAPIUser");
        }

        /// <summary>
        /// The stored property must have the form "value-entropy", split on '-', and any other
        /// number of parts throws. A failed decrypt is swallowed and returns an empty string, and
        /// an empty or missing property also returns an empty string.
        /// </summary>
        public string GetAPIPassword(ISession session)
        {
            string obfuscatedApiPassword = getSystemProperty(session, @"pcAPIPassword");
            var apiPassword = string.Empty;
            if (StringUtils.IsNotNullOrEmpty(obfuscatedApiPassword))
            {
                string[] tokens = obfuscatedApiPassword.Split('-');
                if (tokens.Length != 2)
                {
                    throw new Exception("API password is not in an expected format.");
                }

                var cryptoHelper = Meldanix.Core.Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(session.DataSourceName, CryptoContext.WvUnity);
                var cp = new Meldanix.Core.Security.CryptoFactory.CryptoProperties();
                cp.EncryptedValue = tokens[0];
                // Algorithm 1 is used because Raw algorithm 0 gives different results for the same
                // input across app domains on .NET 4.7.1 and later.
                cp.AlgorithmID = 1; //Raw alg 0 is not stable in .NET 4.7.1 and later. It returns different results for the same input even when initialized with the same data in different app domains. The move off of Raw alg is in response to that.
                cp.Entropy = tokens[1];
                try
                {
                    apiPassword = cryptoHelper.Decrypt(cp);
                }
                catch
                {
                }
            }
            return apiPassword;
        }

        /// <summary>
        /// The extended URL is appended before substitution so that a {viewId} placeholder in
        /// either part is replaced. A "{0}" slot is always left for the caller to format with a
        /// document id.
        /// </summary>
        public string GetWebOpenUrl(ISession session)
        {
            string url = getSystemProperty(session, @"pcWebOpenUrl");
            string extendedUrl = getSystemProperty(session, @"pcWebOpenUrlEx");
            if (StringUtils.IsNotNullOrEmpty(extendedUrl))
            {
                url = url + extendedUrl;
            }
            // The check on url assumes pcWebOpenUrl is set, because a null value there combined
            // with an empty extension would throw here.
            if (url.Contains(@"{viewId}"))
            {
                url = url.Replace(@"{viewId}", GetDefaultViewId(session));
            }
            if (!url.Contains(@"{0}"))
            {
                url = url + @"{0}";
            }
            return url;
        }

        /// <summary>
        /// Returns the configured autoname pattern if available or an empty string
        /// for the current session.
        /// </summary>
        /// <param name="session">The session for which to return autoname pattern</param>
        /// <returns>An autoname pattern or an empty string</returns>
        public string GetDefaultAutoNamePattern(ISession session)
        {
            string defaultAutoNamePattern = getSystemProperty(session, @"pcDefaultAutoNamePattern");
            // With no pattern configured, documents are named like "{Drawer} - {DocType}: (Id)".
            if (!StringUtils.IsNotNullOrEmpty(defaultAutoNamePattern))
            {
                return @"{Drawer} - {DocType}: (Id)";
            }
            else
            {
                return defaultAutoNamePattern;
            }
        }

        public string GetDocumentOpenString(Meldanix.ISession session, bool forWeb = true)
        {
            if (forWeb)
            {
                return GetWebOpenUrl(session);
            }
            else
            {
                // The non-web open string is the fixed text "0.inld".
                return string.Format(@"{0}.inld", 0);
            }
        }

        public long GetDocumentCountForFolder(ISession session, IDocFolder folder, IObject wvObject, Fake.ISessionDiagnosticsHelper loggingHelper)
        {
            return GetObjectDocumentsForFolder(session, folder, wvObject, loggingHelper).Count;
        }

        public ICoreObjectList<IObjectDocument> GetObjectDocumentsForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper)
        {
            // Callers may pass no logging helper, and a business-logic helper for the session is
            // created in that case.
            if (loggingHelper == null)
            {
                loggingHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.BusinessLogic);
            }
            ICoreObjectList<IObjectDocument> objectDocuments = getObjectDocumentsForFolder(session, folder, wvObject, loggingHelper);
            loggingHelper.WriteToLog(1, () => string.Format(@"DocFolder document query - {0} documents found", objectDocuments.Count));
            return objectDocuments;
        }

        private ICoreObjectList<IObjectDocument> getObjectDocumentsForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper)
        {
            var objectDocuments = new Common.Core.CoreObjectList<IObjectDocument>();
            loggingHelper.WriteToLog(3, () => string.Format("Initializing Perceptive document query"));
            // A keyword-only folder sends a single query built from the folder's own key map.
            // Otherwise one parenthesised clause is built per readable document type, and the
            // clauses are joined with OR.
            if (folder.IsDocumentFolderOfTypeKeywordOnlyQuery)
            {
                loggingHelper.WriteToLog(4, () => string.Format(@"Setting simple keyword-only constraints"));
                ICoreObjectList<IKeyTypeMapValue> keyValueSet = tryResolveObjectDataAndCreateKeyValueSet(session, folder.KeyMapID, wvObject, loggingHelper);
                objectDocuments.AddRange(getDocumentList(session, null, wvObject.ID, keyValueSet));
            }
            else
            {
                bool firstPass = true;
                StringBuilder sb = new StringBuilder(folder.DocFolderDocTypes.Count * 30);
                var readableDocumentTypes = _documentTypeProvider.GetDocumentTypes(session);
                foreach (var documentFolderDocumentType in folder.DocFolderDocTypes)
                {
                    loggingHelper.WriteToLog(4, () => string.Format(string.Format(@"Setting document type constraints for DT# {0}", documentFolderDocumentType.DocTypeID)));
                    // Document types the user cannot read are logged and left out of the query.
                    if (readableDocumentTypes.Find(documentFolderDocumentType.DocTypeID) == null)
                    {
                        loggingHelper.WriteToLog(4, () => string.Format(string.Format(@"Document type DT# {0} cannot be added to the query because user '{1}' lacks privileges", documentFolderDocumentType.DocTypeID, session.User.Name)));
                    }
                    else
                    {
                        ICoreObjectList<IKeyTypeMapValue> keyValueSet = tryResolveObjectDataAndCreateKeyValueSet(session, documentFolderDocumentType.KeyMapID, wvObject, loggingHelper);
                        if (!firstPass)
                        {
                            sb.Append(@" OR ");
                        }
                        sb.Append
                        (
                            @"(" + buildQueryString(session.DataSourceName, keyValueSet) + @")"
                        );
                        firstPass = false;
                    }
                }
                // If every document type was skipped, no query is sent and no documents are returned.
                if (!firstPass)
                {
                    objectDocuments.AddRange(getDocumentList(session, wvObject.ID, sb.ToString()));
                }
            }
            return objectDocuments;
        }

        private ICoreObjectList<IKeyTypeMapValue> tryResolveObjectDataAndCreateKeyValueSet(ISession session,long keymapID, IObject wvObject, Fake.ISessionDiagnosticsHelper loggingHelper) 
        {
            // An unknown key map id throws rather than returning no documents.
            var ktm = _providerAccess.AttributeKeyTypeMapProvider.FromID(session.DataSourceName, keymapID);
            if (ktm == null)
            {
                throw new ArgumentException(@"Unable to find AttributeKeytypeMap with ID: " + keymapID.ToString());
            }
            return ktm.ResolveObjectData(session, wvObject);
        }

        private ICoreObjectList<IObjectDocument> getDocumentList(ISession session, long objectId, string queryString)
        {
            var objectDocuments = new Meldanix.Common.Core.CoreObjectList<Meldanix.WorkView.IObjectDocument>();

            // Each query builds a new client and reads the URL, user and password again.
            var perceptiveContentProvider = new PerceptiveContentProvider(GetBaseAPIUrl(session), GetAPIUser(session), GetAPIPassword(session));
            var documentQueryResults = perceptiveContentProvider.GetViewDocuments(GetDefaultViewId(session), queryString);

            string autoNamePattern = GetDefaultAutoNamePattern(session);
            foreach (var result in documentQueryResults.resultRows)
            {
                var objectDocument = new Meldanix.WorkView.Core.ObjectDocument(session.DataSourceName, result.Id, makeName(result,autoNamePattern), result.CreatedDate, objectId, _documentProvider);
                objectDocuments.Add(objectDocument);
            }
            return objectDocuments;
        }

        private string makeName(ResultRow row,string autoNamePattern)
        {
            // Names whose eighth character is '_' are treated as generated ids and replaced by the
            // auto-name pattern. For example, "ABCDEFG_123" is renamed and "Invoice" is kept.
            if (!stringIsLikelyAnID(row.Name))
            {
                return row.Name;
            }
            else
            {
                return parseAndReplacePlaceholdersByName(row, autoNamePattern);
            }
        }

        private bool stringIsLikelyAnID(string source)
        {
            // Strings shorter than eight characters never count as ids. A null name throws here.
            return (source.Length >= 8 && source[7] == '_');
        }

        /// <summary>
        /// Returns the AutoName for a document based upon the provided pattern.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="autoNamePattern">The pattern to be used when gernerating the AutoName for a document</param>
        /// <returns></returns>
        private string parseAndReplacePlaceholdersByName(ResultRow row,string autoNamePattern)
        {
            int i = 0;  //starting position
            int j = 0;   //closing bracket
            string workingString = autoNamePattern;
            // After each replacement the search resumes past the inserted value, so braces inside
            // a value are not expanded again. Replace swaps every occurrence of the same
            // placeholder at once.
            while (findNextPlaceholder(workingString, ref i, ref j))
            {
                // The key is the text between the braces, so "{Drawer}" looks up the column named
                // Drawer, ignoring case. An unknown column becomes an empty string.
                string key = workingString.Substring(i + 1, j - i - 1);
                string key2 = @"{" + key + @"}";
                object value = row.GetValueByColumnName(key);
                string valueString = value == null ? @"" : value.ToString();
                workingString = workingString.Replace(key2, valueString);
                i += valueString.Length;
            }
            return workingString;
        }

        /// <summary>
        /// Finds the next placeholder in a query string - a string surrounded by curly brackets
        /// </summary>
        /// <param name="workingString">The string to search for the next placeholder</param>
        /// <param name="iOpenBracket">INOUT parameter that informs the starting position of the search and is returned as the opening position for the placeholder</param>
        /// <param name="iCloseBracket">OUT parameter that is returned as the closing position for the placeholder</param>
        /// <returns>True if a placeholder is found in the string</returns>
        private bool findNextPlaceholder(string workingString, ref int iOpenBracket, ref int iCloseBracket)
        {
            // Returns false when no '{' remains or a '{' has no later '}'. Braces are not checked
            // for nesting.
            iOpenBracket = workingString.IndexOf('{', iOpenBracket);
            iCloseBracket = iOpenBracket == -1 ? -1 : workingString.IndexOf('}', iOpenBracket);
            return (iOpenBracket != -1 && iCloseBracket != -1);

        }

        private ICoreObjectList<IObjectDocument> getDocumentList(ISession session, IDocumentType docType, long objectId, ICoreObjectList<IKeyTypeMapValue> keyValueSet)
        {
            string queryString = buildQueryString(session.DataSourceName, keyValueSet);
            return getDocumentList(session, objectId, queryString);
        }

        private string buildQueryString(string dataSourceName,ICoreObjectList<IKeyTypeMapValue> keyValueSet)
        {
            // Clauses are joined with AND. An empty key value set gives an empty string.
            var sb = new StringBuilder(20 * keyValueSet.Count); //An entirely arbitrary value representing average  size of a property name, operator, and value plus the "and" operator and three spaces.
            foreach (var value in keyValueSet)
            {
                if (sb.Length != 0)
                {
                    sb.Append(@" AND ");
                }
                makeNameVSLForKeyTypeValue(dataSourceName, sb, value);
            }
            return sb.ToString();
        }

        private void makeNameVSLForKeyTypeValue(string dataSourceName, StringBuilder sb, IKeyTypeMapValue keyMapValue)
        {
            var kt = _keywordTypeProvider.GetKeywordType(dataSourceName,keyMapValue.KeytypeNum);
            string value = keyMapValue.Value;
            string name = normalizePCKeyName(kt.Name);
            string wvOperatorString = keyMapValue.Operator.ToVSLString();
            // An empty value is allowed only with Equal or NotEqual on non-date keywords, where it
            // is sent unquoted as $NULL. Every other case throws.
            if (StringUtils.IsNullOrEmpty(value))
            {
                switch (keyMapValue.Operator)
                {
                    case wvOperator.Equal:
                    case wvOperator.NotEqual:
                        if (kt.DataType == Keywords.KeywordDataType.Date 
                            || kt.DataType == Keywords.KeywordDataType.DateTime)
                        {
                            throw new Exception(@"KTM """ + kt.Name + @""" is of type Date.  Dates require a non-empty value.");
                        }
                        else
                        {

                            value = @"$NULL";
                            sb.Append(name + @" " + wvOperatorString + @" " + value);
                            break;
                        }
                    default:
                        throw new Exception(@"KTM operator """+wvOperatorString+ @""" requires a non-empty value for " + kt.Name + @".");
                }
            }
            else
            {
                // Date keywords become ranges or day boundaries. DateTime keywords are
                // reformatted. Any other type is quoted with single quotes doubled.
                switch (kt.DataType)
                {
                    case Keywords.KeywordDataType.Date:
                        {
                            var date = DateTime.Parse(value);
                            var valueStartOfDay = date.ToString(PCDATE_STARTOFDAY_FORMAT);
                            var valueEndOfDay = date.ToString(PCDATE_ENDOFDAY_FORMAT);
                            switch (keyMapValue.Operator)
                            {
                                case wvOperator.Equal:
                                    {
                                        wvOperatorString = @"in";
                                        // Equal on a date becomes "in" across the whole day. For
                                        // 2021-03-04 the value is "2021-03-04
                                        // 00:00:00.0000x072021-03-04 23:59:59.999".
                                        value = valueStartOfDay + @"0x07" + valueEndOfDay; //A handy query looking for a value in a range.
                                        break;
                                    }
                                case wvOperator.NotEqual:
                                    {
                                        wvOperatorString = @"notIn";
                                        value = valueStartOfDay + @"0x07" + valueEndOfDay; //A handy query looking for a value in a range.
                                        break;
                                    }
                                case wvOperator.GreaterThanEqual:
                                case wvOperator.GreaterThan:
                                    {
                                        //By setting value to the start of the day it causes this query on a date keyword to return results on the day and after.
                                        value = valueStartOfDay;
                                        break;
                                    }
                                case wvOperator.LessThan:
                                case wvOperator.LessThanEqual:
                                    {
                                        //By setting value to the end of the day it causes this query on a date keyword to return results on the day and before.
                                        value = valueEndOfDay;
                                        break;
                                    }
                                default:
                                    throw new Exception(@"KTM operator """ + wvOperatorString + @""" error formatting date value for " + kt.Name + @".");
                            }
                            break;
                        }
                    case Keywords.KeywordDataType.DateTime:
                        {
                            var date = DateTime.Parse(value);
                            value = date.ToString(PCDATE_FORMAT);
                            break;
                        }
                    default:
                        {
                            value = escape(value);
                            break;
                        }
                }
                // Every non-empty value, dates included, is wrapped in single quotes.
                sb.Append(name + @" " + wvOperatorString + @" '" + value + @"'");
            }
        }

        /// <summary>
        /// Normalize keywords for use in PC's API.  PC needs standard fields wrappered in square brackets
        /// and all non-standard fields wrappered in curly braces.
        /// </summary>
        /// <param name="keyName">The name of key to be normalized</param>
        /// <returns>A wrappered key name</returns>
        private string normalizePCKeyName(string keyName)
        {
            // A "PC-" prefix is removed, ignoring case, before the standard-field lookup. For
            // example, "PC-Drawer" becomes "[Drawer]" and "Invoice No" becomes "{Invoice No}".
            if (keyName.StartsWith(@"PC-",StringComparison.InvariantCultureIgnoreCase))
            {
                keyName = keyName.Substring(@"PC-".Length).Trim();
            }
            if (standardPCKeywords.Contains(keyName, StringComparer.InvariantCultureIgnoreCase))
            {
                keyName = @"[" + keyName + @"]";
            }
            else
            {
                keyName = @"{" + keyName + @"}";
            }
            return keyName;
        }

        private string escape(string source)
        {
            source = source.Replace(@"'",@"''");
            return source;
        }

        /// <summary>
        /// Returns the text inside the last '(' and ')' of the name, and throws if either bracket
        /// is missing.
        /// </summary>
        private string getPCID(string source)
        {
            int i = source.LastIndexOf('(');
            int j = source.LastIndexOf(')');
            if (i == -1 || j == -1)
            {
                throw new Exception(@"Universal DocTypeID not found - must be between parenthesis in the DocType name");
            }
            return source.Substring(i + 1, j - i - 1);
        }
    }
}
