namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for EForms(<see cref="UnityViewerType.EForm"/>).
/// </summary>
public class EFormInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.EForm;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public EFormInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // The base constructor has already run by this point, and it dereferences both arguments.
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));
        Guard.VerifyArgumentNotNull(providerContext, nameof(providerContext));

        // EForms get the general LockStrategy rather than ImageLockStrategy. Its property name
        // must not clash with any default strategy's name, or Initialize throws.
        Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
    }
}
