using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Sets the properties of the document and the rendition shown, for every viewer but the
    /// image viewer, which builds on them (see <see cref="ImageViewerPropertiesStrategy"/>).
    /// </summary>
    public class DocumentPropsStrategy : IInitializerStrategy
    {
        private readonly ILicenseProvider _licenseProvider;

        private readonly IPermissionProvider _permissionProvider;

        private readonly ILockProvider _lockProvider;

        /// <summary>
        /// Strategy name. The image viewer's properties take the same name in its place.
        /// </summary>
        public string Name => "dvp";

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPropsStrategy"/> class.
        /// </summary>
        /// <param name="licenseProvider">License provider.</param>
        /// <param name="permissionProvider">The user permission provider.</param>
        /// <param name="lockProvider">The doc lock provider.</param>
        public DocumentPropsStrategy(
            ILicenseProvider licenseProvider,
            IPermissionProvider permissionProvider,
            ILockProvider lockProvider)
        {
            Guard.VerifyArgumentNotNull(licenseProvider, nameof(licenseProvider));
            Guard.VerifyArgumentNotNull(permissionProvider, nameof(permissionProvider));
            Guard.VerifyArgumentNotNull(lockProvider, nameof(lockProvider));

            this._licenseProvider = licenseProvider;
            this._permissionProvider = permissionProvider;
            this._lockProvider = lockProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Document properties.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var rendition = dataProvider.Rendition;
            var document = rendition.Document;
            var docType = document.DocumentType;
            var pageCount = (int)rendition.PageCount;

            var properties = new DocumentProperties
            {
                DocumentTypeName = docType.NameLocalized,
                FileType = rendition.FileType.NameLocalized,
                DisplayType = rendition.DisplayType.ToString(),
                Extension = rendition.FileExtension,
                PageCount = pageCount,
                IsMultiPageDocument = pageCount > 1,
                RevisionId = rendition.RevisionID,
                RevisionCount = (int)(document.LatestRevisionID + 1),
                LastModified = rendition.Date,
                LastRevisionDate = rendition.RevisionDate,
                NoteCount = rendition.Notes == null ? 0 : rendition.Notes.Count(),
                IsUnindexed = document.Status == DocumentStatus.Unindexed,
                IsRenditionable = docType.IsRenditionable,
                // Revisions need the licence, the privilege and a revisable document type, as the
                // save options ask; a document locked by a doc lock takes no new revision.
                IsRevisable = docType.IsRevisable
                    && this._licenseProvider.IsProductLicensed(ServerProductCode.Revision)
                    && this._permissionProvider.HasPermissions(document, DocumentPrivilege.Revise)
                    && !this._lockProvider.IsLockedByDoclock(document),
                CreateNewDocument = docType.Options.CreateNewDocument
                    && this._permissionProvider.HasPermissions(document, DocumentPrivilege.Create)
            };

            return properties;
        }
    }
}
