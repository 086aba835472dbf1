/*
 * Records an update to a document type association and marks both the association and its owning
 * WorkView class as dirty. Construction, serialization of created item data objects and execution
 * come from UpdateCommandBase; this class only widens the dirty set to include the class chain.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateDocTypeAssociationCommand : UpdateCommandBase<WVDocTypeAssociation>
    {
        private WVDocTypeAssociation _dta;

        private WVClass _class;

        public UpdateDocTypeAssociationCommand(WVDocTypeAssociation docTypeAssociation, WVClass wvClass)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateDocTypeAssociation, docTypeAssociation, serializeCreatedItemDataObjects: true)
        {
            _dta = docTypeAssociation;
            _class = wvClass;
        }

        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The association's own chain comes first. Items from the class chain are appended
            // only when not already present, so a parent shared by both chains appears once, in
            // its first position.
            var dirtyItems = new List<RepositoryItem>(await ReturnItemAndParentsAsync(_dta, cancellation)
                .ConfigureAwait(false));

            foreach (var item in await ReturnItemAndParentsAsync(_class, cancellation).ConfigureAwait(false))
            {
                if (dirtyItems.Contains(item) == false)
                {
                    dirtyItems.Add(item);
                }
            }
            return dirtyItems;
        }
    }
}
