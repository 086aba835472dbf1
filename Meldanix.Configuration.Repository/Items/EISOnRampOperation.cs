/*
 * Creates and deletes on-ramp operation items in the repository. CreateAsync builds one
 * eisgwoperation row with a newly allocated number, version 1 and the 0x10 flag, then stores it in
 * a RepositoryItemData. Any supplied operation item rows are stamped with that number and attached
 * under "OPITEMS". The item is built through RepositoryItemFactory, marked created, and only then
 * added to the repository. DeleteAsync removes every descendant before the operation itself.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Data;
using FenteLor;
using RepositoryItemType = Meldanix.Common.Core.Repository.RepositoryItemType;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Describes an on-ramp "Operation", a defined route to execute on an OnBase system.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISOnRampOperation)]
    public class EISOnRampOperation : RepositoryItem<eisgwoperation>
    {
        /// <summary>
        /// The Obsolete attribute has error set to true, so direct construction fails to compile.
        /// The base class receives the operation-number column and the web-operation-name column of
        /// the row.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISOnRampOperation(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(
                repository,
                itemType,
                itemData,
                eisgwoperation.Columns.EISGWOPERATIONNUM,
                eisgwoperation.Columns.WEBOPERATIONNAME)
        { }

        internal static async Task<EISOnRampOperation> CreateAsync(
            Repository repository,
            string canoncialName,
            string displayName,
            long objectType,
            long objectID,
            long subobjectID,
            IEnumerable<eisgwopitem> operationItemList,
            CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var gwOperationObject = new eisgwoperation
            {
                eisgwoperationnum = repository.AllocateNewID(RepositoryItemType.EISOnRampOperation),
                eisgwversion = 1,
                weboperationname = displayName,
                canonicalname = canoncialName,
                flags = 0x10, // a "custom operation" - this flag determines if the operation can be edited from within studio
                objecttype = objectType,
                objectid = objectID,
                subobjectid = subobjectID
            };

            itemData.AddDataObject(gwOperationObject, string.Empty);

            // When the list is null or empty, no "OPITEMS" data is added and the operation is
            // created with no items.
            if (operationItemList != null && operationItemList.Any())
            {
                foreach (var item in operationItemList)
                {
                    // Each item row takes the parent's newly allocated number, so all child rows
                    // point at this operation before they are stored.
                    item.eisgwoperationnum = gwOperationObject.eisgwoperationnum;
                }

                itemData.AddDataObjects(operationItemList, "OPITEMS");
            }

            itemData.SetProperty("CanConfigure", true);

            // OnCreated runs on the factory-built item before AddRepositoryItemAsync, so the item
            // is already marked as created when the repository receives it.
            var serOp = await RepositoryItemFactory.CreateAsync<EISOnRampOperation>(repository, RepositoryItemType.EISOnRampOperation, itemData, cancellation);
            serOp.OnCreated();

            await repository.AddRepositoryItemAsync(serOp);

            return serOp;
        }

        internal static async Task DeleteAsync(EISOnRampOperation webOperation)
        {
            Repository repository = webOperation.Repository;
            // The descendants are copied to an array first, so the set of items to remove is fixed
            // before any removal starts. Children go before the operation itself.
            var decendants = webOperation.GetDecendants().ToArray();
            foreach (var itemToRemove in decendants)
            {
                await repository.RemoveRepositoryItemAsync(itemToRemove);
            }
            await repository.RemoveRepositoryItemAsync(webOperation);
        }

        public event EventHandler SchemaChanged;

        /// <summary>
        /// A refresh needs no extra work for this item type, so this override returns a completed
        /// task.
        /// </summary>
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            return Task.CompletedTask;
        }

        private void OnSchemaChanged()
        {
            SchemaChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
