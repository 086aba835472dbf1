/*
 * Models an attribute mask as a repository item backed by one rmmask data object, whose ID and
 * name the base class reaches through the accessor lambdas. Property setters route changes through
 * SetDataObjectProperty together with a matching BindingEventArgs entry. The static helpers
 * create, update, delete and look up masks, and create, update and delete each record a repository
 * command.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.WVAttributeMask)]
    public class WVAttributeMask : RepositoryItem<rmmask>
    {
        #region Lambda function helpers

        /// <summary>
        /// These let the base class read and assign the mask ID and name on the rmmask row without
        /// knowing its field names.
        /// </summary>
        private static readonly Func<rmmask, long> fnGetID = o => o.maskid;
        private static readonly Action<rmmask, long> fnSetID = (o, v) => o.maskid = v;

        private static readonly Func<rmmask, string> fnGetName = o => o.maskname;
        private static readonly Action<rmmask, string> fnSetName = (o, v) => o.maskname = v;

        #endregion

        /// <summary>
        /// Marked obsolete as an error, so direct calls do not compile; CreateAsync obtains
        /// instances through RepositoryItemFactory instead.
        /// </summary>
        [Obsolete(RepositoryItem.UseFactoryToCreateThisItemMessage, true)]
        public WVAttributeMask(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmmask.Columns.MASKID, rmmask.Columns.MASKNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        public string Description
        {
            get => dataObject.description;
            // The setter does not write the field directly: it hands the old and new value, a
            // current-culture comparison, the setter and the Description event args to
            // SetDataObjectProperty. Each setter must pass its own BindingEventArgs entry.
            set => SetDataObjectProperty(dataObject.description,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.description = v, WVAttributeMask.BindingEventArgs.Description);
        }

        public string Pattern
        {
            get => dataObject.maskpattern;
            set => SetDataObjectProperty(dataObject.maskpattern,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.maskpattern = v, WVAttributeMask.BindingEventArgs.Pattern);
        }

        public string Placeholder
        {
            get => dataObject.maskplaceholder;
            set => SetDataObjectProperty(dataObject.maskplaceholder,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.maskplaceholder = v, WVAttributeMask.BindingEventArgs.Placeholder);
        }

        public long Flags
        {
            get => dataObject.flags;
            // Numeric, so this uses the SetDataObjectProperty overload that takes no string
            // comparison.
            set => SetDataObjectProperty(dataObject.flags, value, v => dataObject.flags = v, WVAttributeMask.BindingEventArgs.Flags);
        }

        #region Shared/Static Item Accessors

        /// <summary>
        /// Steps run in this order: allocate a new mask ID, build the rmmask row, create the item
        /// through the factory, call OnCreated, add it to the repository, then record the create
        /// command.
        /// </summary>
        public static async Task<WVAttributeMask> CreateAsync(Repository repository, string name, string description, string pattern, string placeholder, CancellationToken cancellation)
        {
            var repositoryItemData = new RepositoryItemData();
            repositoryItemData.AddDataObject(new rmmask()
            {
                maskid = repository.AllocateNewID(RepositoryItemType.WVAttributeMask),
                maskname = name,
                description = description,
                maskpattern = pattern,
                maskplaceholder = placeholder
            }, "");
            var attributeMask = await RepositoryItemFactory.CreateAsync<WVAttributeMask>(repository, RepositoryItemType.WVAttributeMask, repositoryItemData, cancellation);
            attributeMask.OnCreated();
            await repository.AddRepositoryItemAsync(attributeMask);
            await attributeMask.AddCreateItemRepositoryCommandAsync();
            return attributeMask;
        }

        /// <summary>
        /// Assigns no properties itself; it only records an update command for the mask as it
        /// stands.
        /// </summary>
        public static async Task UpdateAsync(WVAttributeMask wVAttributeMask)
        {
            await wVAttributeMask.AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// The mask leaves the repository first, and only then is the delete command recorded.
        /// </summary>
        public static async Task DeleteAsync(WVAttributeMask wvAttributeMask)
        {
            await wvAttributeMask.Repository.RemoveRepositoryItemAsync(wvAttributeMask);
            await wvAttributeMask.AddDeleteItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Gets the attribute masks.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <returns>RepositoryItemList{WVAttributeMask}.</returns>
        public static Task<RepositoryItemList<WVAttributeMask>> GetAttributeMasksAsync(Repository repository)
        {
            // Takes no cancellation token, unlike CreateAsync.
            return repository.GetAllItemsAsync<WVAttributeMask>(RepositoryItemType.WVAttributeMask);
        }

        /// <summary>
        /// Synchronous lookup that returns null when the repository holds no mask for this ID.
        /// </summary>
        public static WVAttributeMask FromID(Repository repository, ItemID id)
        {
            if (repository.TryGetRepositoryItem<WVAttributeMask>(id, out var item))
            {
                return item;
            }
            return null;
        }
        #endregion Shared/Static Item Accessors

        /// <summary>
        /// Each property has one shared event-args instance, built once from a property expression,
        /// so setters always pass the same object for a given property.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVAttributeMask, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs Pattern = PropertyHelper.CreateEventArg<WVAttributeMask, string>(o => o.Pattern);
            public static readonly PropertyChangedEventArgs Placeholder = PropertyHelper.CreateEventArg<WVAttributeMask, string>(o => o.Placeholder);
            public static readonly PropertyChangedEventArgs Flags = PropertyHelper.CreateEventArg<WVAttributeMask, long>(o => o.Flags);
        }
    }
}
