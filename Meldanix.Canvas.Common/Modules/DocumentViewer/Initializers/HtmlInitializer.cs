namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for Html(<see cref="UnityViewerType.Html"/>).
/// </summary>
public class HtmlInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Html;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public HtmlInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // HTML passes -1L as the second argument, while most other viewer types here pass 0L.
        Strategies.Add(new DefaultPageDataStrategy(providerContext.PageDataProvider, -1L));
    }
}
