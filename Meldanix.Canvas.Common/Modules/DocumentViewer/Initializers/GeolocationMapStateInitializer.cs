namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for GeolocationMapState(<see cref="UnityViewerType.GeolocationMapState"/>).
/// </summary>
public class GeolocationMapStateInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.GeolocationMapState;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public GeolocationMapStateInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        // Checked after the base constructor has already used dataProvider.
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

        // LockStrategy runs before the map state strategy. If it fails, Initialize stops and the
        // map state is never added.
        Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        // Map state is produced by its own provider. It is the last strategy in this list.
        Strategies.Add(new GeolocationMapStateDisplayStrategy(providerContext.GeolocationMapStateProvider));
    }
}
