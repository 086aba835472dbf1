using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    /// <summary>
    /// Initializes a document provider using strategies to create viewer model.
    /// </summary>
    internal sealed class CADDcoumentInitializer : DefaultInitializerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CADDcoumentInitializer"/> class.
        /// </summary>
        /// <param name="dataProvider">Data provider for initializing.</param>
        /// <param name="context">Document viewer providers.</param>
        public CADDcoumentInitializer(
            InitializationStrategyDataProvider dataProvider,
            DocumentViewerProviderContext context)
            : base(dataProvider, context)
        {
        }
        /// <summary>
        /// Type of viewer that will be initialized.
        /// </summary>
        public override UnityViewerType UnityViewerType => UnityViewerType.CADViewer;
    }
}
