using System.Collections.Generic;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core.Sync;
using DisconnectedFieldApplicationKeywordSet = Meldanix.Disconnected.Core.FieldApplicationKeywordSet;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="FieldApplicationKeywordSet"/> type.
    /// </summary>
    internal sealed class FieldApplicationKeywordSetSyncTypeProcessor : AbstractSyncTypeProcessor<FieldApplicationKeywordSet, DisconnectedFieldApplicationKeywordSet>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FieldApplicationKeywordSetSyncTypeProcessor"/> class.
        /// </summary>
        public FieldApplicationKeywordSetSyncTypeProcessor() : 
            base(WrappedObjectType.FieldApplicationKeywordSet)
        {
        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;


        /// <summary>
        /// Retrieves all of the <see cref="FieldApplicationKeywordSet"/> objects from the local
        /// data source based on the synchronization configuration.
        /// </summary>
        /// <param name="query">The definition for the <see cref="FieldApplicationKeywordSet"/> objects that are to be retrieved.</param>
        /// <returns>
        /// An enumerable list of <see cref="FieldApplicationKeywordSet"/> objects that meet the 
        /// synchronization configuration.
        /// </returns>
        protected override IEnumerable<FieldApplicationKeywordSet> InnerExecuteQuery(SyncQuery query)
        {
            // The query resolves to a single keyword set, so this iterator always yields exactly
            // one item, which may be whatever the factory returns for an unmatched query.
            yield return Factory.GetFieldApplicationKeywordSet(query);
        }


        /// <inheritdoc />
        protected override DisconnectedFieldApplicationKeywordSet InnerBuildDisconnectedObject(SyncQuery query, FieldApplicationKeywordSet fieldApplicationKeywordSet)
        {
            // Display and query type IDs map onto the Keyset-prefixed names offline, so the source
            // and target property names differ here.
            return new DisconnectedFieldApplicationKeywordSet
            {
                FieldAppID = fieldApplicationKeywordSet.FieldAppID,
                KeysetID = fieldApplicationKeywordSet.KeysetID,
                KeysetPrimaryKeywordTypeID = fieldApplicationKeywordSet.KeysetPrimaryKeywordTypeID,
                KeysetDisplayKeywordTypeID = fieldApplicationKeywordSet.DisplayTypeID,
                KeysetQueryKeywordTypeID = fieldApplicationKeywordSet.QueryTypeID
            };
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, FieldApplicationKeywordSet fieldApplicationKeywordSet)
        {
            // The referenced keyset must travel as configuration, because the offline keyword set
            // only carries its ID and would otherwise point at nothing.
            yield return Keyset.GetKeysets(Session.DataSourceName).Find(fieldApplicationKeywordSet.KeysetID);
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, FieldApplicationKeywordSet fieldApplicationKeywordSet)
        {
            // A keyword set has no instance dependencies; only its keyset is sent along.
            yield break;
        }
    }
}
