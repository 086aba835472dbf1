namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for DICOM(<see cref="UnityViewerType.Dicom"/>).
/// </summary>
public sealed class DICOMInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Dicom;

    /// <summary>
    /// Constructor taking the provider
    /// </summary>
    public DICOMInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Runs after the four default strategies and any auto-display keyword strategy added by
        // the base constructor.
        Strategies.Add(new DICOMPageStrategy(providerContext.DICOMProvider));
    }
}
