namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for OutlookImageInitializer(<see cref="UnityViewerType.OutlookImage"/>).
/// </summary>
internal sealed class OutlookImageInitializer : ImageInitializer
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.OutlookImage;

    /// <summary>
    /// This inherits ImageInitializer's full strategy list. Because UnityViewerType is overridden,
    /// page metadata and "vdp" report OutlookImage.
    /// </summary>
    public OutlookImageInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
    }
}
