namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for OleAsPDF(<see cref="UnityViewerType.OleAsPDF"/>).
/// </summary>
public class OleAsPDFInitializer : DefaultInitializerBase
{
    /// <summary>
    /// This value is passed to DefaultPageDataStrategy instead of the 0L that OleInitializer uses.
    /// </summary>
    private const long PDFCoreContentType = 7;

    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.OleAsPDF;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public OleAsPDFInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Page data comes first among this class's strategies. If it fails, the lock and metadata
        // strategies do not run.
        Strategies.Add(new DefaultPageDataStrategy(providerContext.PageDataProvider, PDFCoreContentType));
        Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        // Unlike OleInitializer, this class adds no SaveOptionsStrategy.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
    }
}
