/*
 * Configures the Wopi viewer type by appending two strategies after whatever
 * DefaultInitializerBase adds: a page strategy backed by the Wopi provider, and a save-options
 * strategy that reads permissions and licensing.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    public class WopiInitializer : DefaultInitializerBase
    {
        public override UnityViewerType UnityViewerType => UnityViewerType.Wopi;

        public WopiInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
            : base(dataProvider, providerContext)
        {
            // Added before SaveOptionsStrategy, so it sits earlier in Strategies.
            Strategies.Add(new WopiPageStrategy(providerContext.WopiProvider));
            Strategies.Add(new SaveOptionsStrategy(providerContext.PermissionProvider, providerContext.LicenseProvider));
        }
    }
}
