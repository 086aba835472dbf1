/*
 * Builds the property set an image viewer needs for one rendition. Execute first runs a
 * DocumentPropsStrategy, built from the same license, permission and lock providers, to get the
 * general document properties. It wraps that result in ImageViewerProperties. It then sets
 * image-specific values taken from the document type options, the rendition's file type, a
 * ModifyPageData permission check, and the cross-reference script hooks gathered by
 * GetCrossReferenceScripts.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Set the document viewer properties.
    /// </summary>
    public class ImageViewerPropertiesStrategy : IInitializerStrategy
    {
        /// <summary>
        /// Execute compares the rendition's FileType.ID to this value, and only an exact match sets
        /// IsImageRenderedPDF.
        /// </summary>
        private const long ImageRenderedPdfFileTypeId = 59;

        private readonly IPermissionProvider _permissionProvider;

        private readonly ILicenseProvider _licenseProvider;

        private readonly ILockProvider _lockProvider;

        private readonly IScriptHookProvider _scriptHookProvider;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "dvp";

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewerPropertiesStrategy"/> class.
        /// </summary>
        /// <param name="permissionProvider">The user permission provider.</param>
        /// <param name="licenseProvider">License provider.</param>
        /// <param name="lockProvider">The doc lock provider used by the strategy.</param>
        /// <param name="scriptHookProvider">Service used by strategy to load the calculations used by the interface.</param>
        public ImageViewerPropertiesStrategy(
            IPermissionProvider permissionProvider,
            ILicenseProvider licenseProvider,
            ILockProvider lockProvider,
            IScriptHookProvider scriptHookProvider)
        {
            // All four providers are checked here, so Execute and GetCrossReferenceScripts use the
            // fields without null checks of their own.
            Guard.VerifyArgumentNotNull(permissionProvider, nameof(permissionProvider));
            Guard.VerifyArgumentNotNull(licenseProvider, nameof(licenseProvider));
            Guard.VerifyArgumentNotNull(lockProvider, nameof(lockProvider));
            Guard.VerifyArgumentNotNull(scriptHookProvider, nameof(scriptHookProvider));

            this._permissionProvider = permissionProvider;
            this._licenseProvider = licenseProvider;
            this._lockProvider = lockProvider;
            _scriptHookProvider = scriptHookProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Document viewer properties.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            // A new DocumentPropsStrategy is made on every call from this instance's providers, so
            // the general properties and the image values below are judged by the same permission
            // and license providers.
            DocumentPropsStrategy documentPropertiesStrategy = new DocumentPropsStrategy(
                this._licenseProvider,
                this._permissionProvider,
                this._lockProvider);

            // The BackingElement of the general result is handed to ImageViewerProperties, and the
            // image-specific values are then set on that object.
            var properties = new ImageViewerProperties(documentPropertiesStrategy.Execute(dataProvider).BackingElement);

            var rendition = dataProvider.Rendition;
            var docType = rendition.Document.DocumentType;

            // AllowMarkups and AllowRedactionBitmaps come straight from the document type options,
            // so every rendition of a document type gets the same values.
            properties.AllowMarkups = docType.Options.AllowMarkups;
            properties.IsImageRenderedPDF = (rendition.FileType.ID == ImageRenderedPdfFileTypeId);
            properties.AllowRedactionBitmaps = docType.Options.AllowRedactBitmaps;
            // Editing is judged by the ModifyPageData privilege on this document alone, not by the
            // broader Modify privilege.
            properties.CanEditDocument =
              this._permissionProvider.HasPermissions(dataProvider.Rendition.Document, DocumentPrivilege.ModifyPageData);
            properties.CrossReferenceScripts = this.GetCrossReferenceScripts(rendition.Document);
            return properties;
        }

        /// <summary>
        /// Collects the ImageCrossReference script hooks for the document and turns each one into a
        /// DocumentScript, keeping the order in which the provider enumerates them.
        /// </summary>
        private ModelListBase<DocumentScript> GetCrossReferenceScripts(IDocument document)
        {
            var scripts = new ModelListBase<DocumentScript>();
            var scriptHooks = this._scriptHookProvider.GetScriptHooksByType(document, ScriptHooks.ImageCrossReference);
            // A null result from the provider yields an empty list, so CrossReferenceScripts never
            // receives null from this method.
            if (scriptHooks == null)
            {
                return scripts;
            }

            foreach (var hook in scriptHooks)
            {
                // KeyKeyType is cast straight to ScriptHooks, and the operator ID and sequence
                // number are copied unchanged.
                var script = new DocumentScript(hook.UnityOperatorID, hook.SequenceNumber, (ScriptHooks)hook.KeyKeyType);
                scripts.Add(script);
            }

            return scripts;
        }
    }
}
