/*
 * Notifies an external HTTP service about a create, update or delete of the WorkView object linked
 * to a workflow item. Execute maps the configured operation to POST, PUT or DELETE and fills
 * {itemid}, {property.Name} and {attribute.Name} placeholders in the endpoint. It then serializes
 * all of the object's attributes as the request body. The object comes from the work item itself
 * or, when absent, from the object provider; GetWorkviewObject runs for the payload and again for
 * each attribute placeholder. A bearer token is fetched last: a null token ends the run with
 * BreakAll, otherwise the HTTP outcome becomes True or False.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using Newtonsoft.Json;

using Meldanix.Applications.Web.Security;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.PropertyBags;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;

namespace Meldanix.Core.Workflow.Tasks.AccountsPayable.Actions.NotifyDataModification
{
    /// <summary>
    /// Execution action type that is run by the engine.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Private Variables

        /// <summary>
        /// A utility class provided by the workflow engine to perform common
        /// actions in a task.  See the TaskExecutionUtils class members for
        /// a list of what is provided.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        
        /// <summary>
        /// Used only to load a WorkView object by class and ID when the work item does not already
        /// carry one.
        /// </summary>
        private readonly IObjectProvider _objectProvider;
        
        private const bool DEBUG = false;

        #endregion // Private Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">
        /// Task execution utilities provider.
        /// </param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");

            _taskExecutionUtils = taskExecutionUtils;
            // Both dependencies are required and are shared by every Execute call on this
            // instance.
            _objectProvider = objectProvider;
        }

        #endregion // Constructor

        #region Overriden Methods

        /// <summary>
        /// Executes the specified session.
        /// </summary>
        /// <param name="sessionIn">
        /// The session to use to access the system.
        /// </param>
        /// <param name="item">
        /// The workflow item.
        /// </param>
        /// <param name="queue">
        /// The workflow queue.
        /// </param>
        /// <param name="configuration">
        /// The task configuration object.
        /// </param>
        /// <param name="args">
        /// The arguments generally provided to the execution by the
        /// workflow engine.  This includes several write locations for
        /// asynchronous messages.
        /// </param>
        /// <returns>
        /// Execution Results.
        /// </returns>
        public override ExecutionResult Execute(
            Meldanix.ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            // check preconditions
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Throws InvalidCastException for any other ISession implementation. This session is
            // used for object loading, token lookup and URL resolution.
            var session = (Session)sessionIn;
            
            args.WorkflowTrace.Write(
                WorkflowTraceLevel.Information,
                string.Format(
                    "Executing Notify Data Modification type action on {0} {1}",
                    item.WorkItemType,
                    item.ID));

            // Here the bag feeds only {property.Name} placeholders, because the body comes from
            // WorkView attributes.
            IPropertyBag props = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                item,
                args);
            
            // An unrecognized OperationType yields null, which is passed on unchanged as the
            // request method.
            string httpOperation = TryGetHttpMethod(configuration.OperationType);
            string endpoint = TryGetParsedEndpoint(session, args, props, item, configuration.APServiceEndpoint);
            // The body is built the same way for every method, DELETE included.
            string payload = TryGetPayload(session, item, args);
            string accessToken = ExecutionUtils.TryGetAccessToken(
                args,
                session,
                configuration.IdpIssuer,
                configuration.IdpTenant,
                configuration.IdpClientID);

            // A missing token stops the whole workflow run, while a failed HTTP call below
            // reports False.
            if (accessToken == null)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Information,
                    "Authentication failure. Skipping further execution.");
                return ExecutionResult.BreakAll;
            }

            bool httpSuccess = TryCallAPService(
                session,
                args,
                accessToken,
                httpOperation,
                endpoint,
                payload);

            // True only for a 200 or 201 reply.
            return httpSuccess ? ExecutionResult.True : ExecutionResult.False;
        }

        /// <summary>
        /// Maps PostNew to POST, PutUpdate to PUT and Delete to DELETE. Every other value gives
        /// null.
        /// </summary>
        private string TryGetHttpMethod(DataModificationOperationType opType)
        {
            string httpMethod = string.Empty;
            switch (opType)
            {
                case (DataModificationOperationType.PostNew):
                    httpMethod = "POST";
                    break;
                case (DataModificationOperationType.PutUpdate):
                    httpMethod = "PUT";
                    break;
                case (DataModificationOperationType.Delete):
                    httpMethod = "DELETE";
                    break;
                default:
                    httpMethod = null;
                    break;
            }

            return httpMethod;
        }

        /// <summary>
        /// Replaces each resolvable placeholder in rawEndpoint and leaves unresolved ones as
        /// literal text. A null rawEndpoint makes Regex.Matches throw.
        /// </summary>
        private string TryGetParsedEndpoint(
            Session session,
            ITaskExecutionArgs args,
            IPropertyBag props,
            IWorkItem item,
            string rawEndpoint)
        {
            // Adds the attribute qualifier to the accepted forms; matching is case-sensitive and
            // names are word characters only. Example:
            // "/objects/{attribute.InvoiceNumber}?item={itemid}" with attribute value "5001" and
            // item ID 88 becomes "/objects/5001?item=88".
            Regex varRegex = new Regex(@"(\{(itemid)\})|(\{(property|attribute)\.\w+\})");
            string retVal = rawEndpoint;

            MatchCollection rawMatches = varRegex.Matches(rawEndpoint);
            for (int matchIdx = 0; matchIdx < rawMatches.Count; matchIdx++)
            {
                var replacementValue = TryGetUrlPartReplacement(session, args, props, item, rawMatches[matchIdx].Value);
                if (replacementValue != null)
                {
                    // Replace rewrites every copy of the token, so repeated placeholders are
                    // settled by their first match.
                    retVal = retVal.Replace(rawMatches[matchIdx].Value, replacementValue);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Resolves one token from the item ID, the property bag or the WorkView object. Returns
        /// null when unresolved, and traces any exception instead of throwing.
        /// </summary>
        private string TryGetUrlPartReplacement(
            Session session,
            ITaskExecutionArgs args,
            IPropertyBag props,
            IWorkItem item,
            string source)
        {
            try
            {
                if (source == "{itemid}")
                {
                    return string.Format("{0}", item.ID);
                }
                else
                {
                    // Trim enclosing block chars and split string on '.', return as new collection.
                    var sources = source.Substring(1, source.Length - 2).Split('.');

                    // Trimming and splitting turn "{attribute.Amount}" into ["attribute",
                    // "Amount"]. Names cannot contain dots, so matched tokens have exactly two
                    // parts.
                    switch (sources[0])
                    {
                        case "property":
                            string returnString = string.Empty;

                            try
                            {
                                if (props.TryGetValue(sources[1], out returnString))
                                {
                                    return returnString;
                                }
                            }
                            catch (Exception ex)
                            {
                                args.WorkflowTrace.Write(
                                    WorkflowTraceLevel.Error,
                                    "Error: " + ex.Message);
                                // Breaking out of the switch lands on the return null after it,
                                // leaving the placeholder in the URL.
                                break;
                            }

                            break;
                        case "attribute":
                            try
                            {
                                // Each attribute placeholder loads the object again, so when the
                                // item has no attached object, each one means another provider
                                // call.
                                var viewObject = GetWorkviewObject(session, item);
                                if (viewObject != null)
                                {
                                    // An exception while finding the attribute or reading its
                                    // value is traced below and leaves the placeholder in place.
                                    return viewObject.AttributeValues.FindByAttributeName(sources[1]).Value;
                                }
                                else
                                {
                                    // A work item that is not a WorkView item, or that has no
                                    // object, leaves the token unresolved.
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                args.WorkflowTrace.Write(
                                    WorkflowTraceLevel.Error,
                                    "Error: " + ex.Message);
                                break;
                            }
                        default:
                            // Not reached for tokens matched by the regex, whose qualifiers are
                            // always property or attribute.
                            args.WorkflowTrace.Write(
                                WorkflowTraceLevel.Error,
                                "Error: Unknown qualifier " + sources[0]);
                            return null;
                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    "Error: " + ex.Message);
            }

            return null;
        }
        
        /// <summary>
        /// Returns the item's attached object when present, otherwise loads it by ClassID and ID
        /// with attributes requested.
        /// </summary>
        private IObject GetWorkviewObject(Session session, IWorkItem itemIn)
        {
            // The as-cast gives null for items that are not IWorkViewWorkItem, so those end with a
            // null object instead of an exception.
            IWorkViewWorkItem wfItem = itemIn as IWorkViewWorkItem;
            IObject wvObject = null;

            if (wfItem != null)
            {
                wvObject = wfItem.Object;
            }

            // The provider is queried only when the item is a WorkView item whose Object is null.
            if (wvObject == null && wfItem != null)
            {
                wvObject = _objectProvider.GetObject(
                    session,
                    wfItem.ClassID,
                    wfItem.ID,
                    GetObjectFlags.Attributes);
            }

            return wvObject;
        }
        
        /// <summary>
        /// One serialized attribute entry: the attribute ID, its name and its value as text.
        /// </summary>
        private class WorkviewAttribute
        {
            public long Id { get; set; }
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Body shape with Json.NET default naming: {"ClassId": n, "Attributes": [{"Id": ...,
        /// "Name": ..., "Value": ...}, ...]}.
        /// </summary>
        private class RequestPayload
        {
            public long ClassId { get; set; }
            public List<WorkviewAttribute> Attributes { get; set; }
        }

        /// <summary>
        /// Copies every attribute value, in list order, into the DTO and serializes it. Example:
        /// class 7 with one attribute Amount (ID 11, value "250.00") gives
        /// {"ClassId":7,"Attributes":[{"Id":11,"Name":"Amount","Value":"250.00"}]}.
        /// </summary>
        private string SerializeAttributes(IAttributeValueList attributeList, long classId)
        {
            List<WorkviewAttribute> attributeResult = new List<WorkviewAttribute>();
            foreach (IAttributeValue attributeIn in attributeList)
            {
                WorkviewAttribute thisAttribute = new WorkviewAttribute()
                {
                    Id = attributeIn.Attribute.ID,
                    Name = attributeIn.Attribute.Name,
                    Value = attributeIn.Value
                };

                attributeResult.Add(thisAttribute);
            }
            
            RequestPayload result = new RequestPayload()
            {
                ClassId = classId,
                Attributes = attributeResult
            };

            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// This is for creating the data payload
        /// </summary>
        private string TryGetPayload(Session session, IWorkItem itemIn, ITaskExecutionArgs args)
        {
            // Any failure is traced and replaced by "{}", so Execute always gets a body to send.
            try
            {
                IObject wobject = GetWorkviewObject(session, itemIn);
                
                if (wobject != null)
                {
                    IAttributeValueList attributes = wobject.AttributeValues;
                    // A null or empty attribute list sends "{}" rather than a ClassId with an
                    // empty array.
                    if (attributes != null && attributes.Count > 0)
                    {
                        return SerializeAttributes(attributes, wobject.ClassID);
                    }
                    else
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose, "Workview Object has no attributes");
                    }
                }
                else
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose, "Workview Object is null");
                }
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    "Unknown error - " + ex.Message);
                return "{}";
            }

            // Also reached when the object is missing or has no attributes.
            return "{}";
        }
        
        /// <summary>
        /// Sends one request. Creating it and writing the body are not inside the try, while
        /// response handling turns failures into false.
        /// </summary>
        private bool TryCallAPService(
            Session session,
            ITaskExecutionArgs args,
            string accessToken,
            string method,
            string endpoint,
            string payload)
        {
            // A null endpoint becomes "", so WebRequest.Create throws UriFormatException before
            // the try and the exception leaves Execute.
            string thisUrl = endpoint ?? "";
            
            HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(thisUrl);
            
            // Bypasses caches on the way out and keeps the response from being stored.
            var httpRequestCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = method;
            httpWebRequest.CachePolicy = httpRequestCachePolicy;
            httpWebRequest.Headers.Add("Authorization", "Bearer " + accessToken);
            // Disposing the writer flushes and closes the request stream, which has to happen
            // before GetResponse.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(payload);
            }

            try
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Verbose,
                    "Initiating Web Request to AP Service at " + thisUrl
                );
                // 4xx and 5xx replies make GetResponse throw WebException, so the catch below
                // handles them instead of the status check.
                HttpWebResponse httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();

                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.Verbose,
                        string.Format(
                            "AP Service Response Status Code: {0}", httpResponse.StatusCode
                        )
                    );
                    
                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.Verbose,
                        "AP Service Response: " + result
                    );
                    
                    // Only 200 and 201 count. A PUT or DELETE answered with 204 No Content returns
                    // false.
                    if (httpResponse.StatusCode == HttpStatusCode.OK
                        || httpResponse.StatusCode == HttpStatusCode.Created)
                    {
                        args.WorkflowTrace.Write(
                            WorkflowTraceLevel.Information,
                            "Web Request to AP Service Successful"
                        );
                        return true;
                    }
                    else
                    {
                        args.WorkflowTrace.Write(
                            WorkflowTraceLevel.Error,
                            "Web Request to AP Service Failed"
                        );
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection failures, timeouts and error statuses from GetResponse end here as
                // false rather than propagating.
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    "Falied to call AP Service"
                );
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    ex.Message ?? ""
                );
                return false;
            }
        }

#endregion //Overriden Methods
    }
}
