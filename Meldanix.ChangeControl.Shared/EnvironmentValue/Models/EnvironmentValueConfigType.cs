/*
 * Immutable pair of a display name and a migration item type, built by ValueConfigTypeProvider for
 * each selectable configuration type.
 */
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Models
{
    public class EnvironmentValueConfigType
    {
        public string Name { get; }
        public MigrationItemType Id { get; }

        public EnvironmentValueConfigType(string name, MigrationItemType id)
        {
            Name = name;
            Id = id;
        }
    }
}
