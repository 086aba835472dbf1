namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for FullText(<see cref="UnityViewerType.FullText"/>).
/// </summary>
internal sealed class FullTextInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.FullText;

    /// <summary>
    /// This class adds no strategies of its own. Only the DefaultInitializerBase strategies and the
    /// viewer type make up its package.
    /// </summary>
    public FullTextInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
    }
}
