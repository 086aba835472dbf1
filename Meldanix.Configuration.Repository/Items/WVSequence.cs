/*
 * Wraps a WorkView sequence row (rmsequences) as a repository item. The column constants and
 * getter and setter delegates tell the base class which fields hold the ID and the name. A
 * sequence is referenced from attribute default values by a "%S[...]" token. GetApplicationsAsync
 * builds that token and scans every attribute for it to find the applications whose classes use
 * the sequence. Creation and deletion go through the repository first, then queue the matching
 * repository command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using rmsequences = FenteLor.rmsequences;


namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.ConfigurationWorkViewSequence)]
    public class WVSequence : RepositoryItem<rmsequences>
    {
        /// <summary>
        /// Marked obsolete with error set to true, so calling the constructor directly fails to
        /// compile.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVSequence(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmsequences.Columns.SEQUENCEID, rmsequences.Columns.KEYNAME,
                    fnGetID, fnSetID, fnGetName, fnSetName)
        {

        }

        public long KeyValue
        {
            get { return dataObject.keyvalue; }
            set
            {
                // Only KeyValue has a change-tracked setter here; the modification path then
                // queues an update command through OnModifiedExistingItemOverrideAsync.
                SetDataObjectProperty(dataObject.keyvalue, value,
                    v => dataObject.keyvalue = v,
                    BindingEventArgs.KeyValue);
            }
        }

        public string FormatSequenceDefValueToken()
        {
            long id = ID.DatabaseID;
            // Uses the database ID when it is positive, otherwise the name. For example, ID 42
            // gives "%S[42]", while ID 0 with the name "Order" gives "%S[Order]".
            string keyIdent = (id <= 0) ? Name : id.ToString();
            return String.Format("%S[{0}]", keyIdent);
        }

        public static async Task<WVSequence> CreateAsync(Repository repository, string name, long keyValue, CancellationToken cancellation)
        {
            var data = new RepositoryItemData();

            // The ID is allocated from the sequence ID range; the sequence
            // is created as sharable.
            data.AddDataObject(new rmsequences
            {
                sequenceid = repository.AllocateNewID(RepositoryItemType.ConfigurationWorkViewSequence),
                keyname = name,
                keyvalue = keyValue,
                bsharable = 1,
            });

            // Once the factory builds the item, it is marked created, registered with the
            // repository, and its create command is queued.
            var sequence = await RepositoryItemFactory.CreateAsync<WVSequence>(repository, RepositoryItemType.ConfigurationWorkViewSequence, data, cancellation);

            sequence.OnCreated();
            await repository.AddRepositoryItemAsync(sequence);
            await sequence.AddCreateItemRepositoryCommandAsync();

            return sequence;
        }

        public static async Task DeleteAsync(WVSequence sequence)
        {
            // The item is removed from the repository first, then its delete command is queued.
            await sequence.Repository.RemoveRepositoryItemAsync(sequence);
            await sequence.AddDeleteItemRepositoryCommandAsync();
        }

        public static WVSequence FromID(Repository repository, Common.Core.Configuration.ItemID id)
        {
            WVSequence sequence;
            repository.TryGetRepositoryItem(id, out sequence);
            return sequence;
        }

        public static Task<WVSequence> FromNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            // Returns the first sequence whose name matches.
            return repository.TryGetFirstItemAsync<WVSequence>(name, RepositoryItemType.ConfigurationWorkViewSequence, cancellation);
        }

        /// <summary>
        /// retrieves a list of applications that use this sequence
        /// </summary>
        public async Task<IEnumerable<WVApplication>> GetApplicationsAsync()
        {
            var seqToken = FormatSequenceDefValueToken();
            var parentApps = new List<WVApplication>();
            // Loads every attribute in the repository. The cost grows with the attribute count,
            // and each match adds two more awaited lookups.
            var allAttributes = await Repository.GetAllItemsAsync<WVAttribute>(RepositoryItemType.ConfigurationWorkViewAttribute);
            foreach (var attr in allAttributes)
            {
                // Plain substring match on the default value, so the token can appear anywhere in
                // a longer expression.
                if (StringUtils.IsNotNullOrEmpty(attr.DefaultValue) && attr.DefaultValue.Contains(seqToken))
                {
                    // Finds the attribute's class, then that class's applications, without
                    // cancellation.
                    var attrApps = await (await attr.GetClassAsync(CancellationToken.None)).GetApplicationsAsync(CancellationToken.None);
                    foreach (var app in attrApps)
                    {
                        // De-duplicates with List.Contains, so an application reached through
                        // several attributes appears only once, in first-found order.
                        if (!parentApps.Contains(app))
                        {
                            parentApps.Add(app);
                        }
                    }
                }
            }

            return parentApps;
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }

        private static readonly Func<rmsequences, long> fnGetID = o => o.sequenceid;
        private static readonly Action<rmsequences, long> fnSetID = (o, v) => o.sequenceid = v;
        private static readonly Func<rmsequences, string> fnGetName = o => o.keyname;
        private static readonly Action<rmsequences, string> fnSetName = (o, v) => o.keyname = v;

        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs KeyValue =
                PropertyHelper.CreateEventArg((WVSequence o) => o.KeyValue);
        }
    }
}
