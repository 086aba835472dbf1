using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Collections.Specialized;

namespace Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent
{
    /// <summary>
    /// Used for internal PCMC API Communication
    /// </summary>
    class PerceptiveAPIRequest
    {
        /// <summary>
        /// The header names are static; the session hash and the last error belong to each
        /// instance.
        /// </summary>
        static String _userHeader = "X-IntegrationServer-Username";
        static String _passwordHeader = "X-IntegrationServer-Password";
        /// <summary>
        /// The header name sent here has no "X-" prefix, unlike the name the hash is read back
        /// under.
        /// </summary>
        static String _sessionHashHeader = "IntegrationServer-Session-Hash"; // Can be set in http requests to re-use sessions.
        String _sessionHashFromResponse = null;
        String _requestErrorMessage = null;


        string _baseURL = "";
        string _userName = "";
        string _password = "";

        public PerceptiveAPIRequest(string baseURL, string userName, string password)
        {
            _baseURL = baseURL;
            if (_baseURL.EndsWith("/"))
            {
                _baseURL = _baseURL.Substring(0, _baseURL.Length - 1);
            }
            _userName = userName;
            _password = password;

            // This replaces the process-wide callback in ServicePointManager, which affects every
            // HTTPS call in the AppDomain, and it is set again on every construction.
            ServicePointManager.ServerCertificateValidationCallback = ignoreCertificationsIssues;
        }
        /// <summary>
        /// Request Some data from the PCMC API and parse it as a DataContract
        /// </summary>
        /// <typeparam name="DataContractType">DataContract type</typeparam>
        /// <param name="url">URL Suffix Requested from Perceptive Content</param>
        /// <returns></returns>
        public DataContractType RequestData<DataContractType>(string url)
        {
            string jsonString = MakeGetRequest(url);
            DataContractJsonSerializer obj = new DataContractJsonSerializer(typeof(DataContractType));
            // The string is encoded as UTF-16, which DataContractJsonSerializer detects on read.
            using (MemoryStream strm = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                return (DataContractType)(obj.ReadObject(strm));
            }
        }

        public DataContractType RequestData<DataContractType>(string url, string postBody)
        {
            string jsonString = MakePostRequest(url, postBody);
            DataContractJsonSerializer obj = new DataContractJsonSerializer(typeof(DataContractType));
            using (MemoryStream strm = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                return (DataContractType)(obj.ReadObject(strm));
            }
        }

        /// <summary>
        /// Accepts a server certificate only when it has no SSL policy errors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certification"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        private bool ignoreCertificationsIssues(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Despite its name, this method rejects any certificate that has policy errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Makes a GET http request
        /// </summary>
        /// <param name="urlSuffix">URL After the base URL</param>
        /// <returns></returns>
        public string MakeGetRequest(string urlSuffix)
        {
            string url = _baseURL + urlSuffix;
            string responseString = "";
            using (WebResponse webResponse = makeWebRequest(url))
            {
                // The response body is read as UTF-8 regardless of the charset the server
                // declares.
                StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
                responseString = reader.ReadToEnd();
                reader.Close();
                webResponse.Close();
            }
            return responseString;
        }
        public string MakePostRequest(string urlSuffix, string postBody)
        {
            string url = _baseURL + urlSuffix;
            string responseString = "";
            using (WebResponse webResponse = makeWebRequest(url, postBody))
            {
                StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
                responseString = reader.ReadToEnd();
                reader.Close();
                webResponse.Close();
            }
            return responseString;
        }

        /// <summary>
        /// Adds a custom HTTP Header
        /// </summary>
        /// <param name="request">HTTPWebRequest to add haeders to</param>
        /// <param name="header">Header Key</param>
        /// <param name="value">Header Valie</param>
        private void addHeader(HttpWebRequest request, string header, string value)
        {
            request.Headers.Add(header + ": " + value);
        }
        /// <summary>
        /// Make a web request to Perceptive Content, saving error messages and session hash from responses
        /// </summary>
        /// <param name="url">Full URL to connect to</param>
        /// <returns>WebResponse from Perceptive Content</returns>
        private WebResponse makeWebRequest(string url, string postBody = null)
        {

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/json";
            request.Accept = "application/json";
            // A non-null body, even an empty one, makes the request a POST.
            request.Method = postBody != null ? "POST" : "GET";


            //Make sure we use the last Session Hash if we have one.
            if (_sessionHashFromResponse != null && _sessionHashFromResponse != "")
            {
                // The last hash seen is sent back so the server can reuse the session instead of
                // logging in again.
                addHeader(request, _sessionHashHeader, _sessionHashFromResponse);
            }
            // Credentials are sent on every request, so a call still works if the session hash has
            // expired.
            addHeader(request, _userHeader, _userName);
            addHeader(request, _passwordHeader, _password);

            if (postBody != null)
            {
                // The body has to be written before GetResponse. Disposing the writer flushes it
                // and closes the request stream.
                using (var jsonStream = request.GetRequestStream())
                {
                    using (var jsonWriter = new StreamWriter(jsonStream))
                    {
                        jsonWriter.Write(postBody);
                    }
                }
            }
            WebResponse response = null;
            // GetResponse throws a WebException on non-success status codes, so the header capture
            // below only runs on success.
            response = request.GetResponse();

            Console.WriteLine("Headers:\r\n");
            NameValueCollection headers = response.Headers;
            foreach (string key in headers.AllKeys)
            {
                // The session hash value is masked so it never reaches the console output.
                string headerValue = string.Equals(key, "X-IntegrationServer-Session-Hash", StringComparison.OrdinalIgnoreCase) ? "***" : headers[key];
                Console.WriteLine(key + ": " + headerValue);
            }
            Console.WriteLine("\r\n");

            //HTTP Headers Perceptive Content keeps the session hash and session errors on
            _sessionHashFromResponse = headers["X-IntegrationServer-Session-Hash"];
            // Each response overwrites both values. A response without the header sets the hash to
            // null, so the next request sends none.
            _requestErrorMessage = headers["X-IntegrationServer-Error-Message"];

            return response;
        }
    }
}
