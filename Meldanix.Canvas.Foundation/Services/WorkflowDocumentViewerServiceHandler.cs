/*
 * Serves document viewer requests in a workflow context by supplying its own provider set to the
 * base DocumentViewerServiceHandler.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Canvas.Foundation.Services.Providers;
using Meldanix.Canvas.Services;
using Meldanix.Services;

namespace Meldanix.Canvas.Foundation.Services
{
    /// <summary>A handler for workflow-related document viewer tasks.</summary>
    [ServiceClass(typeof(CanvasFoundationProvider), "Workflow\\Viewer")]
    public class WorkflowDocumentViewerServiceHandler : DocumentViewerServiceHandler
    {
        /// <see cref="DocumentViewerServiceHandler.ResolveModule" />
        protected override DocumentViewerModule ResolveModule()
        {
            // Permission checks come from WorkflowPermissionProvider. Providers constructed with
            // Session are bound to the current Session, while the rest take no session. Arguments
            // are positional, so their order must follow the DocumentViewerProviderContext
            // constructor.
            var providerContext = new DocumentViewerProviderContext(
                new CollaborationProvider(Session),
                new LicenseProvider(Session),
                new LockProvider(),
                new LoggingProvider(),
                new NoteProvider(),
                new PageDataProvider(),
                new PagesMetaDataProvider(),
                new WorkflowPermissionProvider(Session),
                new RecordsManagementProvider(),
                new DocumentRetentionProvider(),
                new RenditionProvider(Session),
                new UserProvider(Session),
                new WopiProvider(Session),
                new DICOMProvider(),
                new UserOptionProvider(Session),
                new SystemSettingsProvider(Session),
                new GoogleProvider(Session),
                new GeolocationMapStateProvider(),
                new OverlayProvider(),
                new ScriptHookProvider(),
                new SignatureProvider(),
                new XmlStyleSheetProvider(Session));

            // A fresh context and module are built on every call to ResolveModule, so no providers
            // are shared between calls.
            return new DocumentViewerModule(providerContext);
        }
    }
}
