namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for OpenExternally(<see cref="UnityViewerType.OpenExternally"/>).
/// </summary>
public class OpenExternallyInitializer : DefaultInitializer
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.OpenExternally;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public OpenExternallyInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
    }
}
