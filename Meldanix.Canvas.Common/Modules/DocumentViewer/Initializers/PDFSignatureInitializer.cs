/*
 * Builds the strategy list for PDFs with signatures on InitializerBase, using image-viewer
 * properties, revision, discussion, notes, page metadata and image locking, with no overlay
 * strategy. Signature support and auto-display keywords are added only when their conditions hold
 * at construction, and Initialize then runs the list in this order.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using System.Linq;

/// <summary>
/// A document viewer initializer for PdfWithSignature(<see cref="UnityViewerType.PdfWithSignature"/>).
/// </summary>
public class PDFSignatureInitializer : InitializerBase
{
    /// <summary>
    /// A <see cref="UnityViewerType"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public override UnityViewerType UnityViewerType => UnityViewerType.PdfWithSignature;

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="dataProvider">Datasource for document data</param>
    /// <param name="providerContext">Providers implementing document viewer features</param>
    public PDFSignatureInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
        : base(dataProvider, providerContext)
    {
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

        // Takes the place of the document-properties entry that the default set would supply.
        Strategies.Add(new ImageViewerPropertiesStrategy(providerContext.PermissionProvider, providerContext.LicenseProvider, providerContext.LockProvider, providerContext.ScriptHookProvider));
        Strategies.Add(new RevisionInfoStrategy(providerContext.PermissionProvider));
        Strategies.Add(new DiscussionInfoStrategy(providerContext.CollaborationProvider, providerContext.LicenseProvider));
        Strategies.Add(new NotesInfoStrategy(providerContext.UserProvider, providerContext.NoteProvider));
        // Receives PdfWithSignature through the virtual property, or a subclass's override if one
        // exists.
        Strategies.Add(new PagesMetaDataStrategy(providerContext.PagesMetaDataProvider, providerContext.RecordsManagementProvider, providerContext.DocumentRetentionProvider, UnityViewerType));
        Strategies.Add(new ImageLockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));

        // The signature strategy is still gated on the DocArchivePrimeClassic license, checked
        // once here. Without that license, the package carries no signature entry.
        if (providerContext.LicenseProvider.IsProductLicensed(ProductType.DocArchivePrimeClassic))
        {
            Strategies.Add(new SignatureStrategy(providerContext.SignatureProvider));
        }

        var autoDisplayKeywords = dataProvider.Rendition.Document.AutoDisplayKeywords;
        // Only a document with at least one auto-display keyword gets this strategy.
        if (autoDisplayKeywords.Any())
        {
            Strategies.Add(new AutoDisplayKeywordsStrategy());
        }
    }
}
