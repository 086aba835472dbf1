/*
 * Supplies the bearer token used by both accounts-payable notification actions. The session's
 * existing OAuth2 token is returned first if present. Otherwise an OAuth2 resource-owner password
 * grant is posted as a form to the issuer's /connect/token endpoint, using the session's username
 * and password. A token comes back only from a 200 reply whose JSON has an access_token field, and
 * every other outcome gives null, which the callers treat as a reason to stop with BreakAll.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition;


namespace Meldanix.Core.Workflow.Tasks.AccountsPayable
{
    static class ExecutionUtils
    {
        /// <summary>
        /// Grant type value for the password flow; it also serves as the form key for the password
        /// field.
        /// </summary>
        const string ROPG_GRANT = "password";

        public static String TryGetAccessToken(ITaskExecutionArgs args, Session session, String issuer, String tenant, String clientId)
        {
            String clientAccessToken = session.Authentication.OAuth2AccessToken;

            // A token already on the session is reused unchanged, and no network call is made.
            if (clientAccessToken != null)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Found client access token. Skipping access token fetch.");
                return clientAccessToken;
            }

            args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Initiating Acces Token fetch");

            String username = session.Authentication.Username;
            String password = session.Authentication.Password;
            Dictionary<String, String> data = new Dictionary<String, String>();

            // Null client ID, username or password are sent as empty values rather than left out.
            data.Add("grant_type", ROPG_GRANT);
            data.Add("client_id", clientId ?? "");
            data.Add("username", username ?? "");
            data.Add(ROPG_GRANT, password ?? "");


            String postData = String.Empty;
            // Each pair is URL-encoded as key=value followed by '&', e.g.
            // "grant_type=password&client_id=abc&...&", so the body ends with a trailing '&'.
            foreach (String key in data.Keys)
            {
                postData += System.Web.HttpUtility.UrlEncode(key) + "="
+ System.Web.HttpUtility.UrlEncode(data[key]) + "&";
            }

            // The tenant goes in the idp-tenant query parameter, e.g. issuer +
            // "/connect/token?idp-tenant=t1".
            String tokenEndpoint = issuer + "/connect/token" + "?idp-tenant=" + System.Web.HttpUtility.UrlEncode(tenant);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(tokenEndpoint);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            // URL-encoded text is plain ASCII, so ASCII bytes match the characters and
            // ContentLength equals the byte count.
            byte[] requestData = System.Text.Encoding.ASCII.GetBytes(postData);
            request.ContentLength = requestData.Length;

            HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            request.CachePolicy = noCachePolicy;

            // The form is written and the stream closed before GetResponse so the full body is
            // sent.
            Stream stream = request.GetRequestStream();
            stream.Write(requestData, 0, requestData.Length);
            stream.Close();

            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    String rawResult = sr.ReadToEnd();

                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, String.Format("Access Token Fetch Response Status Code: {0}", response.StatusCode));

                    // Only 200 is accepted; a non-JSON body or one without access_token falls
                    // through to the failure trace and null.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        try
                        {
                            // Parse the JSON response
                            JObject json = JObject.Parse(rawResult);

                            // Try to get the access_token value
                            JToken token = null;

                            if (json.TryGetValue("access_token", out token))
                            {
                                // JToken.ToString on a string value gives the bare token text
                                // without quotes.
                                String access_token = token.ToString();
                                args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, "Acces Token Fetched Successfully");
                                return access_token;
                            }
                            else
                            {
                                args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Acces Token not found in response");
                            }
                        }
                        catch (Exception e)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, "Failed to parse response to JSON - " + e.Message);
                        }
                    }

                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Acces Token Fetch Failed");

                    return null;
                }

            }
            catch (Exception ex)
            {
                // WebException from 4xx or 5xx replies, as well as network errors, ends here and
                // yields null.
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Acces Token Fetch Failed");
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, ex.Message ?? "");
            }

            return null;
        }

    }
}
