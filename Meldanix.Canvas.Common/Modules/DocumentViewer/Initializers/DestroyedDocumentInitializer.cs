/*
 * Builds the strategy list for destroyed documents directly on InitializerBase, so it skips the
 * default set and instead pairs image-viewer properties with page metadata, image locking and
 * overlays. Two entries are conditional and fixed when the object is constructed: the signature
 * strategy depends on a product license, and the keywords strategy depends on the document's
 * keywords. Initialize later runs the list in the order added here.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using System.Linq;

/// <summary>
/// A document viewer initializer for Destroyed Documents(<see cref="UnityViewerType.DestroyedDoc"/>).
/// </summary>
public class DestroyedDocumentInitializer : InitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.DestroyedDoc;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public DestroyedDocumentInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

        // Takes the place of the document-properties entry that DefaultInitializerBase would add.
        Strategies.Add(new ImageViewerPropertiesStrategy(providerContext.PermissionProvider, providerContext.LicenseProvider, providerContext.LockProvider, providerContext.ScriptHookProvider));
        Strategies.Add(new RevisionInfoStrategy(providerContext.PermissionProvider));
        Strategies.Add(new DiscussionInfoStrategy(providerContext.CollaborationProvider, providerContext.LicenseProvider));
        Strategies.Add(new NotesInfoStrategy(providerContext.UserProvider, providerContext.NoteProvider));
        // UnityViewerType is read through virtual dispatch, so a subclass that overrides it would
        // pass its own value here rather than DestroyedDoc.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
        Strategies.Add(new ImageLockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        Strategies.Add(new OverlayInfoStrategy(providerContext.OverlayProvider));

        // The license is checked once, at construction, so a license change afterwards does not
        // alter this instance's list.
        if (providerContext.LicenseProvider.IsProductLicensed(ProductType.DocArchivePrimeClassic))
        {
            Strategies.Add(new SignatureStrategy(providerContext.SignatureProvider));
        }

        var autoDisplayKeywords = dataProvider.Rendition.Document.AutoDisplayKeywords;
        if (autoDisplayKeywords.Any())
        {
            Strategies.Add(new AutoDisplayKeywordsStrategy());
        }
    }
}
