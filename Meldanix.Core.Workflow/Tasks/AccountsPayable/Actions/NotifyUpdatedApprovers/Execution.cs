/*
 * Posts the approver list held in a configured work-item property to an endpoint built from the
 * task configuration, tagged with the fixed type "Pending". Execute gets the property bag once and
 * uses it twice: TryGetParsedEndpoint and TryGetUrlPartReplacement fill {itemid} and {property.X}
 * tokens in the endpoint, and TryGetPayload reads the approver array. After a bearer token comes
 * from ExecutionUtils.TryGetAccessToken, TryCallAPService sends the body. A missing token gives
 * BreakAll, and a 200 or 201 reply gives True while anything else gives False.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text.RegularExpressions;
using Meldanix.Entity;
using Meldanix;
using Meldanix.Common;
using Meldanix.Integrations;
using Meldanix.Integrations.Server;
using Newtonsoft.Json;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyUpdatedApprovers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.AccountsPayable.Actions.NotifyUpdatedApprovers
{
    /// <summary>
    /// Workflow action run per work item; its only dependency supplies the property bag shared by
    /// endpoint parsing and payload building.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        const bool DEBUG = false;

        /// <summary>
        /// Body sent to the service, serialized as {"Type":"Pending","Users":[...]}.
        /// </summary>
        class RequestPayload
        {
            public string Type { get; set; }
            public string[] Users { get; set; }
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

            // The helpers and ExecutionUtils need the concrete Session, so other ISession
            // implementations throw InvalidCastException here.
            Session session = (Session)sessionIn;

            args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, String.Format("Executing Notify Updated Approvers type action on {0} {1}", (object)item.WorkItemType, (object)item.ID));

            // The same bag serves both the URL tokens and the approver list below.
            var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Prepare the request
            string method = "POST";
            // Every notification sent by this action carries this fixed type.
            string approvalUserType = "Pending";

            string endpoint = TryGetParsedEndpoint(session, args, props, item, configuration.APServiceEndpoint);
            string userPropName = configuration.ApproverListPropertyName;
            // If reading the approver property throws, the body is "{}" and it is still posted.
            string payload =  TryGetPayload(args, props, approvalUserType, userPropName);

            // Authenticate
            String accessToken = ExecutionUtils.TryGetAccessToken(args, session, configuration.IdpIssuer, configuration.IdpTenant, configuration.IdpClientID);

            // Null means neither a session OAuth2 token nor a password-grant token was available.
            if (accessToken == null)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, "Authentication failure. Skipping further execution.");
                // A missing token stops all further tasks, whereas a failed service call returns
                // False below.
                return ExecutionResult.BreakAll;
            }


            // Make the request
            bool httpSuccess = TryCallAPService(session, args, accessToken, method, endpoint, payload);

            // Done
            return httpSuccess ? ExecutionResult.True : ExecutionResult.False;
        }


        #region Helpers
        /// <summary>
        /// Replaces {itemid} with the item ID and {property.Name} with that bag value; with item ID
        /// 7, "/approvals/{itemid}" becomes "/approvals/7". Tokens that resolve to null are left
        /// unchanged in the URL.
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
                    // Replace changes every copy of the token at once, so duplicate matches later
                    // in the loop find nothing left to replace.
                    parsedEndpoint = parsedEndpoint.Replace(matches[j].Value, replace);
                }
            }

            return parsedEndpoint;
        }

        /// <summary>
        /// Resolves one regex match to text, or null when the property is absent or an exception
        /// occurs; errors go to the trace instead of propagating.
        /// </summary>
        private string TryGetUrlPartReplacement(Session session, ITaskExecutionArgs args, Meldanix.Workflow.PropertyBags.IPropertyBag props, IWorkItem item, String source)
        {
            try
            {
                if (source == "{itemid}")
                {
                    return String.Format("{0}", item.ID);
                }

                // "{property.Owner}" loses its braces and splits into ["property", "Owner"]; the
                // second part is the bag key.
                String[] splits = source.Substring(1, source.Length - 2).Split('.');

                if (splits[0] == "property")
                {
                    string value = String.Empty;

                    try 
                    {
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
        /// Reads the approver list as a string array from the property named in the configuration.
        /// A missing property gives an empty array, so the body becomes
        /// {"Type":"Pending","Users":[]} rather than carrying a null Users field.
        /// </summary>
        private String TryGetPayload(ITaskExecutionArgs args, Meldanix.Workflow.PropertyBags.IPropertyBag props, String approvalUserType, String usersPropName)
        {
            try
            {
                string[] approvers;

                // The typed TryGetValue is what decides the value must be a string array; an
                // exception from it lands in the catch below and yields "{}".
                if (!props.TryGetValue(usersPropName, out approvers))
                {
                    approvers = new string[0];
                }

                var requestPayload = new RequestPayload {
                    Type = approvalUserType,
                    Users = approvers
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
        /// Posts the body with a bearer token and reports success only for 200 or 201; the status
        /// and raw reply are traced at Debug level.
        /// </summary>
        private bool TryCallAPService(Session session, ITaskExecutionArgs args, String accessToken, String method, String endpoint, String payload)
        {
            String url = endpoint ?? "";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            request.ContentType = "application/json";
            request.Method = method;
            request.CachePolicy = noCachePolicy;
            request.Headers.Add("Authorization", "Bearer " + accessToken);
            

            // The request stream has to be closed by disposing the writer before GetResponse,
            // otherwise the body is not completed; text is written as UTF-8.
            using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(payload);
            }

            try
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Initiating Web Request to AP Service at " + url);
                // 4xx and 5xx replies make GetResponse throw WebException, so they reach the catch
                // rather than the status check.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    String rawResult = streamReader.ReadToEnd();

                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, String.Format("AP Service Response Status Code: {0}", response.StatusCode));
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "AP Service Response: " + rawResult);

                    // Non-error codes other than 200 and 201, such as 204, return false here.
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
                // Transport errors and error statuses are traced and become false, which Execute
                // maps to ExecutionResult.False.
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Falied to call AP Service");
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, ex.Message ?? "");
            }

            return false;

        }
        #endregion
    }
}
