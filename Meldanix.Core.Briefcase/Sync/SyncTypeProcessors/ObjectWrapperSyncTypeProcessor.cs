/*
 * Lets any object be synced through a wrapper that marks it as configuration, instance data or
 * both. Building and dependency discovery are handed to the processor the factory finds for the
 * wrapped object's runtime type. The wrapper adds only the remote type override, and it rewraps
 * each dependency with its own options, so the config or instance choice carries down the whole
 * dependency tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class ObjectWrapperSyncTypeProcessor : AbstractSyncTypeProcessor<ObjectWrapper, DisconnectedObject>
    {
        public ObjectWrapperSyncTypeProcessor() : base(WrappedObjectType.ObjectWrapper) { }

        protected override DisconnectedObject InnerBuildDisconnectedObject(SyncQuery query, ObjectWrapper objectWrapper)
        {
            if (objectWrapper.Object == null)
            {
                return null;
            }
            // GetProcessor throws ArgumentException when no registered processor type is
            // assignable from the wrapped object's type.
            var disconnectedObject = Factory.GetProcessor(objectWrapper.Object.GetType()).BuildDisconnectedObject(query, objectWrapper.Object);

            if (objectWrapper.RemoteTypeOverride != RemoteType.NONE)
            {
                // The override is applied only when the built object implements IWithRemoteID;
                // otherwise, or when the inner processor returned null, it is dropped without
                // error.
                var target = disconnectedObject as IWithRemoteID;

                if (target != null)
                {
                    target.RemoteType = objectWrapper.RemoteTypeOverride;
                }
            }

            return disconnectedObject;
        }

        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query,
            ObjectWrapper objectWrapper)
        {
            return GenerateDependencyList(objectWrapper,
                ObjectWrapper.WrapperOptions.AsConfig, query);
        }

        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query,
            ObjectWrapper objectWrapper)
        {
            return GenerateDependencyList(objectWrapper,
                ObjectWrapper.WrapperOptions.AsInstance, query);
        }

        private IEnumerable<object> GenerateDependencyList(ObjectWrapper objectWrapper,
            ObjectWrapper.WrapperOptions targetOption, SyncQuery query)
        {
            if (objectWrapper.Object == null)
                yield break;

            // Example: a wrapper with AsInstance yields nothing when asked for config
            // dependencies, but for instance dependencies it yields both the config and the
            // instance dependencies of the inner object.
            if (objectWrapper.Options != targetOption &&
                objectWrapper.Options != ObjectWrapper.WrapperOptions.AsBoth)
                yield break;

            var itemProcessor = Factory.GetProcessor(objectWrapper.Object.GetType());

            var configurationObjects = itemProcessor.GetImmediateConfigurationDependencies(query, objectWrapper.Object);
            var instanceObjects = itemProcessor.GetImmediateInstanceDependencies(query, objectWrapper.Object);
            // Items already in the factory's loaded-object cache are filtered out before
            // rewrapping, and so are nulls, which that check reports as existing.
            var allItems = configurationObjects.Concat(instanceObjects).Where(Factory.DoesNotExistInLoadedObjectCache);
            foreach (var item in allItems)
            {
                var itemWrapper = item as ObjectWrapper;

                if (itemWrapper != null)
                {
                    // A nested wrapper is unwrapped and rewrapped with the outer options, keeping
                    // its own RemoteTypeOverride.
                    yield return new ObjectWrapper(itemWrapper.Object, objectWrapper.Options) { RemoteTypeOverride = itemWrapper.RemoteTypeOverride };
                }
                else
                {
                    yield return new ObjectWrapper(item, objectWrapper.Options);
                }
            }
        }
    }
}
