/*
 * Reports whether a web integration is set up for the session's data source and answers checkout
 * questions about documents. Checkout queries go to a utility class using the document's own
 * session.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.Core;
using Meldanix.Core.Security;
using System;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    /// <summary>
    /// Provider for Google Cloud Service 
    /// </summary>
    internal sealed class GoogleProvider : IGoogleProvider
    {
        private readonly Session _session;
        public GoogleProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            this._session = session;
        }

        public bool GoogleEnabled
        {
            get
            {
                // Enabled only when the setting with id 1 exists and its service type is also 1.
                // The setting is re-read on every access.
                var googleCredentials = WebIntegrationSettingsList.GetWebIntegrationSetting(_session.DataSourceName, 1L);

                return googleCredentials != null && googleCredentials.ServiceType == 1L;
            }
        }

        public Tuple<string, string> GetCheckoutInformation(IDocument document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            return GoogleUtility.GetCheckoutInformation(document.ID, ((Document)document).Session);
        }

        public bool IsCheckedOutByCurrentUser(IDocument document)
        {
            // The utility's out value is discarded, and only its boolean result is returned.
            return GoogleUtility.IsCheckedOutByMe(document.ID, ((Document)document).Session, out _);
        }
    }
}
