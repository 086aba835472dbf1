/*
 * Assembles the strategy list for image documents on InitializerBase rather than
 * DefaultInitializerBase, combining image-viewer properties, revision, discussion, notes, page
 * metadata, image locking and overlays. The signature and auto-display keyword strategies are
 * appended only when their conditions hold at construction, and Initialize runs everything in the
 * order added.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using System.Linq;

/// <summary>
/// A document viewer initializer for Image(<see cref="UnityViewerType.Image"/>).
/// </summary>
public class ImageInitializer : InitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.Image;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public ImageInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

        Strategies.Add(new ImageViewerPropertiesStrategy(providerContext.PermissionProvider, providerContext.LicenseProvider, providerContext.LockProvider, providerContext.ScriptHookProvider));
        Strategies.Add(new RevisionInfoStrategy(providerContext.PermissionProvider));
        Strategies.Add(new DiscussionInfoStrategy(providerContext.CollaborationProvider, providerContext.LicenseProvider));
        Strategies.Add(new NotesInfoStrategy(providerContext.UserProvider, providerContext.NoteProvider));
        // The virtual UnityViewerType resolves to the most derived override, so for an
        // OutlookImageInitializer this strategy receives OutlookImage, not Image.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
        Strategies.Add(new ImageLockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        Strategies.Add(new OverlayInfoStrategy(providerContext.OverlayProvider));

        // The license is queried once, here. Without DocArchivePrimeClassic, the signature
        // strategy is absent for the life of this initializer.
        if (providerContext.LicenseProvider.IsProductLicensed(ProductType.DocArchivePrimeClassic))
        {
            Strategies.Add(new SignatureStrategy(providerContext.SignatureProvider));
        }

        var autoDisplayKeywords = dataProvider.Rendition.Document.AutoDisplayKeywords;
        // An empty keyword collection leaves this strategy out, so the package then has no entry
        // under its name.
        if (autoDisplayKeywords.Any())
        {
            Strategies.Add(new AutoDisplayKeywordsStrategy());
        }
    }
}
