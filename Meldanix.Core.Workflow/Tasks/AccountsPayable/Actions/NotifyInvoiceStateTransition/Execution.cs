/*
 * Sends an invoice's configured target state together with all of its keyword records as a JSON
 * POST to an endpoint built from the task configuration, then turns the outcome into a workflow
 * result. Execute fills {itemid} and {property.X} tokens in the configured endpoint through
 * TryGetParsedEndpoint and TryGetUrlPartReplacement. It then builds the body with TryGetPayload,
 * obtains a bearer token from ExecutionUtils.TryGetAccessToken, and only after that calls
 * TryCallAPService. A missing token ends with BreakAll, and a completed call gives True for 200 or
 * 201 and False otherwise. The helpers log their problems to the workflow trace and fall back to
 * defaults, which keeps the flow moving to the HTTP call.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Meldanix.Entity;
using Meldanix;
using Meldanix.Common;
using Meldanix.Integrations;
using Meldanix.Integrations.Server;
using Meldanix.Keywords;
using Newtonsoft.Json;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    /// <summary>
    /// Workflow action run once per work item; the injected utilities supply the property bag that
    /// feeds endpoint token replacement.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        const bool DEBUG = false;

        /// <summary>
        /// JSON shape of one keyword inside a record; IDs are sent as strings, and null names or
        /// values become empty strings.
        /// </summary>
        class KeyWordPayload
        {
            public string Name { get; set; }
            public string Id { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// JSON shape of one keyword record: its type name and ID, its own ID, and the keywords it
        /// holds.
        /// </summary>
        class KeyWordRecordPayload
        {
            public string TypeName { get; set; }
            public string TypeId { get; set; }
            public string Id { get; set; }
            public List<KeyWordPayload> Keywords { get; set; }
        }


        /// <summary>
        /// Root of the request body; Newtonsoft keeps the property names as written, giving
        /// {"State":...,"KeyWordRecords":[...]}.
        /// </summary>
        class RequestPayload
        {
            public string State { get; set; }
            public List<KeyWordRecordPayload> KeyWordRecords { get; set; }
        }
 
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof (taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof (sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof (item));
            Guard.VerifyArgumentNotNull(configuration, nameof (configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The helpers and ExecutionUtils take the concrete Session, so any other ISession
            // implementation fails this cast with InvalidCastException.
            Session session = (Session)sessionIn;

            args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, String.Format("Executing Notify Invoice State Transition type action on {0} {1}", (object)item.WorkItemType, (object)item.ID));

            // Looked up once and used only to resolve {property.X} tokens in the endpoint.
            var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Prepare the request
            string method = "POST";
            // Endpoint and payload are built before authentication, so their trace errors appear
            // even when the token fetch later fails.
            string endpoint = TryGetParsedEndpoint(session, args, props, item, configuration.APServiceEndpoint);
            string state = configuration.InvoiceState;
            // On failure this is "{}", and that body is still posted.
            string payload = TryGetPayload(args, item, state);

            // Authenticate
            String accessToken = ExecutionUtils.TryGetAccessToken(args, session, configuration.IdpIssuer, configuration.IdpTenant, configuration.IdpClientID);

            // A null token comes from ExecutionUtils when there is no session token and the
            // password-grant fetch fails.
            if(accessToken == null)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, "Authentication failure. Skipping further execution.");
                // A missing token stops all further tasks; a failed service call returns False
                // below.
                return ExecutionResult.BreakAll;
            }
            

            // Make the request
            bool httpSuccess = TryCallAPService(session, args, accessToken, method, endpoint, payload);

            // Done
            return httpSuccess ? ExecutionResult.True : ExecutionResult.False;
        }


        #region Helpers
        /// <summary>
        /// Finds {itemid} and {property.Name} tokens, where Name is made of word characters only,
        /// and substitutes each. For "/invoices/{itemid}/state" with item ID 42 the result is
        /// "/invoices/42/state". A token whose replacement comes back null stays literally in the
        /// URL.
        /// </summary>
        private string TryGetParsedEndpoint(Session session, ITaskExecutionArgs args, Meldanix.Workflow.PropertyBags.IPropertyBag props, IWorkItem item, string rawEndpoint)
        {
            Regex valComplexTokenRegEx = new Regex(@"(\{(itemid)\})|(\{(property)\.\w+\})");
            MatchCollection matches = valComplexTokenRegEx.Matches(rawEndpoint);
            string parsedEndpoint = rawEndpoint;

            for (int j = 0; j < matches.Count; j++)
            {
                string replace = TryGetUrlPartReplacement(session, args, props, item, matches[j].Value);

                if (replace != null)
                {
                    // String.Replace swaps every occurrence, so a repeated token is replaced on
                    // its first match and later matches find nothing left.
                    parsedEndpoint = parsedEndpoint.Replace(matches[j].Value, replace);
                }
            }

            return parsedEndpoint;
        }

        /// <summary>
        /// Returns the text for one matched token, or null when it cannot be resolved; exceptions
        /// are logged and turned into null so endpoint building continues.
        /// </summary>
        private string TryGetUrlPartReplacement(Session session, ITaskExecutionArgs args, Meldanix.Workflow.PropertyBags.IPropertyBag props, IWorkItem item, String source)
        {
            try
            {
                if (source == "{itemid}")
                {
                    return String.Format("{0}", item.ID);
                }

                // Strips the surrounding braces and splits on '.', so "{property.VendorId}"
                // becomes ["property", "VendorId"].
                String[] splits = source.Substring(1, source.Length - 2).Split('.');

                if (splits[0] == "property")
                {
                    string value = String.Empty;

                    try 
                    {
                        // A property missing from the bag falls through to return null, which
                        // leaves the token unreplaced.
                        if (props.TryGetValue(splits[1], out value)) 
                        {
                            return value;
                        }
                    }
                    catch (Exception ex) 
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Error: " + ex.Message);
                    }

                    return null;
                }
                else 
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Error: Unknown qualifier " + splits[0]);
                    return null;
                }
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Error: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Walks each keyword record on the item and each keyword inside it, and wraps them with
        /// the target state. If the item is not an IWorkItemWithKeywords, the as-cast yields null
        /// and the property access throws; the catch then returns "{}".
        /// </summary>
        private String TryGetPayload(ITaskExecutionArgs args, IWorkItem item, String state)
        {
            try
            {
                ICoreObjectList<IKeywordRecord> records = (item as IWorkItemWithKeywords).KeywordRecords;
                List<KeyWordRecordPayload> keyWordRecords = new List<KeyWordRecordPayload>();

                foreach (IKeywordRecord keyWordRecord in records)
                {
                    // String.Format turns a null ID into an empty string instead of JSON null.
                    var payload = new KeyWordRecordPayload {
                        TypeName = keyWordRecord.KeywordRecordType.Name ?? "",
                        TypeId = String.Format("{0}", keyWordRecord.KeywordRecordType.ID),
                        Id = String.Format("{0}", keyWordRecord.ID),
                        Keywords = new List<KeyWordPayload>()
                    };

                    foreach (IKeyword keyword in keyWordRecord.Keywords)
                    {
                        var kwPayload = new KeyWordPayload {
                            Name = keyword.KeywordType.Name ?? "",
                            Id = String.Format("{0}", keyword.KeywordType.ID),
                            Value = keyword.NormalizedValue ?? ""
                        };

                        payload.Keywords.Add(kwPayload);
                    }

                    keyWordRecords.Add(payload);
                }


                // With no keyword records the body is {"State":"...","KeyWordRecords":[]}.
                var requestPayload = new RequestPayload {
                    State = state,
                    KeyWordRecords = keyWordRecords
                };

                return JsonConvert.SerializeObject(requestPayload);
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Unknown error - " + ex.Message);
            }

            return "{}";
        }

        /// <summary>
        /// Posts the JSON with a bearer token and returns true only for a 200 or 201 reply, tracing
        /// the status code and raw response body at Debug level.
        /// </summary>
        private bool TryCallAPService(Session session, ITaskExecutionArgs args, String accessToken, String method, String endpoint, String payload)
        {
            String url = endpoint ?? "";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            // NoCacheNoStore sends every call straight to the server and keeps no cached copy of
            // the reply.
            HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            request.ContentType = "application/json";
            request.Method = method;
            request.CachePolicy = noCachePolicy;
            request.Headers.Add("Authorization", "Bearer " + accessToken);
            

            // Disposing the writer closes the request stream, which must happen before GetResponse
            // so the full body goes out; StreamWriter encodes it as UTF-8.
            using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(payload);
            }

            try
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Initiating Web Request to AP Service at " + url);
                // GetResponse throws WebException for 4xx and 5xx statuses and for network
                // failures, so those cases reach the catch and return false.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    String rawResult = streamReader.ReadToEnd();

                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, String.Format("AP Service Response Status Code: {0}", response.StatusCode));
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "AP Service Response: " + rawResult);

                    // Other non-error codes such as 202 or 204 pass GetResponse but still count as
                    // failure here.
                    if(response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, "Web Request to AP Service Successful");
                        return true;
                    }


                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Web Request to AP Service Failed");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the exchange is traced and reported to Execute as false,
                // which becomes ExecutionResult.False rather than a thrown error.
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Falied to call AP Service");
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, ex.Message ?? "");
            }

            return false;

        }
        #endregion
    }
}
