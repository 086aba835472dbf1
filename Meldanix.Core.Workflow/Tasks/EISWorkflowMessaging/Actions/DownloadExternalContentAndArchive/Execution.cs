/*
 * Runs one REST off-ramp operation to download external content into a staging location and
 * archive it as a content-server document, recording the outcome in a workflow property bag.
 * Execute resolves the off-ramp configuration, document type, staging location and credentials,
 * gets an authentication response from a per-session cache or a new request, builds the request
 * URI and headers, then downloads with one retry after a 401. The private helpers pick the
 * document type, staging location, file type and credentials, and copy configured response headers
 * into properties. Download failures are caught and reported through args.LastExecutionStatus,
 * while configuration errors found before the download propagate to the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Http.Headers;
using System.Collections.Generic;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Messaging.OffRamp.REST;
using Meldanix.Integrations.Messaging.Transport;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource;
using Meldanix.Integrations.Messaging.Core;
using Meldanix.Integrations.Messaging.Core.OffRamp;
using Meldanix.Integrations.Messaging.OffRamp;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.DownloadExternalContentAndArchive
{
    /// <summary>
    /// This task downloads external content and then stores it in the content database.
    /// It uses REST calls in order to retrieve the external content from it's location
    /// and optionally authenticate with the destination prior to retrieving.
    /// </summary>
    /// <remarks>
    /// <para><see cref="Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration"/></para>
    /// </remarks>
    internal class Execution : ExecutionBase<Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration, Meldanix.Workflow.IWorkItem>
    {
        /// <summary>
        /// Passed to RESTHttpDownloadClient as the delay between retried HTTP attempts.
        /// </summary>
        const int RetryIntervalInSeconds = 1; //Retry delay for http task retry;
        /// <summary>
        /// 2048000 bytes is 2000 KiB per chunk requested by the download client.
        /// </summary>
        const long FileChunkSizeInBytes = 2048000l; // Max chunk size for file download over http.

        /// <summary>
        /// Both dependencies are assigned once in the constructor and never replaced, so every call
        /// to Execute shares them.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly Meldanix.Workflow.Providers.ITextFormatterProvider _textFormatterProvider;


        /// <summary>
        /// Initializes a new instance of the Execution class.
        /// </summary>
        /// <param name="taskExecutionUtils">This owns managing property bags.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, Meldanix.Workflow.Providers.ITextFormatterProvider textFormatterProvider)
        {
            // Null dependencies are rejected here so Execute can use the fields without checks.
            Guard.VerifyArgumentNotNull<ITaskExecutionUtils>(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull<Meldanix.Workflow.Providers.ITextFormatterProvider>(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _textFormatterProvider = textFormatterProvider;
        }

        /// <summary>
        /// Execute the configured Rest Request using REST Off-Ramp, and downloads the content that is addressed 
        /// by the response object attributes from the REST-based resource. This content is either an image or a 
        /// document, and may be in a compressed format. This task downloads the content, handles any decompression,
        /// and creates document in Content server
        /// </summary>
        /// <param name="sessionIn">Client session.</param>
        /// <param name="item">Work item with where additional data is stored and is required to perform a task.</param>
        /// <param name="queue">The workflow queue.</param>
        /// <param name="configuration">task configuration.</param>
        /// <param name="args">Task execution args.</param>
        /// <returns>Task execution result.</returns>
        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration configuration, ITaskExecutionArgs args)
        {
            // Queue is not checked; it is only forwarded to the text formatter provider.
            Guard.VerifyArgumentNotNull<Meldanix.ISession>(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull<Meldanix.Workflow.IWorkItem>(item, nameof(item));
            Guard.VerifyArgumentNotNull<Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration>(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull<Meldanix.Workflow.Tasks.ITaskExecutionArgs>(args, nameof(args));

            // Preset to Failure so any exception thrown before the try block, such as a missing
            // document type or staging location, leaves the task marked as failed.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // The cast throws InvalidCastException if the session passed in is not a Session.
            Session session = (Session)sessionIn;
            // Never reassigned, so Execute always returns ExecutionResult.None; success or failure
            // is reported only through args.LastExecutionStatus.
            ExecutionResult result = ExecutionResult.None;
            // Zero means nothing was archived; the handle property is only written when this
            // becomes positive.
            long documentHandle = 0;

            // Create REST message from config
            var offRamp = EisOffRamp.FromID(sessionIn.DataSourceName, configuration.OffRampID);
            // The off-ramp stores its REST settings as serialized XML, which is turned back into a
            // RESTOffRampConfiguration here.
            var restOffRampConfig = Meldanix.Common.XmlSerializerUtility.Deserialize<RESTOffRampConfiguration>(offRamp.Configuration);
            MessagingUtilities.VerifyArgumentNotNull<RESTOffRampConfiguration>(restOffRampConfig, "RESTOffRampConfiguration");
            // Operation names are compared with ==, so the match is case-sensitive and the first
            // matching entry wins.
            RESTOperation restOp = restOffRampConfig.RESTOperationList.Find(op => op.OperationName == configuration.OperationName);
            MessagingUtilities.VerifyArgumentNotNull<RESTOperation>(restOp, "RESTOperation");
            // The bag returned here is read for the staging location, override URI and extension,
            // and receives every result property set below.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Determine Document and file type and where to stage the download file before archiving.
            DocumentType selectedDocumentType = getDocumentType(configuration, session);
            // Both this and getDocumentType run before the try block, so their configuration
            // exceptions leave Execute instead of being traced.
            string stagingLocation = getStagingLocation(configuration, propertyBag);

            // Get External Credentials
            getExternalCredentials(offRamp, session, out string customerID, out string password);

            // errMsg collects either the download client's error text or the caught exception
            // text; statusCode stays 0 if no response was received.
            string errMsg = null;
            int statusCode = 0;

            //Create a token and add token authentication headers.
            IAuthenticator authenticator = RESTUtility.createAuthenticator(restOffRampConfig, customerID, password);

            //Create a HTTPConnectionDescriptor with token headers.
            AuthenticationResponse tokenHeaderInfo = OffRampAuthenticationCache.GetAuthenticationResponseCache(session, offRamp.ID);
            // A new authentication request is made only when an authenticator exists and nothing
            // is cached for this session and off-ramp; a cached response is reused even when no
            // authenticator is configured.
            if (authenticator != null && tokenHeaderInfo == null)
            {
                // The fresh response is cached so later executions on the same session and
                // off-ramp skip authentication.
                tokenHeaderInfo = authenticator.GetAuthenticationResponse();
                OffRampAuthenticationCache.AddAuthenticationResponseCache(session, offRamp.ID, tokenHeaderInfo);
            }
            // Maps authentication response headers into properties; a required header that is
            // missing throws here, outside the try block.
            if (tokenHeaderInfo != null)
            {
                setWorkflowPropertiesFromResponse(
                    tokenHeaderInfo.ResponseHeaders,
                    tokenHeaderInfo.ResponseContentHeaders,
                    restOffRampConfig.AuthenticationInfo.Headers, HeaderType.Response,
                    propertyBag);
            }

            // Set request headers
            IDictionary<string, string> requestHeaders = RESTUtility.createRequestHeaderDictionary(restOp.Headers, propertyBag);

            // Construct the fully Qualified URI to download.
            Meldanix.Workflow.ITextFormatter textFormatter = _textFormatterProvider.Create(session, item, args.LifeCycle, queue, propertyBag);
            // BaseUri and the expanded ResourceUri are concatenated with no separator added, so a
            // base ending in "/api/" and a resource "items/7" give ".../api/items/7".
            string requestUri = restOffRampConfig.BaseUri + textFormatter.ExpandText(restOp.ResourceUri);

            // An override property name that is configured but not present throws inside this try,
            // so it is traced and marked as failure rather than propagated.
            try
            {
                //check if a REST endpoint URL should be over ridden by property bag containing URL value
                if (!string.IsNullOrEmpty(configuration.OverrideLocationUri) &&
                    !propertyBag.TryGetValue(configuration.OverrideLocationUri, out requestUri))
                    throw new TaskTypeConfigurationException("Property holding override location URI '" + configuration.OverrideLocationUri + "' is not assigned.");

                // Use REST Task to download item.
                RESTHttpDownloadClient client = new RESTHttpDownloadClient()
                {
                    FileChunkSizeInBytes = FileChunkSizeInBytes,
                    RetryIntervalInSeconds = RetryIntervalInSeconds
                };

                // The client writes the download to the staging location and reports the HTTP
                // status, error text, stream and extension on the returned resource.
                ExternalResource externalResource =
                    client.DownloadContentFromRESTResource(requestUri, requestHeaders, stagingLocation, tokenHeaderInfo);

                // Request and renew token upon 401 (Unauthorized error)
                if (externalResource.HttpStatusCode == 401 && authenticator != null)
                {
                    // Exactly one renewal is attempted after a 401, and only when an authenticator
                    // exists; a second 401 is kept as the final status.
                    tokenHeaderInfo = authenticator.GetAuthenticationResponse();
                    externalResource = client.DownloadContentFromRESTResource(requestUri, requestHeaders, stagingLocation, tokenHeaderInfo);
                }

                // Get content stage file to check that something was downloaded.
                statusCode = externalResource.HttpStatusCode;
                // Any error text from the client is kept even when the task later ends as Success,
                // so the error property can be set on a successful run.
                if (!string.IsNullOrEmpty(externalResource.ErrorMessage))
                    errMsg = externalResource.ErrorMessage;
                // With no stream, nothing is archived and documentHandle stays 0, yet the task
                // still reaches Success below.
                if (externalResource.ResourceStream != null)
                {
                    // get file type and extension
                    string extension = "";
                    FileType fileType;
                    // The extension reported by the server takes priority over the configured
                    // override options.
                    getFileType(session, configuration, propertyBag, selectedDocumentType, externalResource.FileExtension, out extension, out fileType);

                    // Determine and set document or image metadata information
                    DocumentStorageProperties docStorageProperties = new DocumentStorageProperties();
                    // The document type chosen earlier and the resolved file type and extension
                    // become the metadata of the archived document.
                    docStorageProperties.DocumentProperties.DocumentType = selectedDocumentType;
                    docStorageProperties.SystemProperties.FileType = fileType;
                    docStorageProperties.SystemProperties.Extension = extension;

                    // Create Content-Server Document
                    documentHandle = Meldanix.Integrations.Messaging.Core.ExternalResourceArchiveProvider.ArchiveExternalResource(session, externalResource, docStorageProperties, true);
                } // end if has content

                // Content-type header mappings from the operation are applied even when no content
                // was downloaded; a missing required header throws and is caught below as a
                // failure.
                setWorkflowPropertiesFromResponse(
                    externalResource.ResponseHeaders,
                    externalResource.ResponseContentHeaders,
                    restOp.Headers, Meldanix.Integrations.Messaging.OffRamp.REST.HeaderType.Content,
                    propertyBag);

                // Mark as success
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            catch (Exception exceptionIn)
            {
                // Aggregate exceptions are flattened so every inner failure appears in the trace
                // and error property, one per line.
                AggregateException aggregateEx = exceptionIn as AggregateException;
                if (aggregateEx != null)
                {
                    StringBuilder errorBuilder = new StringBuilder();
                    foreach (Exception ex in aggregateEx.InnerExceptions)
                    {
                        // Each line holds the exception message and, if present, the message of
                        // its immediate inner exception, joined by " : ".
                        errorBuilder.Append((ex.Message ?? ""));
                        if (ex.InnerException != null)
                        {
                            errorBuilder.Append(" : " + ex.InnerException.Message + " ");
                        }
                        errorBuilder.AppendLine();
                    }
                    errMsg = errorBuilder.ToString();
                }
                else
                {
                    // Non-aggregate exceptions contribute only their top-level message.
                    errMsg = exceptionIn.Message;
                }

                // Swallowing the exception here means Execute returns normally; callers must read
                // LastExecutionStatus to detect the failure.
                args.WorkflowTrace.Write(errMsg);
                args.LastExecutionStatus = LastExecutionStatus.Failure;
            }

            // Set the result properties.
            if (!string.IsNullOrEmpty(configuration.DocumentHandleProperty) && documentHandle > 0)
            {
                // These result properties are written after the try/catch, so they are set on both
                // success and failure paths.
                propertyBag.Set(configuration.DocumentHandleProperty, documentHandle);
                args.WorkflowTrace.Write(string.Format("Setting property {0} to {1}", configuration.DocumentHandleProperty, documentHandle));
            }
            // Skipped when no HTTP response was received, since statusCode then stays 0.
            if (!string.IsNullOrEmpty(configuration.HTTPStatusProperty) && statusCode > 0)
            {
                propertyBag.Set(configuration.HTTPStatusProperty, statusCode);
                args.WorkflowTrace.Write(string.Format("Setting property {0} to '{1}'.", configuration.HTTPStatusProperty, statusCode));
            }
            // The full message goes into the property; only the trace text is shortened.
            if (!string.IsNullOrEmpty(configuration.ErrorMessageProperty) && !string.IsNullOrEmpty(errMsg))
            {
                propertyBag.Set(configuration.ErrorMessageProperty, errMsg);
                string displayMessage = errMsg;
                // A message longer than 100 characters is traced as its shortened start followed
                // by "...", e.g. a 250-character message appears cut near 100 plus the ellipsis.
                if (displayMessage.Length > 100)
                {
                    // StringUtils.SubstringOfByteSize is used to cut the trace text to the 100
                    // limit.
                    displayMessage = StringUtils.SubstringOfByteSize(displayMessage, 100) + "...";
                }
                args.WorkflowTrace.Write("Setting property " + configuration.ErrorMessageProperty + " to '" + displayMessage + "'.");
            }
            // Always ExecutionResult.None; see LastExecutionStatus for the outcome.
            return result;
        }

        /// <summary>
        /// Pull out methods for proper error reporting
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="propertyBag"></param>
        private static string getStagingLocation(Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration configuration, IPropertyBag propertyBag)
        {
            // Throws TaskTypeConfigurationException when neither the property nor the configured
            // network location yields a non-empty location.
            string stagingLocation;

            // Determine Staging Location: to where do we initially download file.
            if (configuration.UseStagingFromProperty)
            {
                // A missing property is not reported here; the empty check below turns it into a
                // configuration error.
                propertyBag.TryGetValue(configuration.StagingLocationPropertyName, out stagingLocation);
            }
            else
            {
                stagingLocation = configuration.NetworkLocationName;
            }

            // Checked once for both sources so the download never starts without a target
            // location.
            if (String.IsNullOrEmpty(stagingLocation))
            {
                throw new TaskTypeConfigurationException("Staging location is not configured.");
            }

            return stagingLocation;
        }

        /// <summary>
        /// Resolves the configured document type by ID from the data source; a zero or negative ID,
        /// or one not found, throws TaskTypeConfigurationException.
        /// </summary>
        private static DocumentType getDocumentType(Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration configuration, Session session)
        {
            DocumentType selectedDocumentType;
            if (configuration.DocTypeID > 0)
            {
                // Find returning null means the ID does not name a document type in this data
                // source.
                selectedDocumentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(configuration.DocTypeID);
                if (selectedDocumentType == null)
                {
                    throw new TaskTypeConfigurationException("Invalid document type configured {0}", configuration.DocTypeID);
                }
            }
            else
            {
                throw new TaskTypeConfigurationException("Document Type is not configured");
            }
            return selectedDocumentType;
        }

        /// <summary>
        /// Picks the file type and extension for the archived document, using the server's
        /// extension first, then the configured override option, and finally the document type's
        /// own file type.
        /// </summary>
        private static void getFileType(Session session, Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource.Configuration configuration, IPropertyBag propertyBag, DocumentType selectedDocumentType, string downloadedFileExtension, out string extension, out FileType fileType)
        {
            string matchExtension = String.Empty;
            fileType = null;

            // The server extension is matched as given, without the leading-dot trimming applied
            // to the configured values below.
            if (!String.IsNullOrEmpty(downloadedFileExtension))
            {
                // Hit server response has required extension-> so read it and get associated File type.
                matchExtension = downloadedFileExtension;
                // Lookup is case-insensitive, so "PDF" matches a file type with extension "pdf";
                // no match leaves fileType null for the fallback below.
                fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => String.Equals(matchExtension, ft.Extension, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                // OverrideFileTypeOptions.None has no case, so matchExtension stays empty and the
                // fallback below supplies only the file type.
                switch ((OverrideFileTypeOptions)configuration.OverrideFileTypeOptions)
                {
                    //    None = 0, Constant = 1, Property = 2, UseDocType = 3
                    case OverrideFileTypeOptions.Constant:
                        matchExtension = configuration.ConstantExtensionValue;
                        if (String.IsNullOrEmpty(matchExtension))
                        {
                            throw new TaskTypeConfigurationException("File extension constant is not configured");
                        }
                        // TrimStart removes every leading dot, so a constant ".pdf" or "..pdf" is
                        // matched as "pdf".
                        if (matchExtension.StartsWith("."))
                        {
                            matchExtension = matchExtension.TrimStart(new[] { '.' });
                        }
                        fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => String.Equals(matchExtension, ft.Extension, StringComparison.InvariantCultureIgnoreCase));
                        break;

                    case OverrideFileTypeOptions.Property:
                        string extensionPropertyName = configuration.ExtensionPropertyName;

                        if (!string.IsNullOrEmpty(extensionPropertyName))
                        {
                            // A configured property name that is absent from the bag is a
                            // configuration error rather than a silent fallback.
                            if (!propertyBag.TryGetValue(extensionPropertyName, out matchExtension))
                            {
                                throw new TaskTypeConfigurationException(String.Format("Property with name '{0}' not found", extensionPropertyName));
                            }
                            if (matchExtension.StartsWith("."))
                            {
                                matchExtension = matchExtension.TrimStart(new[] { '.' });
                            }
                            fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => String.Equals(matchExtension, ft.Extension, StringComparison.InvariantCultureIgnoreCase));
                        }
                        else
                        {
                            throw new TaskTypeConfigurationException("Property holding the file extension not configured");
                        }
                        break;

                    // Both the extension and the file type come straight from the selected
                    // document type, so no lookup is needed.
                    case OverrideFileTypeOptions.UseDocType:
                        matchExtension = selectedDocumentType.FileType.Extension;
                        fileType = selectedDocumentType.FileType;
                        break;
                }
            }
            // Any branch that found no file type falls back to the document type's file type,
            // while the extension keeps whatever value was matched, possibly empty.
            if (fileType == null)
            {
                fileType = selectedDocumentType.FileType;
            }
            // The returned extension may differ from fileType.Extension when the fallback above
            // was used.
            extension = matchExtension;
        }

        /// <summary>
        /// Returns empty user name and password when the off-ramp has no external authentication
        /// ID, otherwise the stored credentials.
        /// </summary>
        private static void getExternalCredentials(EisOffRamp offRamp, Session session, out string userName, out string password)
        {
            userName = string.Empty;
            password = string.Empty;

            // An ID of zero or less means no credentials are configured, so the empty strings pass
            // through to the authenticator factory.
            if (offRamp.ExternalAuthID > 0)
            {
                // A failed credential lookup throws before any request is made, naming the
                // off-ramp and credential ID.
                if (!OffRampExternalAuthenticator.GetExternalEisAuthenticator(session.DataSourceName).TryGetCredentials(
                    offRamp.ExternalAuthID, out userName, out password))
                {
                    throw new TaskTypeConfigurationException(
                        "Unable to decrypt credentials for Off-Ramp: {0}. Credential ID: {1}", offRamp.Name,
                        offRamp.ExternalAuthID);
                }
            }
        }

        /// <summary>
        /// Set workflow properties based on REST response.
        /// </summary>
        /// <param name="responseHeaders"></param>
        /// <param name="contentHeaders"></param>
        /// <param name="operationHeaders"></param>
        /// <param name="headerType"></param>
        private void setWorkflowPropertiesFromResponse(HttpResponseHeaders responseHeaders, HttpContentHeaders contentHeaders, List<HeaderInfo> operationHeaders, HeaderType headerType, IPropertyBag props)
        {
            // When either header collection is null nothing is mapped, and required headers are
            // not checked either.
            if (responseHeaders != null && contentHeaders != null)
            {
                // Find all Headers of interest.
                foreach (var hdrInfo in operationHeaders.Where(hdd => hdd.HeaderType == headerType))
                {
                    // Header names are compared with ==, so matching is case-sensitive; response
                    // headers are searched before content headers.
                    bool foundIt = responseHeaders.Any(kvp => kvp.Key == hdrInfo.HeaderName);
                    if (foundIt)
                    {
                        // HeaderValue is used as the target property name and receives only the
                        // first value of a multi-valued header.
                        props.Set(hdrInfo.HeaderValue, responseHeaders.GetValues(hdrInfo.HeaderName).FirstOrDefault());
                    }
                    else
                    {
                        // Content headers are searched only when the header was not among the
                        // response headers.
                        foundIt = contentHeaders.Any(kvp => kvp.Key == hdrInfo.HeaderName);
                        if (foundIt)
                        {
                            props.Set(hdrInfo.HeaderValue, contentHeaders.GetValues(hdrInfo.HeaderName).FirstOrDefault());
                        }
                    }
                    // Properties mapped before a missing required header stay set when this
                    // exception is thrown.
                    if (hdrInfo.IsRequired && !foundIt)
                    {
                        throw new TaskTypeConfigurationException("Required " + headerType.ToString() + " header " + hdrInfo.HeaderName + " not found.");
                    }
                }
            }
        }
    }
}
