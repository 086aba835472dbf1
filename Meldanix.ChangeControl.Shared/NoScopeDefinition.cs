/*
 * Supplies the scope used when an item has no scope of its own. It is never required, reports type
 * None and has no parents. Its candidate targets are every potential target of the instance's
 * base-object table.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared
{
    public class NoScopeDefinition : IScopeDefinitionBase
    {
        
        public bool IsRequired => false;
        public MigrationItemType GetScopeType(TypeInstance instance) => MigrationItemType.None;

        public IEnumerable<TypeInstance> GetScopeParents(TypeInstance child, IPackageItemView packageData) => Enumerable.Empty<TypeInstance>();

        public IEnumerable<TargetAndData> GetAvailableTargets(TypeInstance instance, MappingHelper metadata)
        {
            // Only the table name is passed, so the candidates do not depend on the instance's own
            // values.
            return metadata.GetPotentialTargets(new ObjectIdentifier(instance.BaseObject.TableName));
        }
    }

}
