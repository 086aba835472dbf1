/*
 * Wraps a sapserver data row as a repository item keyed by sapservernum and named by its
 * aliasname. URL and UseSSL write through SetDataObjectProperty with shared event args from
 * BindingEventArgs. Each change to an existing server is saved by an
 * UpdateSAPContentServerCommand, and static helpers create and delete servers.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a SAP Content Server server.
    /// </summary>
    [RepositoryItem(RepositoryItemType.SAPContentServer)]
    public class SAPContentServer : RepositoryItem<sapserver>
    {
        #region Constructors

        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public SAPContentServer(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, sapserver.Columns.SAPSERVERNUM, sapserver.Columns.ALIASNAME, fnGetID, fnSetID, fnGetName, fnSetName) { }
        #endregion

        private static readonly Func<sapserver, long> fnGetID = o => o.sapservernum;
        private static readonly Action<sapserver, long> fnSetID = (o, v) => o.sapservernum = v;
        /// <summary>
        /// Name is the aliasname column, so renaming the item changes its alias.
        /// </summary>
        private static readonly Func<sapserver, string> fnGetName = o => o.aliasname;
        private static readonly Action<sapserver, string> fnSetName = (o, v) => o.aliasname = v;

        #region Properties

        public string URL
        {
            get { return dataObject.sapserveraddress; }
            set
            {
                // Ordinal comparison treats values that differ only in letter case as different.
                SetDataObjectProperty(
                    dataObject.sapserveraddress,
                    value,
                    StringComparison.Ordinal,
                    v => dataObject.sapserveraddress = v,
                    BindingEventArgs.URL);
            }
        }

        public bool UseSSL
        {
            get { return FlagUtility.IsFlagSet<SAPServerFlags>(dataObject.flags, SAPServerFlags.UseSSL); }
            set
            {
                // Computes the new flags word from the current one with the UseSSL bit changed to
                // value, then passes the whole word to SetDataObjectProperty, reported under the
                // UseSSL event args rather than a flags one.
                long flags = FlagUtility.SetFlag(dataObject.flags, SAPServerFlags.UseSSL, value);
                SetDataObjectProperty(
                    dataObject.flags,
                    flags,
                    v => dataObject.flags = v,
                    BindingEventArgs.UseSSL);
            }
        }
        #endregion

        #region Data Binding

        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Built once from an expression naming the property and shared by every
            /// SAPContentServer instance.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs URL = PropertyHelper.CreateEventArg<SAPContentServer, string>(o => o.URL);
            public static readonly System.ComponentModel.PropertyChangedEventArgs UseSSL = PropertyHelper.CreateEventArg<SAPContentServer, bool>(o => o.UseSSL);
        }
        #endregion

        internal static async System.Threading.Tasks.Task<SAPContentServer> CreateAsync(Repository repository, string name, System.Threading.CancellationToken cancellation)
        {
            sapserver dataObject = new sapserver();
            // A fresh ID is allocated before the item exists, so the row is complete when the
            // factory constructs the item.
            dataObject.sapservernum = repository.AllocateNewID(RepositoryItemType.SAPContentServer);
            dataObject.aliasname = name;

            RepositoryItemData itemData = new RepositoryItemData();
            // Stored under DEFAULT_ELEMENTKEY because the generic base constructor reads the data
            // object back from that key.
            itemData.AddDataObject(dataObject, RepositoryItemData.DEFAULT_ELEMENTKEY);

            // Built through the factory, since the obsolete constructor forbids direct
            // construction; the item is then marked created and only afterwards added to the
            // repository.
            SAPContentServer item = await RepositoryItemFactory.CreateAsync<SAPContentServer>(repository, RepositoryItemType.SAPContentServer, itemData, cancellation);
            item.OnCreated();
            await repository.AddRepositoryItemAsync(item);
            return item;
        }

        internal static System.Threading.Tasks.Task DeleteAsync(SAPContentServer sapContentServer)
        {
            return sapContentServer.Repository.RemoveRepositoryItemAsync(sapContentServer);
        }

        /// <summary>
        /// Overrides the on modified behavior for SAP Server to perform the saving.
        /// </summary>
        protected override System.Threading.Tasks.Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, System.Threading.CancellationToken cancellation)
        {
            // Runs for every modification of an existing server, whatever changeType or
            // propertyName is, saving the whole item through one update command.
            return Repository.ExecuteCommandAsync(new UpdateSAPContentServerCommand(this), cancellation);
        }
    }
}
