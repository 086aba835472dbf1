/*
 * Deletes an association between a WorkView class and a folder, naming it "ID" for
 * DeleteCommandBase. The class is used only to add its items to the dirty set.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteClassFolderAssociationCommand : DeleteCommandBase<WVClassFolderAssociation>
    {
        private WVClass _class;

        public DeleteClassFolderAssociationCommand(WVClass cls, WVClassFolderAssociation classFolderAssoc)
            : base(RepositoryCommandType.WV_ClassDeleteClassFolderAssociation, "ID", classFolderAssoc)
        {
            _class = cls;
        }

        public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Base dirty items come first, and class items are appended after them, skipping any
            // already present by List.Contains; if the base yields [A, B] and the class yields [C,
            // B], the result is [A, B, C].
            IEnumerable<RepositoryItem> values = await base.GetDirtyItemsAsync(cancellation).ConfigureAwait(false);
            List<RepositoryItem> dirtyItems = new List<RepositoryItem>(values);

            foreach (RepositoryItem item in await ReturnItemAndParentsAsync(_class, cancellation))
            {
                if (!dirtyItems.Contains(item))
                {
                    dirtyItems.Add(item);
                }
            }

            return dirtyItems;
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WVClassFolderAssociation classFolderAssoc, CancellationToken cancellation)
        {
            return WVClassFolderAssociation.DeleteAsync(classFolderAssoc);
        }
    }
}
