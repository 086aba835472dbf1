namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for Ole(<see cref="UnityViewerType.Ole"/>).
/// </summary>
public class OleInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Ole;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public OleInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Ole documents pass 0L. The OleAsPDF variant passes PDFCoreContentType instead.
        Strategies.Add(new DefaultPageDataStrategy(providerContext.PageDataProvider, 0L));
        Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        // SaveOptionsStrategy appears only for Ole in these initializers. It depends on both the
        // permission and license providers.
        Strategies.Add(new SaveOptionsStrategy(providerContext.PermissionProvider, providerContext.LicenseProvider));
        // Added last, so a failure in any earlier strategy leaves page metadata out.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
    }
}
