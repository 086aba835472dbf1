namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for Google(<see cref="UnityViewerType.Google"/>).
/// </summary>
public class GoogleInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Google;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public GoogleInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // This page strategy replaces DefaultPageDataStrategy for this viewer type.
        Strategies.Add(new GooglePageStrategy(providerContext.GoogleProvider));
        // The Google viewer type is passed so page metadata is produced for that type.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
    }
}
