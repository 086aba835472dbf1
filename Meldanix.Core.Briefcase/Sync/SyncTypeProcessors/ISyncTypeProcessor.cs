using System;
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// Represents an object that processes queries for a sync type.
    /// </summary>
    internal interface ISyncTypeProcessor
    {
        /// <summary>
        /// Initializes the processor.
        /// </summary>
        /// <param name="factory">The source factory.</param>
        void Initialize(SyncTypeProcessorFactory factory);

        /// <summary>
        /// Builds a disconnected object of the internal type.
        /// </summary>
        /// <param name="query">The query whose item should be built.</param>
        /// <param name="item">The item to build.</param>
        /// <returns>The disconnected object</returns>
        DisconnectedObject BuildDisconnectedObject(SyncQuery query, object item);

        /// <summary>
        /// Gets the immediate configuration dependencies for an item.
        /// </summary>
        /// <param name="query">The associated query.</param>
        /// <param name="item">The item whose dependences should be queryed.</param>
        IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, object item);

        /// <summary>
        /// Gets the immediate instance dependencies for an item.
        /// </summary>
        /// <param name="query">The associated query.</param>
        /// <param name="item">The item whose dependences should be queryed.</param>
        IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, object item);
        
        /// <summary>
        /// Loads the dependencies necessary for syncing for an object.
        /// </summary>
        /// <param name="query">The source query.</param>
        /// <param name="parent">The parent object whose dependencies should be processed.</param>
        /// <returns>An enumeration of child dependencies as <see cref="DisconnectedObject"/> </returns>
        IEnumerable<DisconnectedObject> LoadDependencies(SyncQuery query, object parent);

        /// <summary>
        /// Executes the corresponding query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>The results of the query.</returns>
        IEnumerable<DisconnectedObject> ExecuteQuery(SyncQuery query);

        /// <summary>
        /// Gets the type processed by this source.
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Gets the wrapped type used for identification when translating the sync package.
        /// </summary>
        WrappedObjectType WrappedType { get; }

        /// <summary>
        /// Gets a value indicating whether the processed items should be cached.
        /// </summary>
        bool ShouldBeCached { get; }
    }
}
