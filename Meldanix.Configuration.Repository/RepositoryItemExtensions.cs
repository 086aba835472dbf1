using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Repository;

using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Repository Item Extenders
    /// </summary>
    public static class RepositoryItemExtensions
    {
        /// <summary>
        /// Runs one of the item's asynchronous operations to its end on the calling thread and gives
        /// its result, for the item's synchronous properties.
        /// </summary>
        public static T RunSynchronously<T>(this RepositoryItem item, System.Func<System.Threading.Tasks.Task<T>> operation)
        {
            return Meldanix.Common.Core.OnBaseStudio.AsyncUtils.RunSynchronously(operation);
        }

        /// <summary>
        /// This mapping needed to convert between RepositoryItemType used throughout the OnBase Studio Code, and the
        /// MigrationItemType used in migration.
        /// </summary>
        public static Dictionary<RepositoryItemType, MigrationItemType> RepoItemToBusinessObjectMap =
            new Dictionary<RepositoryItemType, MigrationItemType>
            {
                {RepositoryItemType.ApplicationRole, MigrationItemType.ApplicationRoleDef},
                {RepositoryItemType.GlobalVariable, MigrationItemType.ConstantDef},
                {RepositoryItemType.BusinessProcess, MigrationItemType.WfLogicDef},
                {RepositoryItemType.WorkViewQuery, MigrationItemType.SignalDef},
                {RepositoryItemType.LifeCycle, MigrationItemType.LifeCycleDef},
                {RepositoryItemType.LifeCycleStatus, MigrationItemType.LifeCycleStatusDef},
                {RepositoryItemType.WorkViewQueue, MigrationItemType.QueueDef},
            };

        /// <summary>
        /// Converts the given RepositoryItem array to a lookup of MigrationItemTypes and RIDs.
        /// </summary>
        /// <param name="itemList">Collection of RepositoryItems</param>
        /// <returns>Lookup of MigrationItemTypes and RIDs</returns>
        public static ILookup<MigrationItemType, long> ToLookup(
            this RepositoryItem[] itemList)
        {
            // A null array gives an empty lookup rather than an exception, so callers can use the
            // result straight away.
            if (itemList == null)
            {
                return new List<(MigrationItemType, long)>().ToLookup(i => i.Item1, i => i.Item2);
            }

            // Item types not in RepoItemToBusinessObjectMap are silently dropped, so a new type
            // needs an entry there before it can be migrated.
            return itemList
                .Where(item => RepoItemToBusinessObjectMap.ContainsKey(item.RepositoryItemType))
                .Select(item => new
                {
                    item,
                    type = RepoItemToBusinessObjectMap[item.RepositoryItemType]
                })
                .Select(a => (a.type, a.item.ID.DatabaseID))
                .ToLookup(i => i.Item1, i => i.Item2);
        }
    }
}
