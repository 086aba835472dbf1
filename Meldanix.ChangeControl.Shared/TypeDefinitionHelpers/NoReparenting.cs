/*
 * Implements the reparenting contract as a no-op: it reports no orphaned items, takes no action
 * when asked to reparent, and names no scope children to delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	/// <summary>
	/// The default re-parenting behavior for item types. Indicates a lack of support for re-parenting.
	/// </summary>
	internal sealed class NoReparenting : IReparentDefinition
	{
		public IEnumerable<OrphanedItem> GetOrphanedItems(TypeInstance instance, ObjectIdentifier replacedTarget, IEnumerable<ObjectIdentifier> deletedChildren)
		{
			return Enumerable.Empty<OrphanedItem>();
		}

		/// <summary>
		/// Has an empty body, so the package, configuration and logger are left untouched and
		/// nothing is logged.
		/// </summary>
		public void ReparentItem(OrphanedItem item, IPackageItemView package, ImportConfiguration configuration, IMigrationLogger logger)
		{
		}

		public IEnumerable<ObjectIdentifier> GetScopeChildrenToDelete(TypeInstance instance, Func<Guid, Maybe<ImportAction>> getInstanceAction, Func<Guid, ObjectIdentifier> getInstanceMapTarget, ImportScope<TypeInstance> scope)
		{
			// An empty sequence means this type asks for no children in the import scope to be
			// deleted.
			return Enumerable.Empty<ObjectIdentifier>();
		}
	}
}
