using System;
using System.Net;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Writes mail through the Microsoft 365 mail REST API (Microsoft Graph): a draft with its file
    /// attachments is created in one request, and the answer carries the draft's web link.
    /// </summary>
    internal sealed class Office365Mail : IWebMail
    {
        private const string ApiAddress = "https://graph.microsoft.com";

        private readonly WebService service;
        private readonly WebServiceSettings settings;

        internal Office365Mail(WebService service, WebServiceSettings settings)
        {
            this.service = service;
            this.settings = settings;
        }

        public WebMailAttachment CreateAttachment(string contentType, string fileName, string contentBytes)
        {
            return new WebMailAttachment { name = fileName, contentType = contentType, contentBytes = contentBytes };
        }

        /// <summary>
        /// A body with an opening html tag is HTML, any other text (as the notification dispatcher
        /// decides).
        /// </summary>
        public WebMailMessage CreateMailMessage(string subject, string body)
        {
            bool html = body != null && body.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0;
            return new WebMailMessage { subject = subject, body = new WebMailBody { contentType = html ? "HTML" : "Text", content = body } };
        }

        /// <summary>
        /// Saves the draft in the signed-in user's mailbox (OAuth); otherwise in the settings' user's
        /// mailbox, signed in as the impersonating account (Impersonated) or unsigned (NoAuth).
        /// </summary>
        public WebMailDraft CreateDraft(WebMailMessage mail, WebMailAttachment[] attachments, string accessToken)
        {
            string mailbox = "me";
            if (settings.AuthenticationType != WebServiceAuthenticationType.OAuth && !string.IsNullOrEmpty(settings.UserEmail))
            {
                mailbox = "users/" + Uri.EscapeDataString(WebUtility.HtmlDecode(settings.UserEmail));
            }
            if (string.IsNullOrEmpty(accessToken) && settings.AuthenticationType == WebServiceAuthenticationType.Impersonated)
            {
                accessToken = new Office365Authentication(service, settings).GetImpersonationToken().AuthorizationToken();
            }
            mail.attachments = attachments;
            string address = string.IsNullOrEmpty(settings.ServerURL) ? ApiAddress : settings.ServerURL.TrimEnd('/');
            return service.Send<WebMailDraft>($"{address}/v1.0/{mailbox}/messages", "application/json", JsonConvert.SerializeObject(mail), accessToken);
        }
    }
}
