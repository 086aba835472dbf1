namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Common;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for PrintStream(<see cref="UnityViewerType.PrintStream"/>).
/// </summary>
public class PrintStreamInitializer : TextInitializer
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.PrintStream;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public PrintStreamInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
    }
}
