namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for OBA(<see cref="UnityViewerType.Oba"/>).
/// </summary>
public class ObaInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Oba;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public ObaInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
    }
}
