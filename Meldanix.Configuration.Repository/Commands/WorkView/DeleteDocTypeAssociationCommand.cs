/*
 * Deletes a document type association from a WorkView class, naming it "DTAID" for
 * DeleteCommandBase; the removal goes through WVDocTypeAssociation.DeleteAsync.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteDocTypeAssociationCommand : DeleteCommandBase<WVDocTypeAssociation>
    {
        /// <summary>
        /// Used only in GetDirtyItemsAsync; it is neither serialized nor passed to the delete.
        /// </summary>
        private WVClass _class;

        public DeleteDocTypeAssociationCommand(WVClass cls, WVDocTypeAssociation dta)
            : base(RepositoryCommandType.WV_ClassDeleteDocTypeAssociation, "DTAID", dta)
        {
            _class = cls;
        }

        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            var values = await base.GetDirtyItemsAsync(cancellation).ConfigureAwait(false);
            // Copying into a list lets the class items be merged in while the base items keep
            // their positions at the front.
            List<RepositoryItem> dirtyItems = new List<RepositoryItem>(values);

            IEnumerable<RepositoryItem> classItems = await ReturnItemAndParentsAsync(_class, cancellation).ConfigureAwait(false);
            foreach (var i in classItems)
            {
                // Contains uses the items' equality, so an item yielded by both the base and the
                // class appears once, at its base position.
                if (!dirtyItems.Contains(i))
                {
                    dirtyItems.Add(i);
                }
            }

            return dirtyItems;
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WVDocTypeAssociation dta, CancellationToken cancellation)
        {
            return WVDocTypeAssociation.DeleteAsync(dta);
        }
    }
}
