namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for PhysicalRecord(<see cref="UnityViewerType.PhysicalRecord"/>).
/// </summary>
internal sealed class PhysicalRecordInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.PhysicalRecord;

    /// <summary>
    /// This class adds no strategies of its own. Its package holds only the DefaultInitializerBase
    /// strategies and the viewer type.
    /// </summary>
    public PhysicalRecordInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
    }
}
