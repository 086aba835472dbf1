namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for EngineeringDrawing(<see cref="UnityViewerType.EngineeringDrawing"/>).
/// </summary>
internal sealed class EngineeringDrawingInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.EngineeringDrawing;

    /// <summary>
    /// This class adds no strategies of its own. Its package holds only the defaults from
    /// DefaultInitializerBase plus the viewer type.
    /// </summary>
    public EngineeringDrawingInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
    }
}
