using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="Keyset"/> type.
    /// </summary>
    internal sealed class KeySetSyncTypeProcessor : AbstractSyncTypeProcessor<Keyset, KeySet>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="KeySetSyncTypeProcessor"/> class.
        /// </summary>
        public KeySetSyncTypeProcessor() : 
            base(WrappedObjectType.KeySet)
        {
        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;
        

        /// <summary>
        /// Converts the specified <paramref name="keyset"/> to a wrapped disconnected
        /// Keyset object.
        /// </summary>
        /// <param name="query">The literal synchronization configuration for this object.</param>
        /// <param name="keyset">The Keyset object to convert to a disconnected Keyset object.</param>
        /// <returns>The wrapped disconnected Keyset object built from <paramref name="keyset"/>.</returns>
        protected override KeySet InnerBuildDisconnectedObject(SyncQuery query, Keyset keyset)
        {
            // The primary keyword type's name is copied into the offline keyset, so it is looked
            // up first.
            KeywordType kt = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keyset.PrimaryKeywordTypeID);

            if(kt is null)
            {
                // Returning null means a keyset whose primary keyword type no longer exists
                // produces no offline object.
                return null;
            }

            KeySet disconnectedKeyset = new KeySet
            {
                LocalID = keyset.ID,
                Name = keyset.Name,
                PrimaryKeywordTypeID = keyset.PrimaryKeywordTypeID,
                PrimaryKeywordTypeName = kt.Name,
                AllowMultipleSelect = keyset.AllowMultipleSelect,
                ReadOnlySecondaries = keyset.ReadOnlySecondaries
            };
            return disconnectedKeyset;
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, Keyset keyset)
        {
            // Keysets bring no configuration dependencies of their own.
            yield break;
        }

        /// <inheritdoc />
        protected override IEnumerable<Keyset> InnerExecuteQuery(SyncQuery query)
        {
            // The query's parameter is the keyset ID, resolved against this data source's keysets.
            yield return Factory.GetObjectFromQueryUsingParameter<Keyset>(Session, query, (s, id) => Keyset.GetKeysets(s.DataSourceName).Find(id));
        }
    }
}
