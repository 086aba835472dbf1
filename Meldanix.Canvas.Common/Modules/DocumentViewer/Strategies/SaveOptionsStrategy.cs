/*
 * Works out which save choices the viewer offers for a document. Execute reads the rendition's
 * document and its document type, then fills one DocumentSaveOptionsModel from document type
 * options, a revision-history flag and permission checks. CanUserCreateRevision combines the
 * license and Revise privilege checks used for the revisable flag.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Save options strategy.
    /// </summary>
    public class SaveOptionsStrategy : IInitializerStrategy
    {
        private readonly IPermissionProvider _permissionProvider;

        private readonly ILicenseProvider _licenseProvider;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="permissionProvider">User permission provider.</param>
        /// <param name="licenseProvider">License provider.</param>
        public SaveOptionsStrategy(
            IPermissionProvider permissionProvider,
            ILicenseProvider licenseProvider)
        {
            Guard.VerifyArgumentNotNull(permissionProvider, nameof(permissionProvider));
            Guard.VerifyArgumentNotNull(licenseProvider, nameof(licenseProvider));

            this._permissionProvider = permissionProvider;
            this._licenseProvider = licenseProvider;
        }

        /// <summary>
        /// Returns a document save options view model.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Document save options.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            var document = dataProvider.Rendition.Document;
            var docType = document.DocumentType;

            // IsRevisable needs all three: the Revision product licensed, the Revise privilege,
            // and a document type marked Revisable. For example, a licensed user with Revise on a
            // non-revisable type gets false. Because of the order of the && operands, the user
            // checks run before the option is read.
            var properties = new DocumentSaveOptionsModel
            {
                IsRevisable = this.CanUserCreateRevision(document) && docType.Options.Revisable,
                CanCreate =
                    this._permissionProvider.HasPermissions(document, DocumentPrivilege.Create),
                CanModifyOriginal = FlagUtility.IsFlagSet(docType.RawRevisionFlags, RevisionFlags.AlwaysAllowRevisionHistoryRetention),
                AssumeRevision = docType.Options.AssumeNewRevision
            };
            return properties;
        }

        /// <summary>
        /// The license check runs first; when the Revision product is not licensed, the permission
        /// provider is not called.
        /// </summary>
        private bool CanUserCreateRevision(IDocument document)
        {
            return
                this._licenseProvider.IsProductLicensed(ServerProductCode.Revision) &&
                this._permissionProvider.HasPermissions(document, DocumentPrivilege.Revise);
        }

        /// <summary>
        /// Name of given property.
        /// </summary>
        public string Name => "ovso";
    }
}
