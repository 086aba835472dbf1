using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    /// <summary>
    /// Initializes a document provider using strategies to create viewer model.
    /// </summary>
    public class DefaultInitializer : DefaultInitializerBase
    {
        /// <summary>
        /// Type of viewer that will be initialized.
        /// </summary>
        public override UnityViewerType UnityViewerType => UnityViewerType.DefaultViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultInitializer"/> class.
        /// </summary>
        /// <param name="dataProvider">Data provider for initializing.</param>
        /// <param name="context">Document viewer providers.</param>
        public DefaultInitializer(
            InitializationStrategyDataProvider dataProvider,
            DocumentViewerProviderContext context)
            : base(dataProvider, context)
        {
            // The default viewer adds page data and locking on top of whatever the base
            // initializer sets up. The 0 passed here is handed to DefaultPageDataStrategy as is.
            this.Strategies.Add(new DefaultPageDataStrategy(context.PageDataProvider,0));
            // The plain LockStrategy is used here, so OverrideDocumentLocks does not widen locking
            // in the default viewer the way ImageLockStrategy does.
            this.Strategies.Add(new LockStrategy(context.LockProvider, context.UserProvider, context.PermissionProvider));
        }
    }
}
