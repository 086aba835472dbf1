/*
 * Adapts the core WOPI module to the document viewer's IWopiProvider interface, taking the
 * document ID, revision and file type from a rendition. Building a URI uses the module instance
 * created for this provider's session in the constructor. Initialization state, enablement,
 * file-type support, object setup and read-only checks go through static WopiModule members
 * instead, with the stored session passed in where a call needs it.
 */
using System;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Wopi;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class WopiProvider : IWopiProvider
    {
        private readonly WopiModule _wopiModule;
        private readonly Session _session;

        public WopiProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
            _wopiModule = new WopiModule(session);
        }

        public bool Initialized => WopiModule.Initialized;
        public bool WopiEnabled => WopiModule.WopiEnabled;

        public Uri GetURI(IRendition rendition, string wopiActions, string urlType)
        {
            // Requests the View discovery action as a full URL, with an empty string as the last
            // argument. The cast throws InvalidCastException if the rendition's document does not
            // implement ICoreObjectIndexedById.
            return _wopiModule.GetUri(((ICoreObjectIndexedById)rendition.Document).ID, rendition.RevisionID, rendition.FileTypeID, DiscoveryActions.View, WopiUrlType.FullUrl, "");
        }

        public void InitializeWopiObjects()
        {
            WopiModule.InitializeWopiObjects(_session);
        }

        public bool IsFileTypeSupported(string extension)
        {
            return WopiModule.IsFileTypeSupported(extension);
        }

        public bool IsReadOnly(IRendition rendition)
        {
            return WopiModule.IsReadOnly(((ICoreObjectIndexedById)rendition.Document).ID, rendition.RevisionID, rendition.FileTypeID, _session, null);
        }     
    }
}
