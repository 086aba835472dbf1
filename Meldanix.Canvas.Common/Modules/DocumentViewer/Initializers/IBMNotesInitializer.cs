namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Canvas;

/// <summary>
/// A document viewer initializer for IBMNotes(<see cref="UnityViewerType.IBMNotes"/>).
/// </summary>
internal sealed class IBMNotesInitializer : DefaultInitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.IBMNotes;

    /// <summary>
    /// Adds page data and page metadata on top of the default strategies.
    /// </summary>
    public IBMNotesInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
        // Passes 0L as the second argument, the same value used for media, PDF, Ole and Outlook.
        Strategies.Add(new DefaultPageDataStrategy(context.PageDataProvider, 0L));
        Strategies.Add(new PagesMetaDataStrategy(context.PagesMetaDataProvider, context.RecordsManagementProvider, context.DocumentRetentionProvider, UnityViewerType));
    }
}
