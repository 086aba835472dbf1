/*
 * Posts a comment notification for a workflow item to an external HTTP service as JSON. Execute
 * loads the item's property bag and uses it to fill {itemid} and {property.Name} placeholders in
 * the configured endpoint. The same bag supplies the user and comment values for the request body.
 * A bearer token is then requested through ExecutionUtils, and a null token ends the run with
 * BreakAll with no request sent. Otherwise TryCallAPService posts the body and its result maps to
 * True or False, with endpoint and body built before the token lookup.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using Newtonsoft.Json;

using Meldanix.Applications.Web.Security;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.PropertyBags;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.AccountsPayable.Actions.NotifyComment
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
            ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils, "taskExecutionUtils");

            // Stored for the lifetime of the instance. Execute uses only its PropertyBags member.
            _taskExecutionUtils = taskExecutionUtils;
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

            // Throws InvalidCastException when the engine passes a different ISession
            // implementation. This concrete session goes to the helpers, while the bag is loaded
            // through args.Session.
            var session = (Session)sessionIn;
            
            args.WorkflowTrace.Write(
                WorkflowTraceLevel.Information,
                string.Format(
                    "Executing Notify Comment type action on {0} {1}",
                    item.WorkItemType,
                    item.ID));

            // Chosen by configuration.PropertyBagType. One bag backs both the endpoint
            // placeholders and the User and Comment fields.
            IPropertyBag props = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                item,
                args);

            // Fixed verb, since this action has no configurable method.
            string httpOperation = "POST";
            string endpoint = TryGetParsedEndpoint(session, args, props, item, configuration.APServiceEndpoint);
            string userPropName = configuration.UserPropertyName;
            string commentPropName = configuration.CommentPropertyName;
            // Never null, because errors inside TryGetPayload are traced and replaced by "{}".
            string payload = TryGetPayload(
                args,
                props,
                userPropName,
                commentPropName
            );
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

            // Only a 200 or 201 response from the service produces True.
            return httpSuccess ? ExecutionResult.True : ExecutionResult.False;
        }

        /// <summary>
        /// Returns rawEndpoint with each resolvable placeholder replaced. Unresolved ones remain as
        /// literal text.
        /// </summary>
        private string TryGetParsedEndpoint(
            Session session,
            ITaskExecutionArgs args,
            IPropertyBag props,
            IWorkItem item,
            string rawEndpoint)
        {
            // Recognises {itemid} and {property.Name}, with Name made of word characters,
            // case-sensitively. Example: "/notes/{property.InvoiceKey}/{itemid}" with InvoiceKey =
            // "INV7" and item ID 15 becomes "/notes/INV7/15".
            Regex varRegex = new Regex(@"(\{(itemid)\})|(\{(property)\.\w+\})");
            string retVal = rawEndpoint;

            // Regex.Matches throws ArgumentNullException for a null rawEndpoint, and nothing here
            // catches it.
            MatchCollection rawMatches = varRegex.Matches(rawEndpoint);
            for (int matchIdx = 0; matchIdx < rawMatches.Count; matchIdx++)
            {
                var replacementValue = TryGetUrlPartReplacement(session, args, props, item, rawMatches[matchIdx].Value);
                if (replacementValue != null)
                {
                    // Replace changes all copies of the token at once, so a repeated placeholder
                    // is fully handled by its first match.
                    retVal = retVal.Replace(rawMatches[matchIdx].Value, replacementValue);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Turns one token into its replacement text, or null when the token cannot be resolved.
        /// Exceptions are traced and never rethrown.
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

                    // After trimming and splitting, "{property.InvoiceKey}" is ["property",
                    // "InvoiceKey"]. The regex excludes dots from names, so every token from
                    // TryGetParsedEndpoint has two parts and this qualifier. The else branch only
                    // traces other shapes.
                    if (sources[0] == "property")
                    {
                        string returnString = string.Empty;

                        try
                        {
                            // A missing property falls through to the closing return null, keeping
                            // the placeholder in the URL.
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
                            return null;
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write(
                            WorkflowTraceLevel.Error,
                            "Error: Unknown qualifier " + sources[0]);
                    }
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
        /// Json.NET serializes this with default settings: keys User, TimeStamp and Comment, with
        /// nulls included.
        /// </summary>
        private class RequestPayload
        {
            public string User { get; set; }
            public string TimeStamp { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// This is for creating the data payload
        /// Only supports property bag retrieval atm
        /// </summary>
        private string TryGetPayload(
            ITaskExecutionArgs args,
            IPropertyBag props,
            string userPropName,
            string commentPropName)
        {
            try
            {
                string user = null;
                string comment = string.Empty;

                DateTimeOffset thisDateTime = DateTimeOffset.UtcNow;
                // UTC milliseconds since the Unix epoch as a decimal string, captured when the
                // body is built.
                string timeStamp = thisDateTime.ToUnixTimeMilliseconds().ToString();

                // The lookup always assigns its out argument, so each default is set after a
                // failed lookup. A missing user becomes "System".
                if (!props.TryGetValue(userPropName, out user))
                {
                    user = "System";
                }

                // A missing comment is sent as an empty string, so the body always has all three
                // keys.
                if (!props.TryGetValue(commentPropName, out comment))
                {
                    comment = string.Empty;
                }

                RequestPayload payload = new RequestPayload()
                {
                    User = user,
                    TimeStamp = timeStamp,
                    Comment = comment
                };

                return JsonConvert.SerializeObject(payload);
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    "Unknown error - " + ex.Message);
            }

            // An exception above leaves this empty JSON object, which Execute still sends.
            return "{}";
        }
        
        /// <summary>
        /// Issues a single request. Creating it and writing the body are not inside the try, while
        /// getting and reading the response is wrapped so that failures become false.
        /// </summary>
        private bool TryCallAPService(
            Session session,
            ITaskExecutionArgs args,
            string accessToken,
            string method,
            string endpoint,
            string payload)
        {
            // With a null endpoint, WebRequest.Create receives "" and throws UriFormatException
            // before the try, so the exception propagates out of Execute.
            string thisUrl = endpoint ?? "";
            
            HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(thisUrl);
            
            // Bypasses caches for this request and prevents the response from being cached.
            var httpRequestCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = method;
            httpWebRequest.CachePolicy = httpRequestCachePolicy;
            httpWebRequest.Headers.Add("Authorization", "Bearer " + accessToken);
            // The body must be fully written and the stream closed before GetResponse, and
            // disposing the writer does both.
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
                // Responses with a 4xx or 5xx status make GetResponse throw WebException, which
                // the catch below handles.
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
                    
                    // Success means exactly 200 or 201. A 204 No Content reply, for instance,
                    // returns false.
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
                // Timeouts, name-resolution and connection failures, and error statuses raised by
                // GetResponse all end here as false.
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
