using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Provides revision serivces.
    /// </summary>
    public class RevisionInfoStrategy : IInitializerStrategy
    {
        private readonly IPermissionProvider _permissionProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="RevisionInfoStrategy"/> class.
        /// </summary>
        /// <param name="permissionProvider">Service used to check a user's permissions.</param>
        public RevisionInfoStrategy(IPermissionProvider permissionProvider)
        {
            Guard.VerifyArgumentNotNull(permissionProvider, nameof(permissionProvider));
            this._permissionProvider = permissionProvider;
        }

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "rip";

        /// <summary>
        /// Returns the revision count and last revision date.
        /// </summary>
        /// <param name="dataProvider">Data provider.</param>
        /// <returns>Revision properties.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var document = dataProvider.Rendition.Document;
            var properties = new RevisionInfoProperties();

            // Without ManageRevisions the revision fields keep their defaults and the revision
            // history is never read.
            if (!this._permissionProvider.HasPermissions(document, DocumentPrivilege.ManageRevisions))
            {
                return properties;
            }

            // Revision IDs start at zero, so the latest ID 4 gives five revisions.
            properties.RevisionCount = document.LatestRevisionID + 1;
            properties.LastRevisionDate = document.LatestAllowedRevision.DefaultRendition.Date;

            return properties;
        }
    }
}
