namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for MediaStream(<see cref="UnityViewerType.MediaStream"/>).
/// </summary>
internal sealed class MediaStreamInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.MediaStream;

    /// <summary>
    /// This class adds no strategies. Its package holds the DefaultInitializerBase strategies plus
    /// the MediaStream viewer type.
    /// </summary>
    public MediaStreamInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
    }
}
