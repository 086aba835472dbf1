/*
 * Adds DocuSign credentials to the web requests this service client builds, by overriding request
 * creation. Callers set UserName, Password, IntegratorKey and, if needed, SendOnBehalfOfEmail
 * before making calls. The override reads these fields each time a request is built and writes
 * them as XML into the X-DocuSign-Authentication header.
 */
using System.Xml.Serialization;
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Web.Services;
namespace DocuSignService {
    using DocuSignService.DocuSignWS;
    public class ServiceWrapper : DocuSignService.DocuSignWS.DSAPIService {
        private string ID = string.Empty;
        private string password = string.Empty;
        private string integratorKey = string.Empty;
        /// <summary>
        /// Empty means no on-behalf-of sender, and the header then leaves out the SendOnBehalfOf
        /// element.
        /// </summary>
        private string sendOnBehalfOfEmail = string.Empty;

        public string UserName {
            get {
                return ID;
            }
            set {
                ID = value;
            }
        }
        public string Password {
            get {
                return password;
            }
            set {
                password = value;
            }
        }
        public string IntegratorKey {
            get {
                return integratorKey;
            }
            set {
                integratorKey = value;
            }
        }
        public string SendOnBehalfOfEmail {
            get {
                return sendOnBehalfOfEmail;
            }
            set {
                sendOnBehalfOfEmail = value;
            }
        }
        /// <summary>
        /// Builds the base request, then adds one authentication header whose form depends on
        /// whether an on-behalf-of email is set.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            HttpWebRequest httpRequest = base.GetWebRequest(uri) as HttpWebRequest;

            if (sendOnBehalfOfEmail.Length == 0) {
                // SecurityElement.Escape keeps characters such as < or & from breaking the header
                // XML, so a password a&b is sent as a&amp;b.
                httpRequest.Headers.Add("X-DocuSign-Authentication",
                        string.Format("<DocuSignCredentials><Username>{0}</Username><Password>{1}</Password><IntegratorKey>{2}</IntegratorKey></DocuSignCredentials>", System.Security.SecurityElement.Escape(UserName), System.Security.SecurityElement.Escape(Password), IntegratorKey));
            }
            else {
                // The four values fill placeholders 0 to 3 through an object array, with
                // SendOnBehalfOf placed before Username.
                httpRequest.Headers.Add("X-DocuSign-Authentication",
                       string.Format("<DocuSignCredentials><SendOnBehalfOf>{0}</SendOnBehalfOf><Username>{1}</Username><Password>{2}</Password><IntegratorKey>{3}</IntegratorKey></DocuSignCredentials>",
                                        new object[] { System.Security.SecurityElement.Escape(SendOnBehalfOfEmail), System.Security.SecurityElement.Escape(UserName), System.Security.SecurityElement.Escape(Password), IntegratorKey }));
            }
            return httpRequest;
        }
    }
}
