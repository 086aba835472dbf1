/*
 * Sends a message item to a REST endpoint as one workflow action, then records the outcome on the
 * item and in workflow properties. Execute checks the item's status and checks the off-ramp
 * operation against the configured request and response message item types. It then resolves
 * credentials and a cached authentication response, builds the URI and body, and calls
 * RequestRestClient, repeating the call once with fresh authentication after a 401. On success,
 * getResponseMessage turns the reply into XML where needed and createResponseMessageItem stores it
 * in the work item's container. On an error reply or an exception, the item moves to Error or
 * FailedRetried by its retry count, and response text, error text, HTTP status and item status are
 * copied into the property bag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Integrations.Messaging.OffRamp;
using Meldanix.Integrations.Messaging.OffRamp.REST;
using Meldanix.Integrations.Messaging.Transport;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Meldanix.Integrations.Messaging.Core.OffRamp;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.CallRESTService
{
    /// <summary>
    /// The rest actions for REST service.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration.EISWorkflowMessaging.Actions.CallRESTService.Configuration, IWorkItem>
        {
            /// <summary>
            /// Attribute name set on the root of the XML built from a JSON reply; its value is the
            /// namespace part of the operation's response schema name.
            /// </summary>
            private const string NamespacePrefix = "xmlns";
            private const string XmlMediaType = "application/xml";
            private const string JsonMediaType = "application/json";
            /// <summary>
            /// An operation whose request or response schema name equals this has no body in that
            /// direction: no request content is built, and no message item type is required for
            /// that side.
            /// </summary>
            private const string VoidSchemaName = "None";

            /// <summary>
            /// Supplies the property bag that receives header values, response text, error text,
            /// HTTP status and item status.
            /// </summary>
            private readonly ITaskExecutionUtils _taskExecutionUtils;
            /// <summary>
            /// Creates the text formatter that expands placeholders in the operation's resource URI
            /// against the current item, queue and properties.
            /// </summary>
            private readonly ITextFormatterProvider _textFormatterProvider;

            /// <summary>Initializes a new instance of the <see cref="Execution"/> class.</summary>
            public Execution(ITaskExecutionUtils taskExecutionUtils, ITextFormatterProvider textFormatterProvider)
            {
                Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
                Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

                _taskExecutionUtils = taskExecutionUtils;
                _textFormatterProvider = textFormatterProvider;
            }

            /// <summary>
            /// Returns BreakCurrentDocument only when the call failed, retries remain and the
            /// failure matched the configured break condition; in every other case it returns None.
            /// </summary>
            public override ExecutionResult Execute(
                ISession sessionIn,
                IWorkItem item,
                IQueue queue,
                Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService.Configuration configuration,
                ITaskExecutionArgs args)
            {
                Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
                Guard.VerifyArgumentNotNull(item, nameof(item));
                Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
                Guard.VerifyArgumentNotNull(args, nameof(args));

                //set status to error by default, it is set to success after a successful call
                args.LastExecutionStatus = LastExecutionStatus.Error;

                // Crank up the Session for working with the database.
                Session session = (Session)sessionIn;

                ExecutionResult result = ExecutionResult.None;

                // get workitem based on which we will get the message item and later on create a response message item
                MessageItemWorkItem currentWorkItem = item as MessageItemWorkItem;
                // The `as` cast yields null for any other work item type, so the verify call
                // reports a work item that is not message based.
                MessagingUtilities.VerifyArgumentNotNull(currentWorkItem, nameof(MessageItemWorkItem));

                // then get message item from that 
                EISMessageItem messageItem = currentWorkItem.MessageItem;
                MessagingUtilities.VerifyArgumentNotNull(messageItem, nameof(EISMessageItem));

                // check to see message item status
                if (messageItem.Status != EISMessageItem.MessageItemStatus.Unprocessed &&
                    messageItem.Status != EISMessageItem.MessageItemStatus.Error)
                {
                    // Only Unprocessed items, or items left in Error by an earlier attempt, may be
                    // sent; Processed and FailedRetried items stop the action here.
                    throw new Exception(
                        string.Format("The action cannot be executed on the message item with status '{0}'",
                            messageItem.Status.ToString()));
                }

                // The off-ramp's stored XML configuration holds the base URI, authentication info
                // and operations; Find returns the first operation whose name matches exactly, or
                // null, which the next check rejects.
                var offRamp = EisOffRamp.FromID(sessionIn.DataSourceName, configuration.OffRampID);
                var restOffRampConfig = XmlSerializerUtility.Deserialize<RESTOffRampConfiguration>(offRamp.Configuration);
                MessagingUtilities.VerifyArgumentNotNull(restOffRampConfig, nameof(RESTOffRampConfiguration));
                var operation = restOffRampConfig.RESTOperationList.Find(op => op.OperationName == configuration.OperationName);
                MessagingUtilities.VerifyArgumentNotNull(operation, nameof(RESTOperation));

                // Get the EISMessageItemType for the request message item
                if (configuration.RequestMessageItemTypeID > 0 && messageItem.MessageItemTypeId != configuration.RequestMessageItemTypeID)
                {
                    // A request type ID above zero must equal the item's own type; on a mismatch
                    // the type is loaded only to name it in the error, or a different error
                    // reports that it could not be loaded. An ID of zero or less skips the check.
                    EISMessageItemType requestType = EISMessageItemType.FromID(session, configuration.RequestMessageItemTypeID);
                    if (requestType != null)
                    {
                        // Wrong Message Item Type
                        throw new TaskTypeConfigurationException(string.Format("The message item does not belong to the configured Message Item Type '{0}'", requestType?.Name));
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException(string.Format($"Cannot find Message Item Type with ID {configuration.RequestMessageItemTypeID}. Please verify if the user has rights to the Message Item Type."));
                    }
                }

                // With no request type configured, the operation must declare the void request
                // schema; for example ID 0 with request schema "None" passes, while any other
                // schema name throws.
                if (configuration.RequestMessageItemTypeID <= 0 && !string.Equals(operation.RequestXsdName, VoidSchemaName, StringComparison.InvariantCulture))
                {
                    throw new TaskTypeConfigurationException("Request Message Item Type not configured for REST operation '" + operation.OperationName + "'.");
                }

                // Get the EISMessageItemType for the response message item if needed
                EISMessageItemType responseType = null;
                // The response side follows the same rule, so a response type may be omitted only
                // for an operation with no response body.
                if (configuration.ResponseMessageItemTypeID <= 0 && !string.Equals(operation.ResponseXsdName, VoidSchemaName, StringComparison.InvariantCulture))
                {
                    throw new TaskTypeConfigurationException("Response Message Item Type not configured for REST operation '" + operation.OperationName + "'.");
                }
                // When a response type is configured it must load and its XSD name must equal the
                // operation's response schema exactly; responseType stays null otherwise, and
                // later that null means no response item is created.
                if (configuration.ResponseMessageItemTypeID > 0)
                {
                    responseType = EISMessageItemType.FromID(session, configuration.ResponseMessageItemTypeID);
                    if (responseType != null)
                    {
                        if (operation.ResponseXsdName != responseType.XSDName)
                        {
                            throw new TaskTypeConfigurationException("The message item schema does not match the REST operation response schema.");
                        }
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException(string.Format($"Cannot find Message Item Type with ID {configuration.ResponseMessageItemTypeID}. Please verify if the user has rights to the Message Item Type."));
                    }
                }

                var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

                // Credentials stay empty strings unless the off-ramp has an external
                // authentication ID.
                getExternalCredentials(offRamp, session, out string hostUserName, out string hostPassword);

                // These values carry the outcome out of the try/catch; responseStatusCode stays 0
                // when no response arrives, and that later suppresses the HTTP status property.
                var setStatusImmediately = false;
                var errorMessage = default(string);
                var hadError = false;
                var responseStatusCode = 0;
                var eisMessageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
                var authenticator = RESTUtility.createAuthenticator(restOffRampConfig, hostUserName, hostPassword);
                // The authentication response is cached per session and off-ramp ID; a new one is
                // fetched and cached only when an authenticator exists and the cache is empty, so
                // a cached response can still be used when no authenticator is built.
                var authenticationResponse = OffRampAuthenticationCache.GetAuthenticationResponseCache(session, offRamp.ID);

                if (authenticator != null && authenticationResponse == null)
                {
                    authenticationResponse = authenticator.GetAuthenticationResponse();
                    OffRampAuthenticationCache.AddAuthenticationResponseCache(session, offRamp.ID, authenticationResponse);
                }

                if (authenticationResponse != null)
                {
                    // Headers declared as Response in the off-ramp's authentication info are
                    // copied into properties; this runs before the try block, so a missing
                    // required header here throws without counting as a retry.
                    setWorkflowPropertiesFromResponse(authenticationResponse.ResponseHeaders, authenticationResponse.ResponseContentHeaders, restOffRampConfig.AuthenticationInfo.Headers, HeaderType.Response, props);
                }

                // Request headers are resolved from the operation's header list and current
                // property values before the call is made.
                var requestHeaderDictionary = RESTUtility.createRequestHeaderDictionary(operation.Headers, props);

                var textFormatterInput = _textFormatterProvider.Create(session, item, args.LifeCycle, queue, props);
                // The base URI and expanded resource URI are joined by plain concatenation, with
                // no separator inserted between them.
                var requestUri = restOffRampConfig.BaseUri + textFormatterInput.ExpandText(operation.ResourceUri);
                try
                {
                    // The body is built inside the try so that failures reading or converting the
                    // stored message count as call errors and reach the retry logic.
                    var requestContent = getRequestMessageContent(operation, messageItem, session);
                    var rcRet = RequestRestClient(configuration, operation, authenticationResponse, requestHeaderDictionary, requestUri, requestContent);
                    // One 401 with an authenticator triggers a fresh authentication, a cache
                    // update and a single repeat of the call; a second 401 is handled like any
                    // other failed status.
                    if (rcRet.StatusCode == HttpStatusCode.Unauthorized && authenticator != null)
                    {
                        authenticationResponse = authenticator.GetAuthenticationResponse();
                        OffRampAuthenticationCache.AddAuthenticationResponseCache(session, offRamp.ID, authenticationResponse);
                        rcRet = RequestRestClient(configuration, operation, authenticationResponse, requestHeaderDictionary, requestUri, requestContent);
                    }

                    // The status code is kept before the body is read so the HTTP status property
                    // can still be set if reading the body throws.
                    responseStatusCode = (int)rcRet.StatusCode;
                    // The body is read synchronously through Result, so a failure while reading
                    // surfaces as an AggregateException and is flattened in the catch below.
                    string responseMessage = rcRet?.Content?.ReadAsStringAsync()?.Result;
                    // The raw body is stored whether or not the call succeeded, so error replies
                    // from the service are visible to later workflow steps.
                    if (!string.IsNullOrEmpty(configuration.ResponseMessageProperty) && !string.IsNullOrWhiteSpace(responseMessage))
                    {
                        props.Set(configuration.ResponseMessageProperty, responseMessage);
                        string responseMessageTrace = responseMessage;
                        // Trace text over 100 characters is cut to 100 bytes by
                        // SubstringOfByteSize and marked with "...", while the property keeps the
                        // full body.
                        if (responseMessageTrace.Length > 100)
                        {
                            responseMessageTrace = StringUtils.SubstringOfByteSize(responseMessageTrace, 100) + "...";
                        }
                        args.WorkflowTrace.Write("Setting property " + configuration.ResponseMessageProperty + " to '" + responseMessageTrace + "'.");
                    }

                    if (rcRet.IsSuccessStatusCode)
                    {
                        // A response item is created only when a response type is configured and
                        // the converted reply is not empty.
                        if (responseType != null)
                        {
                            responseMessage = getResponseMessage(operation, responseMessage);

                            if (!string.IsNullOrEmpty(responseMessage))
                            {
                                createResponseMessageItem(session,
                                    responseType,
                                    currentWorkItem,
                                    responseMessage,
                                    configuration.ReceiveContainerName,
                                    configuration.SetResponseMessageActive);
                            }
                        }

                        // Only headers marked Response are read from the reply here. The
                        // Request-type ones are sent with the call and not read back.
                        setWorkflowPropertiesFromResponse(rcRet.Headers, rcRet.Content.Headers, operation.Headers, HeaderType.Response, props);

                        // Success is recorded only after the response item and headers are
                        // handled; an exception from them, such as a missing required header,
                        // skips this and goes to the catch.
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                        updateMessageItemStatus(eisMessageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Processed);
                    }
                    else
                    {
                        // For a non-success status the reply body becomes the error message, or an
                        // empty string when the body is blank.
                        hadError = true;
                        errorMessage = string.IsNullOrWhiteSpace(responseMessage) ? string.Empty : responseMessage;

                        // Breaking on status codes needs a non-empty list; with a list of {500,
                        // 503}, a 503 reply sets setStatusImmediately and a 404 does not, while an
                        // empty list throws into the catch below.
                        if (configuration.BreakOnStatusCode)
                        {
                            if (configuration.BadStatusCodesList.Count > 0)
                            {
                                setStatusImmediately = configuration.BadStatusCodesList.Contains(responseStatusCode);
                            }
                            else
                            {
                                throw new TaskTypeConfigurationException("Error status codes to break processing not configured.");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An AggregateException is turned into one line per inner exception; any other
                    // exception contributes only its own message.
                    AggregateException aggregateException = ex as AggregateException;
                    if (aggregateException != null)
                    {
                        errorMessage = handleAggregateException(aggregateException);
                    }
                    else
                    {
                        errorMessage = ex.Message;
                    }

                    hadError = true;
                    // Exceptions, including configuration errors thrown inside the try, break the
                    // document only when BreakOnException is set.
                    setStatusImmediately = configuration.BreakOnException;
                    args.WorkflowTrace.Write(errorMessage);
                }
                finally
                {
                    // The retry count is incremented on every path through the try, success
                    // included, and before the retry comparison below.
                    eisMessageItemHandler.IncrementMessageItemRetryCount(messageItem);
                }

                if (hadError)
                {
                    // While the configured RetryCount is greater than the item's count the item
                    // goes to Error; for example, with RetryCount 3 a count of 2 gives Error and a
                    // count of 3 gives FailedRetried, which never returns a break result.
                    if (configuration.RetryCount > messageItem.RetryCount)
                    {
                        updateMessageItemStatus(eisMessageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Error);

                        if (setStatusImmediately)
                        {
                            result = ExecutionResult.BreakCurrentDocument;
                        }
                    }
                    else
                    {
                        updateMessageItemStatus(eisMessageItemHandler, messageItem, EISMessageItem.MessageItemStatus.FailedRetried);
                    }

                    // Forces Error even when Success had been set before a later step in the try
                    // threw.
                    args.LastExecutionStatus = LastExecutionStatus.Error;
                }

                // set the error message property
                if (!string.IsNullOrEmpty(configuration.ErrorMessageProperty) && !string.IsNullOrEmpty(errorMessage))
                {
                    // Set only when a property name is configured and there is error text; a blank
                    // reply body became an empty string above and sets nothing.
                    props.Set(configuration.ErrorMessageProperty, errorMessage);

                    string errorTraceMessage = errorMessage;
                    if (errorTraceMessage.Length > 100)
                    {
                        errorTraceMessage = StringUtils.SubstringOfByteSize(errorTraceMessage, 100) + "...";
                    }
                    args.WorkflowTrace.Write("Setting property " + configuration.ErrorMessageProperty + " to '" + errorTraceMessage + "'.");
                }

                // The status property is written only when a response was received, since
                // responseStatusCode stays 0 otherwise.
                if (!string.IsNullOrEmpty(configuration.HTTPStatusProperty) && responseStatusCode > 0)
                {
                    props.Set(configuration.HTTPStatusProperty, responseStatusCode);
                    args.WorkflowTrace.Write(string.Format("Setting property {0} to '{1}'.",
                        configuration.HTTPStatusProperty,
                        responseStatusCode));
                }

                // set message status property
                if (!string.IsNullOrEmpty(configuration.MessageStatusProperty))
                {
                    // reload the message item in case the status changed
                    messageItem = EISMessageItem.FromID(session, messageItem.ID);
                    // The item is reloaded so the property holds the status name as stored after
                    // the updates above.
                    props.Set(configuration.MessageStatusProperty, messageItem.Status.ToString());
                    args.WorkflowTrace.Write(string.Format("Setting property {0} to '{1}'.",
                        configuration.MessageStatusProperty,
                        messageItem.Status));
                }

                return result;
            }

            /// <summary>
            /// A new client is created for each call; the configured timeout is applied only when
            /// UseTimeout is set, otherwise the client keeps its own default.
            /// </summary>
            private static HttpResponseMessage RequestRestClient(
                Configuration.EISWorkflowMessaging.Actions.CallRESTService.Configuration configuration, 
                RESTOperation operation, 
                AuthenticationResponse authenticationResponse, 
                IDictionary<string, string> requestHeaderDictionary, 
                string requestUri, StringContent stringContent)
            {
                var restClient = new RESTHttpClient();
                if (configuration.UseTimeout)
                {
                    restClient.TimeoutInSeconds = configuration.RequestTimeoutSeconds;
                }

                // The HTTP method is passed as the enum's name string, together with the cached
                // authentication response and the resolved headers.
                return restClient.ExecuteRequest(operation.HttpMethod.ToString(), authenticationResponse, requestHeaderDictionary, requestUri, stringContent);
            }

            /// <summary>
            /// Produces one line per inner exception: its message, plus the message of its own
            /// inner exception after " : " when there is one; two inner exceptions give two lines.
            /// </summary>
            private static string handleAggregateException(AggregateException aggregateException)
            {
                StringBuilder errorMessageBuilder = new StringBuilder();

                foreach (Exception innerException in aggregateException.InnerExceptions)
                {
                    errorMessageBuilder.Append((innerException.Message ?? ""));
                    if (innerException.InnerException != null)
                    {
                        errorMessageBuilder.Append(" : " + innerException.InnerException.Message + " ");
                    }
                    errorMessageBuilder.AppendLine();
                }

                return errorMessageBuilder.ToString();
            }

            /// <summary>
            /// Both outputs start empty and are replaced only when the off-ramp has an external
            /// authentication ID; in that case a failed credential lookup throws instead of
            /// continuing with whatever the lookup returned.
            /// </summary>
            private static void getExternalCredentials(EisOffRamp offRamp, Session session, out string userName, out string password)
            {
                userName = string.Empty;
                password = string.Empty;

                if (offRamp.ExternalAuthID > 0
                    && !OffRampExternalAuthenticator.GetExternalEisAuthenticator(session.DataSourceName)
                        .TryGetCredentials(offRamp.ExternalAuthID, out userName, out password))
                {
                    throw new TaskTypeConfigurationException("Unable to decrypt credentials for Off-Ramp: {0}. Credential ID: {1}", offRamp.Name, offRamp.ExternalAuthID);
                }
            }

            /// <summary>
            /// Copies each header of the given type into the property named by the header's
            /// HeaderValue, using the first value found, and looks in the response headers first
            /// and the content headers second; if either collection is null nothing is copied and
            /// no required check runs.
            /// </summary>
            private void setWorkflowPropertiesFromResponse(HttpResponseHeaders responseHeaders, HttpContentHeaders contentHeaders, List<HeaderInfo> operationHeaders, HeaderType headerType, IPropertyBag props)
            {
                if (responseHeaders != null && contentHeaders != null)
                {
                    foreach (HeaderInfo hdrInfo in operationHeaders.Where(hdd => hdd.HeaderType == headerType))
                    {
                        // Header names are compared with ==, an ordinal, case-sensitive match
                        // against the collection's keys.
                        var hasProp = responseHeaders.Any(kvp => kvp.Key == hdrInfo.HeaderName);
                        if (hasProp)
                        {
                            props.Set(hdrInfo.HeaderValue, responseHeaders.GetValues(hdrInfo.HeaderName).FirstOrDefault());
                        }
                        else
                        {
                            hasProp = contentHeaders.Any(kvp => kvp.Key == hdrInfo.HeaderName);
                            if (hasProp)
                            {
                                props.Set(hdrInfo.HeaderValue, contentHeaders.GetValues(hdrInfo.HeaderName).FirstOrDefault());
                            }
                        }

                        // A required header missing from both collections throws, naming the
                        // header type and header name.
                        if (hdrInfo.IsRequired == true && hasProp != true)
                        {
                            throw new TaskTypeConfigurationException("Required " + headerType.ToString() + " header " + hdrInfo.HeaderName + " not found.");
                        }
                    }
                }
            }

            /// <summary>
            /// Returns null for a void request schema, so the call is sent with no body; an
            /// operation format other than XML or JSON also leaves the content null.
            /// </summary>
            private StringContent getRequestMessageContent(RESTOperation operation, EISMessageItem messageItem, Session session)
            {
                StringContent requestContent = null;
                if (!string.Equals(operation.RequestXsdName, VoidSchemaName, StringComparison.InvariantCulture))
                {
                    using (Stream messageBlob = messageItem.GetMessageBlob(session))
                    {
                        string sRequest = string.Empty;
                        if (operation.RequestFormat == RESTMessageFormat.XML)
                        {
                            // XML requests send the stored message text unchanged, with an
                            // application/xml content type.
                            sRequest = MessagingUtilities.GenerateStringFromStream(messageBlob);
                            requestContent = new StringContent(sRequest);
                            requestContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(XmlMediaType);
                        }
                        else if (operation.RequestFormat == RESTMessageFormat.JSON)
                        {
                            // JSON requests load the stored message as XML and convert it with
                            // Json.NET, which drops the root element because of the true flag
                            // passed to SerializeXmlNode.
                            XmlDocument requestXml = MessagingUtilities.LoadXmlDocumentFromStream(messageBlob, true);
                            // Any EISArrayItem elements, at any depth, become the members of a
                            // top-level JSON array; a root holding two EISArrayItem elements
                            // yields [ {...}, {...} ] and ignores the rest of the document.
                            var mulNodes = requestXml.SelectNodes("//EISArrayItem");
                            if (mulNodes != null && mulNodes.Count > 0)
                            {
                                JArray jarray = new JArray();
                                foreach (System.Xml.XmlNode node in mulNodes)
                                {
                                    // Each array node is serialized without its own element name
                                    // and parsed back as an object before it is added to the
                                    // array.
                                    var sJson = JsonConvert.SerializeXmlNode((System.Xml.XmlNode)node, Newtonsoft.Json.Formatting.Indented, true);
                                    jarray.Add(JObject.Parse(sJson));
                                }
                                sRequest = jarray.ToString();
                            }
                            else
                            {
                                sRequest = JsonConvert.SerializeXmlNode((System.Xml.XmlNode)requestXml, Newtonsoft.Json.Formatting.Indented, true);
                            }
                            requestContent = new StringContent(sRequest);
                            requestContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(JsonMediaType);
                        }
                    }
                }
                return requestContent;
            }

            /// <summary>
            /// Returns an empty string for a void response schema, passes XML replies through
            /// unchanged and converts JSON replies to an XML string.
            /// </summary>
            private string getResponseMessage(RESTOperation operation, string responseMessage)
            {
                string sResponse = string.Empty;
                if (!string.Equals(operation.ResponseXsdName, VoidSchemaName, StringComparison.InvariantCulture))
                {
                    // Convert the REST response back to XML if needed
                    if (operation.ResponseFormat == RESTMessageFormat.JSON)
                    {
                        XDocument jsonXml = null;
                        // The response schema name must split on '#' into exactly two parts: a
                        // namespace and a root element name; for example "urn:x#Orders" gives root
                        // "Orders" with an xmlns of "urn:x".
                        string[] responseXsd = operation.ResponseXsdName.Split('#');
                        if (responseXsd.Length == 2)
                        {
                            // A top-level JSON array is wrapped in an object under EISArrayItem,
                            // so each element becomes an EISArrayItem child of the root, matching
                            // how requests are built; invalid JSON throws here and is caught in
                            // Execute.
                            if (JToken.Parse(responseMessage) is JArray)
                            {
                                responseMessage = "{ \"EISArrayItem\":" + responseMessage + "}";
                            }
                            jsonXml = JsonConvert.DeserializeXNode(responseMessage, responseXsd[1]);
                            jsonXml.Root.SetAttributeValue(NamespacePrefix, responseXsd[0]);
                        }
                        else
                        {
                            throw new Exception("Invalid XSD Name for operation '" + operation.OperationName + "'.");
                        }

                        // External resource resolution is disabled while the converted document is
                        // loaded to produce the outer XML string.
                        XmlDocument response = new XmlDocument { XmlResolver = null };
                        response.Load(jsonXml.CreateReader());

                        sResponse = response.OuterXml;
                    }
                    else
                    {
                        sResponse = responseMessage;
                    }
                }
                return sResponse;
            }

            /// <summary>
            /// Throws before creating anything when no container name is configured for the
            /// response.
            /// </summary>
            private static void createResponseMessageItem(
                Session session,
                EISMessageItemType responseType,
                MessageItemWorkItem currentWorkItem,
                string responseMsg,
                string responseContainerItemName,
                bool setResponseMessageToActive)
            {
                // Check the response message item name for this container matches
                if (string.IsNullOrEmpty(responseContainerItemName))
                {
                    throw new TaskTypeConfigurationException("Container name for response message has not been configured");
                }

                var msgItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
                // The response text is wrapped in a stream and stored as a new message item of the
                // configured response type.
                var createMessageItemArgs = new CreateMessageItemArgs(responseType, MessagingUtilities.GenerateStreamFromString(responseMsg, false, false));
                var onDemandMessageItem = msgItemHandler.CreateMessageItem(session, createMessageItemArgs);

                // The new item is added to the current work item's container under the configured
                // name, with REST recorded as its source.
                currentWorkItem.Container.AddWorkItemMsgItem(
                    session,
                    onDemandMessageItem,
                    responseContainerItemName,
                    WorkItemType.MessageItem,
                    ContainerItemSource.REST);

                if (setResponseMessageToActive)
                {
                    currentWorkItem.Container.SetMessageItemByID(session, onDemandMessageItem.ID);
                }
                // The container is stored after the new item is added and, when requested, made
                // the active item, so both changes are written in one store.
                currentWorkItem.Container.StoreContainer(session);
            }

            /// <summary>
            /// Skips the write when the item already has the requested status; a false result from
            /// the handler throws, and the error message reports the item's current status and ID.
            /// </summary>
            private static void updateMessageItemStatus(EISMessageItemHandler msgItemHandler, EISMessageItem messageItem, EISMessageItem.MessageItemStatus status)
            {
                if (messageItem.Status != status && !msgItemHandler.SetMessageItemStatus(messageItem, status))
                {
                    throw new Exception(string.Format("Fatal issue detected, could not update DB with new MessageItem status {0} for row {1}.", messageItem.Status, messageItem.ID));
                }
            }
        }
    }
