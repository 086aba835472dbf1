/*
 * Runs a workflow action that sends one web request over HTTP, FTP or a file URI and feeds the
 * response back into the workflow. Execute wraps internalExecuteImpl, which reads the property bag
 * and then builds the URI, credentials, proxy and headers. It takes the request body from a
 * property, the item's document or configured text, and sends the request. From the response it
 * may store text in a property, create a new document from the bytes, and map headers to keywords
 * or properties. Any exception on that path is caught in Execute, traced, logged and turned into a
 * failure status. The property bag fetched at the start is passed to every helper, so request and
 * response mappings read and write the same bag.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.Tasks.Actions.SendWebRequest
{
    /// <summary>
    /// Workflow Task class for Send Web Request
    /// </summary>
    internal class Execution : ExecutionBase<Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration, IWorkItem>
    {
        #region Member Variables

        /// <summary>
        /// Keyword type ID that links two documents. The new response document gets the primary
        /// document's ID in it, and the primary item gets the new document's ID. Each link is made
        /// only when ResponseFillDocumentHandles is set and the document type carries this keyword
        /// type.
        /// </summary>
        private const long HandlesKeywordTypeId = 19;

        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only to get the cookie container for the session when AllowCookies is set.
        /// </summary>
        private readonly ISessionCache _sessionCache;
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Read only for the data source's UseUnicode flag, which picks UTF-8 or the system default
        /// encoding for request and response text.
        /// </summary>
        private readonly IDataSourceProvider _dataSourceProvider;
        /// <summary>
        /// Builds the formatter that expands tokens in constant request text.
        /// </summary>
        private readonly ITextFormatterProvider _textFormatterProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        /// <param name="taskExecutionUtils">Task execution utilities</param>
        /// <param name="sessionCache">Cache for application connection information</param>
        /// <param name="propertyBagService">The property bag service</param>
        /// <param name="dataSourceProvider">The data source provider</param>
        /// <param name="textFormatterProvider">The text formatter provider</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            ISessionCache sessionCache,
            IPropertyBagService propertyBagService,
            IDataSourceProvider dataSourceProvider,
            ITextFormatterProvider textFormatterProvider)
        {
            // Every dependency is required, so a null one fails construction rather than the first
            // execution.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(dataSourceProvider, "dataSourceProvider");
            Guard.VerifyArgumentNotNull(textFormatterProvider, "textFormatterProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _sessionCache = sessionCache;
            _propertyBagService = propertyBagService;
            _dataSourceProvider = dataSourceProvider;
            _textFormatterProvider = textFormatterProvider;

        }
        #endregion

        #region Execution Members

        /// <summary>
        /// See base class for more details.
        /// </summary>
        public override ExecutionResult Execute(
            Meldanix.ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            // queue may be null; it is only passed through.
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Stays None unless the inner call returns, and internalExecuteImpl returns None on
            // all its paths. The result therefore differs only when a failure breaks processing.
            var retVal = ExecutionResult.None;
            var session = (Session)sessionIn;
            try
            {
                retVal = internalExecuteImpl(session, item, queue, configuration, args);
            }
            catch (Exception ex)
            {
                // Any exception ends up here, including a WebException for a non-success status, a
                // configuration exception or a value conversion error. It is written both to the
                // workflow trace and to the error viewer.
                args.WorkflowTrace.Write("Failed to send web request: {0}", ex);
                ErrorViewerWriter.Write(0, $"Failed to send web request: {ex}", Microsoft.Extensions.Logging.LogLevel.Error);
                // Failure status is set whether or not processing breaks. Without
                // BreakProcessingOnFailure the method falls through and returns None, so the
                // workflow continues.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                if (configuration.BreakProcessingOnFailure)
                {
                    return ExecutionResult.BreakAll;
                }
            }

            return retVal;
        }
        #endregion

        #region Implementation Helpers

        /// <summary>
        /// Internal implementation for the execute method
        /// </summary>
        /// <returns>Execution Result</returns>
        private ExecutionResult internalExecuteImpl(
            Session session,
            IWorkItem item,
            IQueue queue,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var retVal = ExecutionResult.None;
            // Starts as NoProcessing and no step below changes it, so only the failure path in
            // Execute alters the status.
            args.LastExecutionStatus = LastExecutionStatus.NoProcessing;

            // The same bag is used for the URI, request headers, request body and response
            // mappings.
            var propBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session,
                        configuration.PropertyBagType,
                        item,
                        args);

            // The value returned holds no scheme; it is joined to the Protocol setting on the next
            // line.
            var uri = GetURIFromConfig(configuration, propBag, args);

            // The Protocol value and :// are prefixed to the URI, and that scheme decides whether
            // WebRequest.Create returns an HTTP, FTP or file request. At most one of the three
            // casts below is non-null, and the branches below test them.
            var request = WebRequest.Create(string.Format("{0}://{1}", configuration.Protocol, uri));
            var httpWebRequest = request as HttpWebRequest;
            var ftpWebRequest = request as FtpWebRequest;
            var fileWebRequest = request as FileWebRequest;
            // The strings chosen here are the ones compared later when deciding whether to write a
            // body or read a response.
            request.Method = MethodAsString(configuration.Method);

            var credentials = GetAuthenticationCredentials(configuration);

            // HTTP requests always take the result, so a null from GetAuthenticationCredentials
            // leaves them without credentials. FTP requests get credentials only when some were
            // configured, and file requests never get them.
            if ((httpWebRequest != null) || ((ftpWebRequest != null) && (credentials != null)))
            {
                request.Credentials = credentials;
            }

            // A proxy is set only when a server name is configured.
            if (!String.IsNullOrEmpty(configuration.ProxyServerName))
            {
                var proxy = new WebProxy(configuration.ProxyServerName);
                if (configuration.UseProxyCredentials)
                {
                    if (String.IsNullOrEmpty(configuration.ProxyDomain))
                    {
                        // Explicit proxy credentials carry a domain only when one is configured.
                        proxy.Credentials = new NetworkCredential(configuration.ProxyUserName, configuration.ProxyPassword);
                    }
                    else
                    {
                        proxy.Credentials = new NetworkCredential(configuration.ProxyUserName, configuration.ProxyPassword, configuration.ProxyDomain);
                    }
                }
                else
                {
                    // Without explicit proxy credentials the proxy authenticates with the
                    // process's default credentials.
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                }

                request.Proxy = proxy;
            }

            if (httpWebRequest != null)
            {
                // KeepAlive is forced off before the configured headers are applied, so a mapped
                // Keep-Alive header in AddHeadersToHttpRequest can still turn it back on.
                httpWebRequest.KeepAlive = false;
                if (configuration.AllowCookies)
                {
                    // The container is the one the session cache holds for this session rather
                    // than a new one per request.
                    httpWebRequest.CookieContainer = _sessionCache.GetCookieContainer(session);
                }

                AddHeadersToHttpRequest(httpWebRequest, configuration.RequestHeaders, propBag, item, args);
            }

            if (ftpWebRequest != null)
            {
                // FTP connections are likewise not kept open after this request.
                ftpWebRequest.KeepAlive = false;
            }

            // Data
            var requestData = CreateRequestData(session, configuration, item, propBag, args);
            // A body is built for every request type, but it is written only for methods that
            // carry data. For GET or RETR it is built and then discarded.
            if (requestData != null)
            {
                if (((httpWebRequest != null) && (httpWebRequest.Method == "POST" || httpWebRequest.Method == "PUT")) ||
                    ((ftpWebRequest != null) && (ftpWebRequest.Method == "STOR")) ||
                    ((fileWebRequest != null) && (fileWebRequest.Method == "PUT")))
                {
                    // requestData is already a byte array, so this cast yields null only when
                    // requestData itself is null.
                    var data = requestData as byte[];
                    if (data != null)
                    {
                        // ContentLength is taken from the body after the headers were applied, so
                        // it overrides any Content-Length mapped in AddHeadersToHttpRequest. It
                        // has to be set before GetRequestStream opens the stream.
                        request.ContentLength = data.Length;
                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(data, 0, data.Length);
                        }
                    }
                }
            }

            WebResponse response = null;
            // Traced before sending, so the target and method appear even when the request fails.
            args.WorkflowTrace.Write($"Connecting to {request.RequestUri} using method {request.Method}");
            // A non-success HTTP status throws WebException here, and that is handled as a failure
            // in Execute. The response is closed once it has been handled.
            response = request.GetResponse();
            try
            {

            if (response != null)
            {
                // Response bodies are read for every HTTP request but skipped for FTP STOR and
                // file PUT, since those methods upload rather than download.
                if ((httpWebRequest != null) ||
                    ((ftpWebRequest != null) && (ftpWebRequest.Method != "STOR")) ||
                    ((fileWebRequest != null) && (fileWebRequest.Method != "PUT")))
                {
                    using (var stream = response.GetResponseStream())
                    {
                        IDocument documentFromResponse = null;
                        // The stream is buffered only when something consumes it: a response
                        // property, a new document, or both. When both are set they share the same
                        // byte array.
                        if (!String.IsNullOrEmpty(configuration.ResponsePropertyName) || (configuration.ResponseDocumentTypeID > 0))
                        {
                            var data = CopyStreamToByteArray(stream);

                            if (!String.IsNullOrEmpty(configuration.ResponsePropertyName))
                            {
                                // This is the same UseUnicode choice the request encoders make, so
                                // one data source uses one encoding in both directions.
                                var encoding = _dataSourceProvider.GetDataSource(session.DataSourceName).UseUnicode ?
                                    Encoding.UTF8 :
                                    Encoding.Default;

                                // The whole response body is stored as a single string.
                                var responseValue = encoding.GetString(data);

                                _propertyBagService.SetProperty(
                                    propBag,
                                    args.WorkflowTrace,
                                    configuration.ResponsePropertyName,
                                    responseValue);
                            }

                            if (configuration.ResponseDocumentTypeID > 0)
                            {
                                // The new document inherits keywords from the work item, so the
                                // item must be a document. Otherwise the action fails after the
                                // request was already sent.
                                var docContent = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                                if (docContent == null)
                                {
                                    throw new InvalidOperationException(string.Format("Content {0} is not a document", item.IdentificationStringShort));
                                }

                                var responseFileType = string.Empty;
                                // A file extension can only be taken from file URIs. HTTP/FTP
                                // responses fall back to the extension of the response file type
                                // inside CreateNewDocumentFromData.
                                if (response.ResponseUri != null && response.ResponseUri.IsAbsoluteUri && response.ResponseUri.IsFile)
                                {
                                    // Path.GetExtension keeps the dot, so a local path ending in
                                    // .tif gives ".tif".
                                    responseFileType = Path.GetExtension(response.ResponseUri.LocalPath);
                                }

                                // A value of zero or less means the file type of the response
                                // document type is used.
                                var forcedFileTypeId = configuration.ResponseFileTypeID;

                                documentFromResponse = CreateNewDocumentFromData(
                                    session,
                                    args,
                                    configuration,
                                    docContent,
                                    data,
                                    responseFileType,
                                    forcedFileTypeId);
                            }
                        }

                        // documentFromResponse stays null unless ResponseDocumentTypeID is above
                        // zero, so both header mapping to a new document and storing it depend on
                        // that setting.
                        if (documentFromResponse != null)
                        {
                            if (configuration.ResponseMapHeadersToNewDocument && (httpWebRequest != null))
                            {
                                // Headers are mapped onto the new document before it is stored and
                                // checked in. Property-bag mappings still go to propBag.
                                HandleResponseHeaders(
                                    session,
                                    item,
                                    (IWorkItem)documentFromResponse,
                                    response.Headers,
                                    configuration.ResponseHeaders,
                                    args,
                                    propBag);
                            }

                            // Stores the pages, checks the document in and unlocks checked-out
                            // documents.
                            WorkflowServerUtils.StoreDocument(
                                session,
                                (IWorkItem)documentFromResponse,
                                StorageType.Pages,
                                StorageOptions.DoCheckIn | StorageOptions.UnlockCheckedOutDocuments,
                                true);
                        }

                        // With writable keywords, headers go to the item only when they were not
                        // already sent to the new document. storeMetadata records whether any
                        // keyword was added, so metadata is saved once at the end.
                        if (!args.IsKeywordsReadOnly)
                        {
                            bool storeMetadata = false;
                            if (!configuration.ResponseMapHeadersToNewDocument && (httpWebRequest != null))
                            {
                                // True here only if HandleResponseHeaders attempted at least one
                                // keyword add on the item.
                                storeMetadata = HandleResponseHeaders(
                                    session,
                                    item,
                                    item,
                                    response.Headers,
                                    configuration.ResponseHeaders,
                                    args,
                                    propBag);
                            }

                            // Writes the new document's ID into the item's HandlesKeywordTypeId
                            // keyword, the reverse of the link GetKeywordsToAdd puts on the new
                            // document. The item must carry that keyword type.
                            if (configuration.ResponseFillDocumentHandles && (documentFromResponse != null) &&
                                ((IWorkItemWithKeywords)item).KeywordTypes.Find(HandlesKeywordTypeId) != null)
                            {
                                _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized(
                                    session,
                                    args.WorkflowTrace,
                                    (IWorkItemWithKeywords)item,
                                    HandlesKeywordTypeId,
                                    documentFromResponse.ID.ToString());
                                storeMetadata = true;
                            }

                            if (storeMetadata)
                            {
                                // Saved once after all keyword changes, with keyword values
                                // validated.
                                item.StoreMetadata(StoreMetadataValidationOptions.ValidateKeywordValues);
                            }
                        }
                        else if (httpWebRequest != null)
                        {
                            // Keywords are read-only here. Passing a null target skips every
                            // keyword mapping, so only property-bag mappings are applied, and this
                            // runs even when headers were already mapped to a new document.
                            HandleResponseHeaders(
                                session,
                                item,
                                null,
                                response.Headers,
                                configuration.ResponseHeaders,
                                args,
                                propBag);
                        }
                    }
                }
            }
            }
            finally
            {
                // Closing releases the response whichever way the block above ends.
                if (response != null)
                {
                    response.Close();
                }
            }

            // Always None; the outcome is carried by documents, keywords, properties and the
            // trace.
            return retVal;
        }

        /// <summary>
        /// Applies each configured request header, taking its value from the item's first keyword
        /// of the mapped type, a property-bag value or a constant. A mapping that yields no value
        /// is skipped rather than sent empty. HttpWebRequest rejects restricted headers in its
        /// Headers collection, so those names are set through its dedicated properties and any
        /// other name goes through Headers.Add.
        /// </summary>
        private void AddHeadersToHttpRequest(
            HttpWebRequest httpWebRequest,
            IEnumerable<Workflow.Tasks.Actions.SendWebRequest.HeaderInfo> headerList,
            IPropertyBag propertyBag,
            IWorkItem workItem,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(httpWebRequest, "httpWebRequest");
            Guard.VerifyArgumentNotNull(headerList, "headerList");
            Guard.VerifyArgumentNotNull(propertyBag, "propertyBag");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.VerifyArgumentNotNull(args, nameof(args));

            foreach (var hdrInfo in headerList)
            {
                string valueAsString = null;
                if (hdrInfo.MappingType == Workflow.Tasks.Actions.SendWebRequest.HeaderInfo.MappingTypeEnum.Keyword)
                {
                    var keywordableItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(workItem);
                    var keywordType = keywordableItem.KeywordTypes.Find(hdrInfo.KeywordTypeID);
                    IKeyword keyword;
                    if (keywordableItem.TryGetFirstKeyword(keywordType, out keyword))
                    {
                        valueAsString = keyword.GetLocalizedString(ForceSecurityMask.DecryptKeywordValue);
                    }
                }
                else if (hdrInfo.MappingType == Workflow.Tasks.Actions.SendWebRequest.HeaderInfo.MappingTypeEnum.PropertyBag)
                {
                    string propValue;
                    // A missing property leaves the value null, so the header is skipped.
                    if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, hdrInfo.PropertyName, out propValue))
                    {
                        valueAsString = propValue;
                    }
                }
                else if (hdrInfo.MappingType == Workflow.Tasks.Actions.SendWebRequest.HeaderInfo.MappingTypeEnum.Constant)
                {
                    valueAsString = hdrInfo.ConstantValue;
                }

                if (valueAsString != null)
                {
                    // Names are compared ignoring case with the invariant culture, so
                    // "content-type" and "Content-Type" both reach the ContentType property.
                    if (string.Compare(hdrInfo.Name, "Accept", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.Accept = valueAsString;
                    }
                    else if (string.Compare(hdrInfo.Name, "Content-Length", true, CultureInfo.InvariantCulture) == 0)
                    {
                        // Numeric, date and boolean headers are converted with the current
                        // culture. A value that does not parse throws, and Execute reports the
                        // failure. A Content-Length set here is replaced when a body is written.
                        httpWebRequest.ContentLength = Convert.ToInt64(valueAsString);
                    }
                    else if (string.Compare(hdrInfo.Name, "Content-Type", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.ContentType = valueAsString;
                    }
                    else if (string.Compare(hdrInfo.Name, "Expect", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.Expect = valueAsString;
                    }
                    else if (string.Compare(hdrInfo.Name, "If-Modified-Since", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.IfModifiedSince = Convert.ToDateTime(valueAsString);
                    }
                    else if (string.Compare(hdrInfo.Name, "Keep-Alive", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.KeepAlive = Convert.ToBoolean(valueAsString);
                    }
                    else if (string.Compare(hdrInfo.Name, "Referer", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.Referer = valueAsString;
                    }
                    else if (string.Compare(hdrInfo.Name, "Transfer-Encoding", true, CultureInfo.InvariantCulture) == 0)
                    {
                        // "chunked" in any case turns on SendChunked, and any other value is
                        // passed as TransferEncoding. For example, "Chunked" sets SendChunked,
                        // while "gzip" becomes the TransferEncoding value.
                        if (string.Compare(valueAsString, "chunked", true, CultureInfo.InvariantCulture) == 0)
                        {
                            httpWebRequest.SendChunked = true;
                        }
                        else
                        {
                            httpWebRequest.TransferEncoding = valueAsString;
                        }
                    }
                    else if (string.Compare(hdrInfo.Name, "User-Agent", true, CultureInfo.InvariantCulture) == 0)
                    {
                        httpWebRequest.UserAgent = valueAsString;
                    }
                    else
                    {
                        // Restricted names not handled above make Headers.Add throw.
                        httpWebRequest.Headers.Add(hdrInfo.Name, valueAsString);
                    }
                }
            }
        }

        /// <summary>
        /// Builds and stores a new document of the configured response type from the response
        /// bytes. The caller still stores pages, checks it in and maps headers. The file type comes
        /// from fileTypeID when it is above zero, and otherwise from the document type. The page
        /// extension comes from fileExtension when it is non-blank, and otherwise from the file type
        /// chosen above.
        /// </summary>
        private Document CreateNewDocumentFromData(
            Session session,
            ITaskExecutionArgs args,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            IDocument primaryDocument,
            byte[] data,
            string fileExtension,
            long fileTypeID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(primaryDocument, "primaryDocument");
            Guard.VerifyArgumentNotNull(data, "data");
            Guard.DoNotVerify(fileExtension);
            Guard.DoNotVerify(fileTypeID);

            // The response document type comes from the configuration, not from the primary
            // document.
            var documentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(configuration.ResponseDocumentTypeID);
            var documentToStore = new CoreDocument(session, documentType, false);

            var documentProperties = new DocumentStorageProperties();
            // The document type's own file type is the fallback when no forced file type is given.
            var defaultFileType = FileType.FromID(session.DataSourceName, documentType.FileTypeID);

            // Use the forced File Type, or default to File Type of the Document Type
            var dataFileType = fileTypeID <= 0
                ? defaultFileType
                : FileType.FromID(session.DataSourceName, fileTypeID);

            documentProperties.SystemProperties.FileType = dataFileType;
            documentProperties.DocumentProperties.DocumentType = documentType;

            // Keywords are gathered on a scratch document of the same type. An empty list leaves
            // the storage properties' keywords untouched.
            var keywordsToAdd = GetKeywordsToAdd(session, configuration, documentType, primaryDocument, args.WorkflowTrace);
            if (keywordsToAdd.HasItems())
            {
                documentProperties.KeywordProperties.Keywords = keywordsToAdd;
            }

            Document document;

            using (var memoryStream = new MemoryStream(data))
            {
                // A file response whose local path ends in .tif gives ".tif". HTTP and FTP
                // responses pass an empty string and take the extension of dataFileType.
                var extension = string.IsNullOrWhiteSpace(fileExtension) ? dataFileType.Extension : fileExtension;

                using (var pageData = new PageData(memoryStream, extension))
                {
                    // The page is read from the memory stream, so both are disposed only after
                    // StoreNewDocument returns.
                    document = new StorageProvider(session).StoreNewDocument(pageData, documentProperties);
                }
            }

            return document;
        }

        /// <summary>
        /// Maps received response headers to keywords on item or to properties in userProperties.
        /// It returns true only when at least one keyword add was attempted, which tells the caller
        /// to store the item's metadata. A null item turns off keyword mappings, and primarycontent
        /// is only checked for null. Headers the response lacks and keyword types absent from item
        /// are skipped, and constant mappings do nothing here.
        /// </summary>
        private bool HandleResponseHeaders(
            Meldanix.ISession session,
            IWorkItem primarycontent,
            IWorkItem item,
            WebHeaderCollection httpHeaderList,
            List<Meldanix.Workflow.Tasks.Actions.SendWebRequest.HeaderInfo> headerList,
            ITaskExecutionArgs args,
            IPropertyBag userProperties)
        {
            #region Parameter Validation

            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primarycontent, "primarycontent");
            Guard.DoNotVerify(item);
            Guard.VerifyArgumentNotNull(httpHeaderList, "httpHeaderList");
            Guard.VerifyArgumentNotNull(headerList, "headerList");
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.DoNotVerify(userProperties);
            #endregion

            var retVal = false;
            // Looked up once, and only when there is a target item.
            var itemKeywordTypes = item != null ? ((IWorkItemWithKeywords)item).KeywordTypes : null;

            foreach (var hdrInfo in headerList)
            {
                // The indexer returns null for a header not in the response.
                var valueAsString = httpHeaderList[hdrInfo.Name];
                if (valueAsString != null)
                {
                    if (item != null && hdrInfo.MappingType == Workflow.Tasks.Actions.SendWebRequest.HeaderInfo.MappingTypeEnum.Keyword)
                    {
                        var keywordType = itemKeywordTypes.Find(hdrInfo.KeywordTypeID);
                        if (keywordType != null)
                        {
                            var kw = keywordType.CreateKeyword(session);
                            // The header text is converted to the keyword's data type with the
                            // current culture. A Content-Length of 2048 mapped to a Number keyword
                            // becomes the long 2048, and a value that does not parse throws.
                            switch (keywordType.DataType)
                            {
                                case KeywordDataType.Alpha:
                                case KeywordDataType.Varchar:
                                case KeywordDataType.VariableFile:
                                case KeywordDataType.Memo:
                                    kw.SetValue(valueAsString);
                                    break;
                                case KeywordDataType.Float:
                                case KeywordDataType.Money:
                                case KeywordDataType.Currency:
                                    kw.SetValue(Convert.ToDecimal(valueAsString));
                                    break;

                                case KeywordDataType.Integer:
                                case KeywordDataType.Number:
                                    kw.SetValue(Convert.ToInt64(valueAsString));
                                    break;

                                case KeywordDataType.Date:
                                case KeywordDataType.Date_Time:
                                    kw.SetValue(Convert.ToDateTime(valueAsString));
                                    break;
                                case KeywordDataType.Invalid:
                                case KeywordDataType.LogicalMax:
                                case KeywordDataType.Logical_Old:
                                case KeywordDataType.VariableMax:
                                default:
                                    // Unsupported data types throw, and Execute reports the
                                    // failure.
                                    throw new NotSupportedException(string.Format("This action does not support {0} keyword data types", keywordType.DataType));
                            }

                            _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, (IWorkItemWithKeywords)item, kw);
                            // The result of TryAddKeywordToDocument is not checked, so true means
                            // an add was tried.
                            retVal = true;
                        }
                    }
                    else if (hdrInfo.MappingType == Workflow.Tasks.Actions.SendWebRequest.HeaderInfo.MappingTypeEnum.PropertyBag)
                    {
                        // Property-bag mappings run whether or not a target item exists.
                        _propertyBagService.SetProperty(
                            userProperties,
                            args.WorkflowTrace,
                            hdrInfo.PropertyName,
                            valueAsString);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the whole stream into one array sized exactly to the bytes read. An empty stream
        /// gives an empty array, never null.
        /// </summary>
        private static byte[] CopyStreamToByteArray(Stream stream)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            byte[] myStreamByteArray = new byte[0];
            // A 300 KiB stream read in chunks of 128, 128 and 44 KiB leaves arrays of 128, 256 and
            // 300 KiB. Each new array carries all earlier bytes forward.
            var buffer = new byte[128 * 1024];
            int bytesCopied = 0;
            while ((bytesCopied = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Allocate a new buffer which is the combination of the existing one, plus what we just copied
                byte[] newbuf = new byte[myStreamByteArray.Length + bytesCopied];

                // Then simply copy the old buffer into our new buffer section
                Array.Copy(myStreamByteArray, newbuf, myStreamByteArray.Length);

                // And the newly copied portion
                Array.Copy(buffer, 0, newbuf, myStreamByteArray.Length, bytesCopied);

                // Finally re-assigning our buffer reference to the larger buffer we've created
                myStreamByteArray = newbuf;
            }
            return myStreamByteArray;
        }

        /// <summary>
        /// Picks the body source from RequestSettingType. Any other setting returns null, which
        /// sends no body.
        /// </summary>
        byte[] CreateRequestData(
            Session session,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            IWorkItem item,
            IPropertyBag props,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(props);
            Guard.DoNotVerify(args);

            switch (configuration.RequestSettingType)
            {
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.RequestSettingTypeEnum.Property:
                    return CreateRequestDataFromProperty(session, item, configuration, props);

                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.RequestSettingTypeEnum.Document:
                    return CreateRequestDataFromDocument(session, item);

                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.RequestSettingTypeEnum.Constant:
                    return CreateRequestDataFromConstantValue(session, item, configuration, props, args);
            }

            return null;
        }

        private byte[] CreateRequestDataFromProperty(
            Meldanix.ISession session,
            IWorkItem item,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            IPropertyBag props)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(props, nameof(props));

            object propValue;

            // A missing property is a configuration error, not an empty body.
            if (!props.TryGetValue(configuration.RequestProperty, out propValue))
            {
                throw new TaskTypeConfigurationException("The property " + configuration.RequestProperty + " mapped to the request does not existing the workflow property bag");
            }

            byte[] retVal;
            // Byte arrays are sent unchanged. Every other value is turned into text and encoded
            // with the data source's UTF-8 or default encoding.
            if (propValue.GetType() == typeof(byte[]))
            {
                retVal = (byte[])propValue;
            }
            else
            {
                var rawContentAsString = Convert.ToString(propValue);
                retVal = (_dataSourceProvider.GetDataSource(session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default).GetBytes(rawContentAsString);
            }

            return retVal;
        }

        private byte[] CreateRequestDataFromDocument(
            Session session,
            IWorkItem item)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));

            // The body is the default rendition of the item's latest revision.
            var contentAsDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

            byte[] retVal = null;
            var op = new GetDocumentProperties();

            // View and ViewOriginal checks are overridden only while this block runs, and the
            // override ends when it is disposed.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.View,
                    DocumentPrivilege.ViewOriginal
                }))
            {
                using (var docStream = new DocumentDataProvider(session).GetDocument(contentAsDoc.DefaultRenditionOfLatestRevision, ContentType.Default, op))
                {
                    // The content is fully copied before the document stream is disposed.
                    retVal = CopyStreamToByteArray(docStream.Stream);
                }
            }

            return retVal;
        }

        private byte[] CreateRequestDataFromConstantValue(
            Meldanix.ISession session,
            IWorkItem item,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            IPropertyBag props,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.DoNotVerify(props);
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var requestText = configuration.RequestText;
            // Tokens are expanded only when RequestParseTokens is set; otherwise the text is sent
            // literally.
            if (configuration.RequestParseTokens)
            {
                requestText =
                    _textFormatterProvider.Create(session, item, args.LifeCycle, args.Queue, props, false).ExpandTextMaskAllEncryptedKWs(configuration.RequestText);
            }

            // Encoded with the same per-data-source choice as the property and response paths.
            return (_dataSourceProvider.GetDataSource(session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default).GetBytes(requestText);
        }

        /// <summary>
        /// Default returns the process's default credentials. BasicAuth builds a NetworkCredential,
        /// with the domain only when one is configured. Any other type returns null, which leaves
        /// an HTTP request without credentials.
        /// </summary>
        private ICredentials GetAuthenticationCredentials(
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            if (configuration.AuthenticationType == Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.AuthType.Default)
            {
                return CredentialCache.DefaultCredentials;
            }
            else if (configuration.AuthenticationType == Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.AuthType.BasicAuth)
            {
                if (string.IsNullOrEmpty(configuration.AuthenticationDomain))
                {
                    return new NetworkCredential(configuration.AuthenticationUserName, configuration.AuthenticationPassword);
                }

                return new NetworkCredential(configuration.AuthenticationUserName, configuration.AuthenticationPassword, configuration.AuthenticationDomain);
            }

            return null;
        }

        /// <summary>
        /// Returns the target without scheme, either the fixed URI or the string stored under
        /// PropertyURI. A missing property throws a configuration exception, while an empty fixed
        /// URI is passed on as it is.
        /// </summary>
        private string GetURIFromConfig(
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            Meldanix.Workflow.PropertyBags.IPropertyBag propBag,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(propBag, nameof(propBag));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var retVal = string.Empty;

            if (configuration.UseURI)
            {
                retVal = configuration.URI;
            }
            else if (!_propertyBagService.TryGetProperty(propBag, args.WorkflowTrace, configuration.PropertyURI, out retVal))
            {
                throw new TaskTypeConfigurationException("The property '" + configuration.PropertyURI + "' mapped to the URI does not exist in the property bag");
            }

            return retVal;
        }

        /// <summary>
        /// Maps the method setting to the HTTP verb or FTP command string, and an unmapped value
        /// returns an empty string.
        /// </summary>
        private string MethodAsString(Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum method)
        {
            switch (method)
            {
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum.Get:
                    return "GET";
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum.Post:
                    return "POST";
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum.Put:
                    return "PUT";
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum.Retrieve:
                    return "RETR";
                case Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.MethodTypeEnum.Store:
                    return "STOR";
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects the keywords for a new response document by filling a scratch document of the
        /// response type and returning its keyword list. Only the list is passed on, not the
        /// scratch document. Inheriting all keywords wins over inheriting selected types. A fixed
        /// default keyword and the link to the primary document are then added.
        /// </summary>
        private KeywordList GetKeywordsToAdd(
            Session session,
            Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration configuration,
            DocumentType documentType,
            IDocument primaryDocument,
            IWorkflowTrace wfTrace)
        {
            var docToAdd = documentType.CreateDocument(session);

            // One copy strategy instance serves whichever inherit branch runs.
            IKeywordRecordCopyCreationStrategy creationStrategy = new KeywordRecordCopyCreationStrategy();

            // Inherit:
            if (configuration.ResponseInheritAllKeywords)
            {
                _taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(
                    session,
                    wfTrace,
                    (IWorkItemWithKeywords)primaryDocument,
                    docToAdd,
                    CopyKeywordsOptions.None,
                    creationStrategy);
            }
            else if (configuration.ResponseInheritSelectedKeywords)
            {
                var keywordTypesToInherit = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(
                    session.DataSourceName,
                    configuration.ResponseInheritKeywordTypes);

                _taskExecutionUtils.Keywords.CopyKeywordsToOtherDocument(
                    session,
                    wfTrace,
                    (IWorkItemWithKeywords)primaryDocument,
                    docToAdd,
                    keywordTypesToInherit,
                    CopyKeywordsOptions.None,
                    creationStrategy);
            }

            // Default Keyword:
            if (configuration.ResponseKeywordTypeID != 0)
            {
                // A keyword type not on the response document type is skipped without error.
                var keywordType = documentType.KeywordTypes.Find(configuration.ResponseKeywordTypeID);
                if (keywordType != null)
                {
                    var kw = keywordType.CreateKeyword(session);
                    switch (keywordType.DataType)
                    {
                        case KeywordDataType.Alpha:
                        case KeywordDataType.Varchar:
                        case KeywordDataType.VariableFile:
                        case KeywordDataType.Memo:
                            // String types use SetNormalizedString here, while
                            // HandleResponseHeaders uses SetValue for the same types. Other types
                            // are converted with the current culture, so "12.50" for a Money
                            // keyword becomes 12.50 under a culture that uses "." as the decimal
                            // separator.
                            kw.SetNormalizedString(configuration.ResponseKeywordValue);
                            break;
                        case KeywordDataType.Float:
                        case KeywordDataType.Money:
                        case KeywordDataType.Currency:
                            kw.SetValue(Convert.ToDecimal(configuration.ResponseKeywordValue));
                            break;

                        case KeywordDataType.Integer:
                        case KeywordDataType.Number:
                            kw.SetValue(Convert.ToInt64(configuration.ResponseKeywordValue));
                            break;

                        case KeywordDataType.Date:
                        case KeywordDataType.Date_Time:
                            kw.SetValue(Convert.ToDateTime(configuration.ResponseKeywordValue));
                            break;
                        case KeywordDataType.Invalid:
                        case KeywordDataType.LogicalMax:
                        case KeywordDataType.Logical_Old:
                        case KeywordDataType.VariableMax:
                        default:
                            // Unsupported data types throw, and Execute reports the failure.
                            throw new NotSupportedException(string.Format("This action does not support {0} keyword data types", keywordType.DataType));
                    }

                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument(
                        session,
                        wfTrace,
                        docToAdd,
                        kw);
                }
            }

            // Puts the primary document's ID on the new document when the response document type
            // has the HandlesKeywordTypeId keyword type.
            if (configuration.ResponseFillDocumentHandles &&
                documentType.KeywordTypes.Find(HandlesKeywordTypeId) != null)
            {
                _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized(
                    session,
                    wfTrace,
                    docToAdd,
                    HandlesKeywordTypeId,
                    primaryDocument.ID.ToString());
            }

            // These are the scratch document's keywords, which CreateNewDocumentFromData assigns
            // to the storage properties when there are any.
            return docToAdd.KeywordRecords.Keywords;
        }
        #endregion
    }
}
