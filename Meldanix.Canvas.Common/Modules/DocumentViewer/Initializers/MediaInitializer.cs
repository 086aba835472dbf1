namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for Media(<see cref="UnityViewerType.Media"/>).
/// </summary>
public class MediaInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Media;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public MediaInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Media adds only page data, with 0L, on top of the defaults.
        Strategies.Add(new DefaultPageDataStrategy(providerContext.PageDataProvider, 0L));
    }
}
