/*
 * Scope contract for a TypeInstance: its scope item type, a child's parents found in package data,
 * and available targets from mapping metadata, plus an IsRequired flag.
 */
using System.Collections.Generic;

using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    public interface IScopeDefinitionBase {
        bool IsRequired { get; }

        MigrationItemType GetScopeType(TypeInstance instance);

        IEnumerable<TypeInstance> GetScopeParents(TypeInstance child, IPackageItemView packageData);

        IEnumerable<TargetAndData> GetAvailableTargets(TypeInstance instance, MappingHelper metadata);
    }
}
