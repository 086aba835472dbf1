namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for PDF(<see cref="UnityViewerType.Pdf"/>).
/// </summary>
public class PDFInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Pdf;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public PDFInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Page data runs before locking and metadata. The first failure stops the rest.
        Strategies.Add(new DefaultPageDataStrategy(providerContext.PageDataProvider, 0L));
        Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
        // This takes no provider and is the last PDF strategy. Its name must differ from every
        // other strategy name.
        Strategies.Add(new PDFViewerTypeStrategy());
    }
}
