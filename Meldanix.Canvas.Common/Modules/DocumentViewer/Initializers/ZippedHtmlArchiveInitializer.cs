/*
 * Declares the ZippedHtmlArchive viewer type and adds no strategies of its own, so its Strategies
 * list holds only what DefaultInitializerBase's constructor puts there.
 */
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    public class ZippedHtmlArchiveInitializer : DefaultInitializerBase
    {
        public override UnityViewerType UnityViewerType => UnityViewerType.ZippedHtmlArchive;

        public ZippedHtmlArchiveInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
            : base(dataProvider, providerContext)
        {
        }
    }
}
