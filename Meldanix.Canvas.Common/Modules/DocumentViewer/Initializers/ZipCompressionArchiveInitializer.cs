/*
 * Configures the ZipCompressionArchive viewer type. After DefaultInitializerBase's constructor
 * runs, it appends a default page-data strategy and then a lock strategy, both built from
 * providers on the context.
 */
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    public class ZipCompressionArchiveInitializer : DefaultInitializerBase
    {
        public override UnityViewerType UnityViewerType => UnityViewerType.ZipCompressionArchive;

        public ZipCompressionArchiveInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
            : base(dataProvider, context)
        {
            Strategies.Add(new DefaultPageDataStrategy(context.PageDataProvider));
            // Uses the same three providers, in the same order, as the lock strategy in the
            // UnityForm and text initializers.
            Strategies.Add(new LockStrategy(context.LockProvider, context.UserProvider, context.PermissionProvider));
        }
    }
}
