using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.Import;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    /// <summary>
    /// Defines a public interface for using the reparent methods of a <see cref="TypeDefinitionBase"/> class.
    /// </summary>
    public interface IReparentDefinition
    {
        /// <summary>
        /// Gets a list of object identifiers that should be removed from the system being imported to for the given instance. This is
        /// based on a list of instances generated from ImportAnalysis that are part of the requested action already. Using the provided
        /// delegate functions, this identifies all instances that need to be deleted, then returns their associated Identifier. This
        /// is used by ImportAnalysis to generate these instances.
        /// </summary>
        /// <param name="instance">The instance to search for children objects for.</param>
        /// <param name="getInstanceAction">A function that returns the intended import action for a given object guid.</param>
        /// <param name="getInstanceMapTarget">A function that will return the intended object map target for a given object guid.</param>
        /// <param name="scope">The import scope which defines the biggest scope under which any reparenting is occurring</param>
        /// <returns>The list of child object identifiers.</returns>
        IEnumerable<ObjectIdentifier> GetScopeChildrenToDelete(TypeInstance instance,
            System.Func<System.Guid, Maybe<ImportAction>> getInstanceAction,
            System.Func<System.Guid, ObjectIdentifier> getInstanceMapTarget,
            ImportScope<TypeInstance> scope);

        /// <summary>
        /// Gets a list of orphaned items in a given object identifier. This is used in replacement where the
        /// object identifier is the object being replaced by another object. Any orphaned object must be reparented to
        /// a valid location.
        /// <para />
        /// Orphaned items are considered any item that identifies itself to the object being replaced's identifier for its scope.
        /// </summary>
        /// <param name="instance">The instance with the ID being replaced.</param>
        /// <param name="replacedTarget">The target of the ID that is being replaced.</param>
        /// <param name="deletedChildren">Any children that may have also been removed automatically. </param>
        /// <returns>A list of items that need to be moved.</returns>
        IEnumerable<OrphanedItem> GetOrphanedItems(TypeInstance instance, ObjectIdentifier replacedTarget,
            IEnumerable<ObjectIdentifier> deletedChildren);

        /// <summary>
        /// Attempts to move an <see cref="OrphanedItem"/> to a valid new location in the import. Once it
        /// finds a new location, it updates the associated <see cref="PackageRow"/> so that it will find the new location.
        /// <para/>
        /// This ONLY updates the <see cref="PackageRow"/> and does not perform any specific modifications on the object.
        /// </summary>
        /// <param name="item">The item that was orphaned after the removal of an item from a scope.</param>
        /// <param name="package">The package for the import; this will not be modified.</param>
        /// <param name="configuration">The configuration for the import; this will not be modified.</param>
        /// <param name="logger">A logger that can be used for logging information about the process.</param>
        void ReparentItem(OrphanedItem item, IPackageItemView package, ImportConfiguration configuration, IMigrationLogger logger);
    }
}
