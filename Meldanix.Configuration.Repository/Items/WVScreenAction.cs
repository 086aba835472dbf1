/*
 * Read-only repository item for a WorkView screen action. It exposes the action's IDs and turns
 * its stored class ID into a typed ItemID, which is used to look up the owning WVClass. Static
 * helpers fetch one screen action or all of them from the repository.
 */
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using WVScreenActionData = Meldanix.Common.Core.Configuration.Repository.WVScreenActionData;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.ConfigurationWorkViewScreenAction)]
    public class WVScreenAction : RepositoryItem_Object<WVScreenActionData>
    {
        /// <summary>
        /// Marked obsolete with error set to true, so calling the constructor directly fails to
        /// compile.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVScreenAction(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, fnSetID, fnSetName)
        {
        }

        public long ScreenActionID
        {
            get { return dataObject.ID; }
        }

        public long ActionID
        {
            get { return dataObject.ActionID; }
        }

        public ItemID ClassID
        {
            get
            {
                // Turns the raw ClassID column into an ItemID of the WorkView class type.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.ConfigurationWorkViewClass, dataObject.ClassID);
            }
        }

        public static bool TryFindByID(Repository repository, ItemID id, out WVScreenAction screenAction)
        {
            return repository.TryGetRepositoryItem(id, out screenAction);
        }

        public WVClass Class
        {
            get
            {
                WVClass parentClass;
                WVClass.TryFindByID(Repository, ClassID, out parentClass);
                return parentClass;
            }
        }

        public static System.Threading.Tasks.Task<RepositoryItemList<WVScreenAction>> GetScreenActionsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVScreenAction>(RepositoryItemType.ConfigurationWorkViewScreenAction);
        }

        public static WVScreenAction FromID(Repository repository, ItemID id)
        {
            // Discards the lookup's success result, like Class above, and returns the out value as
            // it stands.
            WVScreenAction screenAction;
            repository.TryGetRepositoryItem(id, out screenAction);
            return screenAction;
        }

        private static readonly Action<WVScreenActionData, long> fnSetID = (o, v) => o.ID = v;
        private static readonly Action<WVScreenActionData, string> fnSetName = (o, v) => o.Name = v;
    }
}
